/*
 * Drives a speech-bubble navigation window with three child bubbles: single message, multi-page
 * and yes/no. Each Set method activates exactly one bubble, slides this object with
 * SceneManager.slideWindow(null, gameObject), writes the label and disables the UICamera on
 * CommonCamera. closeWindow and closeYesNoWindow re-enable that UICamera. Multi-page text is kept
 * in messageList and stepped through by nextMessage. The isTutorial and isBattleTutorial flags
 * choose what happens after the last page. Awake finds the bubble children and Start finds the
 * camera, so both must run before any Set method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NaviManager : MonoBehaviour {
	private Camera camera;						//! メインカメラ
	private GameObject fukidashi;
	private GameObject fukidashi_multi;
	private GameObject fukidashi_yes_no;
	private List<string> messageList;
	/// <summary>
	/// Index into messageList of the page now shown.
	/// </summary>
	private int messageCount;
	public bool isTutorial;
	public bool isBattleTutorial;
	
	void Awake(){
		fukidashi = transform.FindChild ("fukidashi").gameObject;
		if(transform.FindChild("fukidashi_multi").gameObject){
			fukidashi_multi = transform.FindChild ("fukidashi_multi").gameObject;
		}
		fukidashi_yes_no = transform.FindChild ("fukidashi_yes_no").gameObject;
		isBattleTutorial = false;
	}
	// Use this for initialization
	void Start () {
		camera = GameObject.Find("CommonCamera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// ノティフィケーションウィンドウをセットする[変数:タイトル,メッセージ]
	public void SetNaviWindow(List<string> getMessageList){
		// The list is stored as given, not copied, and messageList[0] is read, so it must hold at
		// least one entry.
		messageCount = 0;
		messageList = getMessageList;
		Debug.Log ("***** messageList.count:"+messageList.Count);
		// Enables the first UIButtonMessage found on this object or its children. The yes/no
		// methods disable the same component.
		GetComponentInChildren<UIButtonMessage>().enabled = true;
		fukidashi.SetActive(false);
		fukidashi_multi.SetActive(true);
		fukidashi_yes_no.SetActive(false);
		SceneManager.slideWindow(null, gameObject);
		
		fukidashi_multi.transform.FindChild("Label").GetComponent<UILabel>().text = messageList[0];
		// UICamera is NGUI's input handler on that camera. Disabling it turns off that camera's UI
		// input until one of the close methods turns it back on.
		camera.GetComponent<UICamera>().enabled = false;
	}
	// ノティフィケーションウィンドウをセットする[変数:タイトル,メッセージ]
	public void SetNaviWindow(string message){
		// An empty list means the first nextMessage call raises messageCount to 1, and 0 <= 1
		// closes the window.
		messageList = new List<string> ();
		messageCount = 0;
		GetComponentInChildren<UIButtonMessage>().enabled = true;
		fukidashi.SetActive(true);
		fukidashi_multi.SetActive(false);
		fukidashi_yes_no.SetActive(false);
		SceneManager.slideWindow(null, gameObject);
		
		fukidashi.transform.FindChild("Label").GetComponent<UILabel>().text = message;
		camera.GetComponent<UICamera>().enabled = false;
	}

	/// <summary>
	/// A coroutine, so it must be started with StartCoroutine. It first recovers by scene: TITLE
	/// reloads itself, MAIN re-enables the menu buttons, and GAME resets timeScale to 1 and returns
	/// to TITLE. After 0.1 seconds it shows the error bubble.
	/// </summary>
	public IEnumerator SetResErrorWindow(){
		if(SceneManager.nowSceneName == SceneManager.TITLE){
			SceneManager.changeScene(SceneManager.TITLE);

		}else if(SceneManager.nowSceneName == SceneManager.MAIN ){
			GameObject.Find("MenuManager").SendMessage("SwitchMenuButton",true);

		}else if(SceneManager.nowSceneName == SceneManager.GAME ){
			Time.timeScale = 1.0f;
			SceneManager.changeScene(SceneManager.TITLE);
		}
		yield return new WaitForSeconds(0.1f);
		SetNaviWindow("通信エラーが発生しました\n電波状況を確認してリトライして下さい");
	}
	
	// ノティフィケーションウィンドウをセットする[変数:タイトル,メッセージ]
	public void SetNaviYesNoWindow(string message,GameObject obj,string yesFunction, string noFunction){
		GetComponentInChildren<UIButtonMessage>().enabled = false;
		
		// Only the exact empty string sends the No button to closeYesNoWindow on this object. A
		// null noFunction takes the else branch.
		if(noFunction == string.Empty){
			fukidashi_yes_no.transform.FindChild("Button_no").GetComponent<UIButtonMessage>().target = gameObject;
			fukidashi_yes_no.transform.FindChild("Button_no").GetComponent<UIButtonMessage>().functionName = "closeYesNoWindow";
		}else{
			fukidashi_yes_no.transform.FindChild("Button_no").GetComponent<UIButtonMessage>().target = obj;
			fukidashi_yes_no.transform.FindChild("Button_no").GetComponent<UIButtonMessage>().functionName = noFunction;
		}
		fukidashi_yes_no.transform.FindChild("Button_yes").GetComponent<UIButtonMessage>().target = obj;
		fukidashi_yes_no.transform.FindChild("Button_yes").GetComponent<UIButtonMessage>().functionName = yesFunction;
		
		fukidashi.SetActive(false);
		fukidashi_multi.SetActive(false);
		fukidashi_yes_no.SetActive(true);
		SceneManager.slideWindow(null, gameObject);
		
		fukidashi_yes_no.transform.FindChild("Label").GetComponent<UILabel>().text = message;
		camera.GetComponent<UICamera>().enabled = false;
	}
	
	public void SetNaviAPWindow(){
		GetComponentInChildren<UIButtonMessage>().enabled = false;
		
		fukidashi_yes_no.transform.FindChild("Button_no").GetComponent<UIButtonMessage>().target = gameObject;
		fukidashi_yes_no.transform.FindChild("Button_no").GetComponent<UIButtonMessage>().functionName = "closeYesNoWindow";
		fukidashi_yes_no.transform.FindChild("Button_yes").GetComponent<UIButtonMessage>().target = gameObject;
		fukidashi_yes_no.transform.FindChild("Button_yes").GetComponent<UIButtonMessage>().functionName = "yesAP";
		
		fukidashi.SetActive(false);
		fukidashi_multi.SetActive(false);
		fukidashi_yes_no.SetActive(true);
		SceneManager.slideWindow(null, gameObject);
		
		fukidashi_yes_no.transform.FindChild("Label").GetComponent<UILabel>().text = "APが不足しています\nアイドロップ"+DataManager.configDataMap["USE_GOLD_CP"]+"個を使用して全回復しますか？\n";
		camera.GetComponent<UICamera>().enabled = false;
	}

	public void yesAP(){
		List<string> param = new List<string> ();
		param.Add("true");
		param.Add("false");
		param.Add("回復しました");
		// SendMessage reaches every component on this GameObject, so a component here must
		// implement connectUseGold.
		SendMessage ("connectUseGold", param);
	}
	
	private void onCompleteOpen(string message){
		Debug.Log ("open");
	}
	
	private void onCompleteClose(){
		gameObject.transform.localPosition = new Vector3 (-1000, 0, -10);
		// After an error, closing the window also sends the player back to the title scene.
		if(DataManager.isError){
			SceneManager.changeScene(SceneManager.TITLE);
		}
	}
	
	private void nextMessage(){
		messageCount ++;
		// With three messages, the first two calls show pages 1 and 2, and the third reaches 3 <=
		// 3 and finishes. The tutorial path sends startTutorial without calling closeWindow. Each
		// flag is cleared so it fires once.
		if(messageList.Count <= messageCount){
			if(isTutorial){
				isTutorial = false;
				GameObject.Find("SceneManager").SendMessage("startTutorial");
			}else if(isBattleTutorial){
				isBattleTutorial = false;
				GameObject.Find("MusicManager").SendMessage("endTutorialNaviStart");
				closeWindow();
			}else{
				closeWindow();
			}
		}else{
			fukidashi_multi.transform.FindChild("Label").GetComponent<UILabel>().text = messageList[messageCount];
		}
	}
	
	// ノティフィケーションウィンドウを閉じる
	private void closeWindow(){
		Debug.Log("close");
		if(DataManager.isError){
			SceneManager.changeScene(SceneManager.TITLE);
		}
		camera.GetComponent<UICamera>().enabled = true;
		SceneManager.slideWindow(gameObject, null);
		// In the friend menu, friend items are activated again once the window closes.
		if(SceneManager.nowMenuSceneName == SceneManager.MENU_FRIEND){
			Debug.Log("** fri");
			GameObject.Find("MenuFriendManager").SendMessage("activeFriendItem",true);
		}
		
	}
	private void closeYesNoWindow(){
		Debug.Log("closeYesNo");
		camera.GetComponent<UICamera>().enabled = true;
		// Uses slideBackWindow rather than slideWindow.
		SceneManager.slideBackWindow(gameObject, null);
	}
}
