using System.Collections.Generic;
using UnityEngine;
using idol.entity;
using idol.response.player;

/// <summary>
/// The title scene: a tap of the title starts the game. On the first launch (PlayerPrefs "setup" 0)
/// it goes to the opening movie and the setup, and to the setup while no account is stored; later
/// it logs in with the stored id and password, takes the config, and goes on to the main scene. The
/// user and the master data come in the login's update data. After a failed login the title stays,
/// and a tap tries again.
/// </summary>
public class TitleManager : MonoBehaviour {

	private void pushTitle ()
	{
		if (PlayerPrefs.GetInt ("setup") == 0) {
			SceneManager.changeScene (SceneManager.MOVIE);
		} else if (PlayerPrefs.GetInt (PlayerPrefsManager.USER_ID) == 0) {
			SceneManager.changeScene (SceneManager.SETUP);
		} else {
			DataManager.isError = false;
			GameObject.Find ("LoadingProgressBar").GetComponent<LoadingManager> ().setLoadiong (1);
			List<string> param = new List<string> ();
			param.Add (PlayerPrefs.GetInt (PlayerPrefsManager.USER_ID).ToString ());
			param.Add (PlayerPrefs.GetString (PlayerPrefsManager.PASSWORD));
			param.Add (PlayerPrefs.GetInt (PlayerPrefsManager.MASTER_VERSION).ToString ());
			SendMessage ("connectLogin", param);
		}
	}

	private void onCompleteLogin (LoginResponse res)
	{
		if (res == null || !res.success) {
			return;
		}
		GameObject.Find ("SceneManager").SendMessage ("onCompleteLoginMasterData");
		DataManager.configDataMap = new Dictionary<string, string> ();
		foreach (Config config in res.configList) {
			DataManager.configDataMap [config.keyName] = config.configValue;
		}
		SceneManager.changeScene (SceneManager.MAIN);
	}
}
