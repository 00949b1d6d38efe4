using UnityEngine;
using idol.response.setup;

/// <summary>
/// The setup scene of the first launch: creates the account, keeps its id and password in
/// PlayerPrefs, and goes back to the title, which logs in with them.
/// </summary>
public class SetupManager : MonoBehaviour {

	void Start ()
	{
		SendMessage ("connectSetup");
	}

	private void onCompleteSetup (SetupResponse res)
	{
		if (res == null) {
			return;
		}
		PlayerPrefs.SetInt (PlayerPrefsManager.USER_ID, (int)res.userId);
		PlayerPrefs.SetString (PlayerPrefsManager.PASSWORD, res.password);
		PlayerPrefs.Save ();
		SceneManager.changeScene (SceneManager.TITLE);
	}
}
