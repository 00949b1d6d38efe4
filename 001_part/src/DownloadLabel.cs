using UnityEngine;

/// <summary>
/// The download progress label of the character scene (AddCharacter).
/// </summary>
public class DownloadLabel : MonoBehaviour {

	public void textClear ()
	{
		GetComponent<UILabel> ().text = string.Empty;
	}

	public void setProgress (string progress)
	{
		GetComponent<UILabel> ().text = progress;
	}
}
