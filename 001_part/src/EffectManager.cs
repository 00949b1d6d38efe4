using System.Collections;
using UnityEngine;

/// <summary>
/// Plays one of its effects: the child with that number is shown for effectTime seconds.
/// </summary>
public class EffectManager : MonoBehaviour {

	public float effectTime = 1.0f;

	public void PlayAnimation (int effectNo)
	{
		StartCoroutine (playEffect (transform.GetChild (effectNo).gameObject));
	}

	private IEnumerator playEffect (GameObject effect)
	{
		effect.SetActive (true);
		yield return new WaitForSeconds (effectTime);
		effect.SetActive (false);
	}
}
