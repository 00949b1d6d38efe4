/*
 * Startup logic. Non-mobile platforms jump straight to TITLE. Stored STORY progress is rolled back
 * to a checkpoint. Update retries the NoahManager connection, then moves to TITLE.
 */
using UnityEngine;

public class StartManager : MonoBehaviour {
	public NoahManager noahManager;
	public int connectCount;
	// Use this for initialization
	void Start () {
		Application.runInBackground = false;
		DataManager.isConnectNoah = false;
		connectCount = 0;
		noahManager = GameObject.Find ("Noah").GetComponent<NoahManager>();
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer) {
		} else {
			SceneManager.changeScene(SceneManager.TITLE);
		}
		// 2700 becomes 2600 and 3100 becomes 3000. 3300 and above stay as they are. Below 2600,
		// including an unset key that reads as 0, becomes 100.
		if(PlayerPrefs.GetInt (PlayerPrefsManager.STORY) < 2600) { // 最初
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 100);
		}else if(PlayerPrefs.GetInt (PlayerPrefsManager.STORY) < 2800) { // 4
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 2600);
		}else if(PlayerPrefs.GetInt (PlayerPrefsManager.STORY) < 3300) { // 4
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 3000);
		}
	}

	void Update () {
		if (connectCount < 4) {
			if (!DataManager.isConnectNoah && 
			    !noahManager.isCommit) {
				connectCount ++;
				// Two attempts are made, on counts 1 and 2. The third failed check gives up.
				// Setting count to 99 on connect, or isCommit, stops further tries.
				if (connectCount == 3) {
					Debug.Log ("3over");
					noahManager.isCommit = true;
					SceneManager.changeScene (SceneManager.TITLE);
				} else {
					Debug.Log("count:"+connectCount);
					noahManager.connectAndCommitOffer (); 
				}
			} else if (DataManager.isConnectNoah && !noahManager.isCommit) { //connect
				Debug.Log ("connect");
				connectCount = 99;
				SceneManager.changeScene(SceneManager.TITLE);
				noahManager.isCommit = true;
			}
		}
	}
}
