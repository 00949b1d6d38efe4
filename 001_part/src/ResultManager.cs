/*
 * Drives the result screen's main menu. Each push handler locks the main menu buttons, raises
 * sceneChange and asks SceneManager to add a menu scene. tweenMenuOut and tweenMenuIn slide a menu
 * window's title, scroll bar and grid items out to x = moveValue and back to 0. The title's out
 * tween names onComplete as its iTween callback, and onCompleteTweenOut forwards to SceneManager
 * only while sceneChange is set, then clears it. The buttons come back on only at the end of the
 * staggered in-tween coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultManager : MonoBehaviour {



	public bool sceneChange;
	/// <summary>
	/// Horizontal slide distance in local units, used by every tween here. It is set in Start, so a
	/// tween started before Start would use 0.
	/// </summary>
	private float moveValue;

	// Use this for initialization
	void Start () {

		moveValue = 1000.0f;

		Debug.Log("INI");

		sceneChange = false;
		
		SceneManager.nowMenuSceneName = SceneManager.MENU_STAGE;

		connected();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void connected(){
		// Hides only the first child of LoadingWindow; the LoadingWindow object itself stays
		// active.
		GameObject.Find("LoadingWindow").transform.GetChild(0).gameObject.SetActive(false);
	}
	
	void pushStage(){

		// Buttons are locked before the scene is queued, so a second press cannot queue another
		// scene. In this class only the end of tweenMenuItemIn turns them back on.
		SwitchMenuButton(false);
		
		sceneChange = true;
		
		SceneManager.addMenuScene(SceneManager.MENU_STAGE);
	}
	
	void pushOffice(){

		SwitchMenuButton(false);
		
		sceneChange = true;
		
		SceneManager.addMenuScene(SceneManager.MENU_OFFICE);
	}

	void pushShop(){

		SwitchMenuButton(false);
		
		sceneChange = true;
		
		SceneManager.addMenuScene(SceneManager.MENU_SHOP);
	}

	void pushGacha(){

		SwitchMenuButton(false);
		
		sceneChange = true;
		
		SceneManager.addMenuScene(SceneManager.MENU_GACHA);
	}

	void pushFriend(){

		SwitchMenuButton(false);
		
		sceneChange = true;
		
		SceneManager.addMenuScene(SceneManager.MENU_FRIEND);
	}

	void pushEtc(){

		SwitchMenuButton(false);
		
		sceneChange = true;
		
		SceneManager.addMenuScene(SceneManager.MENU_ETC);
	}


	public void tweenMenuOut(GameObject nowMenuWindow, bool isMenuList){

		Debug.Log("isMenuList"+isMenuList);

		Debug.Log("nowMenuWindow:"+nowMenuWindow.name);

		// The title goes to absolute local x = moveValue, and iTween sends onComplete to the Title
		// object when the 0.4 s move ends. Neither branch below sets a callback of its own.
		iTween.MoveTo(nowMenuWindow.transform.FindChild("Title").gameObject, iTween.Hash("x", moveValue, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "onComplete"));
		
		if(isMenuList){

			// The scroll bar moves by a relative offset, its current x + moveValue. The title and
			// items go to the absolute x = moveValue instead, and tweenMenuIn subtracts the same
			// offset.
			iTween.MoveTo(nowMenuWindow.transform.FindChild("ScrollBar").gameObject, 
			              iTween.Hash("x", nowMenuWindow.transform.FindChild("ScrollBar").gameObject.transform.localPosition.x + moveValue, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
			
			tweenMenuItemOut(nowMenuWindow);

		}else{

			// Without a list the whole window slides out, in half the time of the list case.
			iTween.MoveTo(nowMenuWindow, iTween.Hash("x", moveValue, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		}



	}

	void tweenMenuItemOut(GameObject nowMenuWindow){
		
		Transform menu = nowMenuWindow.transform.FindChild("Menu").FindChild("UIGrid");

		// Only direct children of UIGrid are moved, and all of them start together. Etc is
		// optional.
		foreach(Transform child in menu){
			Debug.Log("child name:"+child.gameObject.name);	
			iTween.MoveTo(child.gameObject, iTween.Hash("x", moveValue, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		}

		if(nowMenuWindow.transform.FindChild("Etc") != null){
			iTween.MoveTo(nowMenuWindow.transform.FindChild("Etc").gameObject, iTween.Hash("x", moveValue, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		}
	}

	public void tweenMenuIn(GameObject nowMenuWindow){

		iTween.MoveTo(nowMenuWindow.transform.FindChild("Title").gameObject, iTween.Hash("x", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		
		iTween.MoveTo(nowMenuWindow.transform.FindChild("ScrollBar").gameObject, 
		              iTween.Hash("x", nowMenuWindow.transform.FindChild("ScrollBar").gameObject.transform.localPosition.x - moveValue, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		
		StartCoroutine("tweenMenuItemIn", nowMenuWindow);
		
	}

	IEnumerator tweenMenuItemIn(GameObject nowMenuWindow){

		Transform menu = nowMenuWindow.transform.FindChild("Menu").FindChild("UIGrid");

		foreach(Transform child in menu){
			// Items are first snapped to x = moveValue, so each slide starts from there even if no
			// out tween ran.
			child.localPosition = new Vector3(moveValue ,child.localPosition.y,child.localPosition.z);
		}

		if(nowMenuWindow.transform.FindChild("Etc") != null){
			Transform etc = nowMenuWindow.transform.FindChild("Etc");
			etc.localPosition = new Vector3(moveValue, etc.localPosition.y, etc.localPosition.z);
		}


		nowMenuWindow.transform.FindChild("Menu").localPosition = new Vector3(0 ,0,0);
		
		
		foreach(Transform child in menu){
			Debug.Log("child name:"+child.gameObject.name);
			iTween.MoveTo(child.gameObject, iTween.Hash("x", 0, "time", 0.4f,"islocal", true,"easetype", iTween.EaseType.easeOutCubic));
			// Each item starts 0.05 s after the previous one. With 5 items, Etc and the button
			// unlock come 0.25 s after the first item starts.
			yield return new WaitForSeconds(0.05f);
		}

		if(nowMenuWindow.transform.FindChild("Etc") != null){
			iTween.MoveTo(nowMenuWindow.transform.FindChild("Etc").gameObject, iTween.Hash("x", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		}

		SwitchMenuButton(true);

	}

	public void onCompleteTweenOut(){
		// The flag makes the forward happen once per push. A second onComplete, or one that
		// arrives with no push pending, does nothing.
		if(sceneChange){
			sceneChange = false;
			GameObject.Find("SceneManager").SendMessage("onCompleteTween");
		}
		
	}

	void SwitchMenuButton(bool check){
		Debug.Log("Switch");
		
		GameObject MainMenu = GameObject.Find("MainMenu");
		// Every direct child of MainMenu must carry both UIButtonMessage and UIButton. MainMenu
		// must also be active for Find to return it.
		foreach(Transform MainMenuItem in MainMenu.transform){
			
			MainMenuItem.GetComponent<UIButtonMessage>().enabled = check;
			
			MainMenuItem.GetComponent<UIButton>().enabled = check;
		}

		
	}
}
