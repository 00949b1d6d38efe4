using UnityEngine;

/// <summary>
/// An audience member (tag "Audience"): once isWaveBegin is set, it waves up and down.
/// </summary>
public class SimpleActionMotor : MonoBehaviour {

	public bool isWaveBegin;
	public float height = 10f;
	public float period = 1f;
	private Vector3 basePosition;
	private float elapsed;

	void Start ()
	{
		basePosition = transform.localPosition;
	}

	void Update ()
	{
		if (isWaveBegin) {
			elapsed += Time.deltaTime;
			float phase = (elapsed % period) / period;
			transform.localPosition = basePosition + new Vector3 (0f, height * (phase < 0.5f ? phase * 2f : 2f - phase * 2f), 0f);
		}
	}
}
