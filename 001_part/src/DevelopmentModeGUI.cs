using UnityEngine;

/// <summary>
/// In development mode, shows the beat count of the music on its label each frame.
/// </summary>
public class DevelopmentModeGUI : MonoBehaviour {

	private MusicManager musicManager;

	public void BeginVisualization ()
	{
		musicManager = GameObject.Find ("MusicManager").GetComponent<MusicManager> ();
	}

	void Update ()
	{
		if (musicManager != null) {
			GetComponentInChildren<UILabel> ().text = "beat:" + musicManager.beatCount.ToString ("0.00");
		}
	}
}
