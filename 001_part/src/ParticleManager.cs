using UnityEngine;

/// <summary>
/// The stage's particle effects; bubbles switches the emission of its "Bubbles" child.
/// </summary>
public class ParticleManager : MonoBehaviour {

	public void bubbles (bool isOn)
	{
		transform.FindChild ("Bubbles").GetComponent<ParticleSystem> ().enableEmission = isOn;
	}
}
