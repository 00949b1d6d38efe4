using UnityEngine;

/// <summary>
/// Sits on a stage light and takes the values of its fade (StagingDirection_LightFade tweens
/// "SetIntensity") into the light's intensity.
/// </summary>
public class LightIntensity : MonoBehaviour {

	private void SetIntensity (float intensity)
	{
		GetComponent<Light> ().intensity = intensity;
	}
}
