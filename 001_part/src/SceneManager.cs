/*
 * Switches scenes and drives shared menu UI through static state: nowSceneName and
 * nowMenuSceneName name the loaded scenes, and each is removed by finding a GameObject of that
 * name, so a scene's root object must carry its scene name. changeScene swaps the main scene
 * directly. A menu switch runs as a chain: addMenuScene tweens the old menu out, onCompleteTween
 * calls readyMenuTweenIn, which destroys it and starts menuTween to load the new menu and request
 * its data. isPlaying blocks a second switch meanwhile. Update maps the Android back key to pause
 * or a quit dialog.
 */
using System;
using System.Collections;
using UnityEngine;
using idol.entity;

public class SceneManager : MonoBehaviour {
	//固定値
	public static string nowSceneName="StartScene";
	public static string nowMenuSceneName="MenuStageScene";
	public static string START="StartScene";
	public static string MOVIE="MovieScene";
	public static string SETUP="SetupScene";
	public static string TITLE="TitleScene";
	public static string MAIN="MainScene";
	public static string GAME="GameScene";
	public static string STORY="StoryScene";
	public static string MENU_HOME="MenuHomeScene";
	public static string MENU_STAGE="MenuStageScene";
	public static string MENU_OFFICE="MenuOfficeScene";
	public static string MENU_SHOP="MenuShopScene";
	public static string MENU_GACHA="MenuGachaScene";
	public static string MENU_FRIEND="MenuFriendScene";
	public static string MENU_ETC="MenuEtcScene";

	/// <summary>
	/// Menu scene requested by addMenuScene; readyMenuTweenIn copies it into nowMenuSceneName and
	/// menuTween loads it.
	/// </summary>
	public static string newSceneName;
	public NoahManager noahManager;
	public int connectCount;

	/// <summary>
	/// Set when a menu switch starts and cleared by addMenuScene's no-menu path or by
	/// onCompleteTween; while true, addMenuScene ignores calls.
	/// </summary>
	public static bool isPlaying;

	void Start () {

		// The flag is static, so this also clears a value left by an earlier instance.
		isPlaying=false;

	}
	
	void Update () {
	
		//android BACKキー
		if(Application.platform==RuntimePlatform.Android){
			if(Input.GetKey(KeyCode.Escape)){
				Debug.Log("nowSceneName:"+SceneManager.nowSceneName);
				// In the game scene the back key acts as the pause button, but only while the
				// phase is not already Pause, the music is not paused and the game is not over.
				if(nowSceneName==GAME){
					MusicManager musicManager=GameObject.Find("MusicManager").GetComponent<MusicManager>() as MusicManager;
					if(GameObject.Find("PhaseManager").GetComponent<PhaseManager>().currentPhase!="Pause"&&!musicManager.IsPause()&&!musicManager.isGameOver){
					musicManager.pushPauseButton();
					}
					
				}else if(nowSceneName==STORY){
					// The dialog calls back quitApp or noApp on this object; rendering and UI
					// input move from the story camera to the common camera, and noApp switches
					// them back.
					GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("ゲームを終了して\nよろしいでしょうか？",this.gameObject,"quitApp","noApp");
					GameObject.Find("CommonCamera").GetComponent<Camera>().enabled=true;
					GameObject.Find("CommonCamera").GetComponent<UICamera>().enabled=true;
					GameObject.Find("StoryCamera").GetComponent<Camera>().enabled=false;
					GameObject.Find("StoryCamera").GetComponent<UICamera>().enabled=false;
					
				}else if(!GameObject.Find("WebView").GetComponent<WebViewManager>().isWebView){
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("ゲームを終了して\nよろしいでしょうか？",this.gameObject,"quitApp","noApp");
				}

				}//ENDIF
			}//ENDIF
	
	}

	private void quitApp(){

		Application.Quit ();

	}

	private void noApp(){

		GameObject.Find("NaviManager").SendMessage("closeYesNoWindow");
		if(nowSceneName==STORY){
			GameObject.Find("CommonCamera").GetComponent<Camera>().enabled=false;
			GameObject.Find("CommonCamera").GetComponent<UICamera>().enabled=false;
			GameObject.Find("StoryCamera").GetComponent<Camera>().enabled=true;
			GameObject.Find("StoryCamera").GetComponent<UICamera>().enabled=true;
		}
		
	}

	/*
	 * フレンド申請確認ウインドウ
	 * 
	 * */
	public static void viewOffer(UserMeta userMeta){

		GameObject fofw=GameObject.Find("FriendOfferWindow");

		// The user's leader idol supplies the icon, frame, rarity and level shown, with its master
		// data taken from DataManager.
		UserIdol selectIdol=userMeta.selectLeaderUserIdol;
		Idol mIdol=DataManager.getIdolData(selectIdol.idolId);
		
		fofw.transform.FindChild("Message").FindChild("Label_friendCode").GetComponent<UILabel>().text="ID: "+userMeta.friendCode;
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Label_lastPlay").GetComponent<UILabel>().text=string.Empty;
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Label_userId").GetComponent<UILabel>().text=userMeta.id.ToString();
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Label_name").GetComponent<UILabel>().text=userMeta.name;
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Label_rank").GetComponent<UILabel>().text=userMeta.lv.ToString();
		// Level reads as the idol's level over the length of its level table, e.g. lv 12 with 40
		// entries gives "12/40".
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Label_lv").GetComponent<UILabel>().text=selectIdol.lv.ToString()+"/"+mIdol.idolLvList.Count;
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Sprite_chara").GetComponent<UISprite>().atlas=GameObject.Find("AtlasManager").GetComponent<AtlasManager>().setAtlas(mIdol.atlasNo);
		// The idol id is padded to eight digits: id 123 gives "icon_00000123".
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Sprite_chara").GetComponent<UISprite>().spriteName="icon_"+mIdol.id.ToString().PadLeft(8,'0');
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Sprite_frame").GetComponent<UISprite>().spriteName=GameObject.Find("AtlasManager").GetComponent<AtlasManager>().serElementFrameName(mIdol.getElementLabel());
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Sprite_frame_back").GetComponent<UISprite>().spriteName=GameObject.Find("AtlasManager").GetComponent<AtlasManager>().serElementFrameName(mIdol.getElementLabel())+"_back";
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Sprite_rare").GetComponent<UISprite>().spriteName="star"+mIdol.rare.ToString();
		// The star strip is 20 units wide per rarity point, so rare 3 gives a 60 by 20 strip.
		fofw.transform.FindChild("friendItem").FindChild("Button").FindChild("Sprite_rare").transform.localScale=new Vector3(mIdol.rare*20,20,1);

		// The filled window slides in from the right with nothing sliding out.
		slideWindow(null,fofw);

	}

	/*
	 * menuのBGMを設定する
	 * */
	public static void SetBGM(AudioClip audioClip){
		
		// Uses the AudioSource on the object named SceneManager, replacing its clip and restarting
		// playback.
		AudioSource audioSource = GameObject.Find ("SceneManager").GetComponent<AudioSource> ();
		audioSource.clip = audioClip;
		audioSource.Play ();
			
	}

	
	public static void viewIdolData(UserIdol useIdol){

		// Fills the idol data window, then hides the menu with setUIMenu(false).
		GameObject.Find("IdolDataWindow").GetComponentInChildren<IdolStatusManager>().SetIdolDataWindow(useIdol);
		SceneManager.setUIMenu(false);

	}

	/*
	 * 各UICameraのUIをON/OFFする
	 * 
	 * **/
	public static void setUICamera(bool value){

		// Only the UICamera on the object named Camera is toggled; its Camera component is left as
		// is.
		GameObject.Find("Camera").GetComponent<UICamera>().enabled=value;
		
	}

	public static void  setMenuCamera(bool value){
		
		  // Toggles the Window child under the first UIAnchor beneath MenuCamera, not the camera
		  // itself.
		  GameObject.Find("MenuCamera").GetComponentInChildren<UIAnchor>().transform.FindChild("Window").gameObject.SetActive(value);
		
	}

	/* ========================================
	 * 
	 * menu画面の表示をON/OFFする
	 * 
	 * ========================================*/
	public static void setUIMenu(bool value){

		// Does nothing when no MainMenu object exists.
		if(GameObject.Find("MainMenu")){

		foreach(Transform trans in GameObject.Find("MainMenu").transform){
			if(trans.name.Contains("Footer")){
				
				// Footer children show or hide their background, ticker and news label.
				trans.FindChild("background").GetComponent<UISprite>().enabled=value;
				trans.FindChild("backticker").GetComponent<UISprite>().enabled=value;
				trans.FindChild("Menu").FindChild("Label_news").GetComponent<UILabel>().enabled=value;
				
			}
		}

			foreach(Transform trans in GameObject.Find("MainMenu").transform){
				if(trans.name.Contains("gacha")){

					trans.FindChild("Label_gachaCount").GetComponent<UILabel>().enabled=value;
					trans.FindChild("sprite_gachaCount").GetComponent<UISprite>().enabled=value;
					// A count text of "0" or empty keeps the badge hidden even when value is true;
					// the friend badge below follows the same rule.
					if(trans.FindChild("Label_gachaCount").GetComponent<UILabel>().text=="0"
					  ||trans.FindChild("Label_gachaCount").GetComponent<UILabel>().text==string.Empty){
					trans.FindChild("Label_gachaCount").GetComponent<UILabel>().enabled=false;
					trans.FindChild("sprite_gachaCount").GetComponent<UISprite>().enabled=false;
					}

				}
				if(trans.name.Contains("friend")){
					Debug.Log("fr:"+value);	
					trans.FindChild("Label_friendCount").GetComponent<UILabel>().enabled=value;
					trans.FindChild("sprite_friendCount").GetComponent<UISprite>().enabled=value;
					if(trans.FindChild("Label_friendCount").GetComponent<UILabel>().text=="0"
					  ||trans.FindChild("Label_friendCount").GetComponent<UILabel>().text==string.Empty){
						trans.FindChild("Label_friendCount").GetComponent<UILabel>().enabled=false;
						trans.FindChild("sprite_friendCount").GetComponent<UISprite>().enabled=false;
					}

				}
			// Every child whose name lacks "home" has its first UISprite, searched from the child
			// itself downward, toggled, so the home button stays visible.
			if(!trans.name.Contains("home")){
				trans.GetComponentInChildren<UISprite>().enabled=value;
			}
		}
		}
	}

	/*
	 * =================================================
	 * ウインドウ遷移のスライド
	 * ウインドウ1ウインドウ2とすると
	 * ウインドウ1が消え、ウインドウ2がでてくる
	 * 
	 * =================================================
	 **/
	public static void slideWindow(GameObject window1,GameObject window2){ 

		if(window1!=null){
		// Slides are local x moves over 0.1 s with cubic ease-out: window1 leaves to -800 while
		// window2 is placed at 800, keeping its z, and moves to 0.
		iTween.MoveTo(window1,iTween.Hash("x", -800,"time",0.1f,"islocal",true, "easetype", iTween.EaseType.easeOutCubic));
		}
		if(window2!=null){
		window2.transform.localPosition=new Vector3(800,0,window2.transform.localPosition.z);
		iTween.MoveTo(window2,iTween.Hash("x", 0,"time",0.1f,"islocal",true, "easetype", iTween.EaseType.easeOutCubic));
		}
		
	}

	public static void slideBackWindow(GameObject window1,GameObject window2){ 
		
		if(window1!=null){
			// Mirror of slideWindow: window1 leaves to the right and window2 enters from -800,
			// with its z set to 0.
			iTween.MoveTo(window1,iTween.Hash("x", 800,"time",0.1f,"islocal",true, "easetype", iTween.EaseType.easeOutCubic));
		}
		if(window2!=null){
			window2.transform.localPosition=new Vector3(-800,0,0);
			iTween.MoveTo(window2,iTween.Hash("x", 0,"time",0.1f,"islocal",true, "easetype", iTween.EaseType.easeOutCubic));
		}
		
	}

	public static void zoomWindow(GameObject window1,GameObject window2){ 
		
		if(window1!=null){
		// Shrinks window1 to 0.0001 on every axis over 0.2 s; window2 is centred, set to that size
		// and grown to full scale.
		iTween.ScaleTo(window1,iTween.Hash("x", 0.0001f,"y",0.0001f,"z",0.0001f,"time",0.2f,"easetype", iTween.EaseType.easeOutCubic));
		}
		if(window2!=null){
			window2.transform.localPosition=new Vector3(0,0,0);
			window2.transform.localScale=new Vector3(0.0001f,0.0001f,0.0001f);
			iTween.ScaleTo(window2,iTween.Hash("x", 1.0f,"y",1.0f,"z",1.0f,"time",0.2f,"easetype", iTween.EaseType.easeOutCubic));
		}
		
	}

	public static void changeScene(string newSceneName){

		Debug.Log("newScene="+newSceneName);
		Debug.Log("nowScene="+nowSceneName);
		DataManager.isResume = true;

		// Both the current menu scene and the current main scene are destroyed through their root
		// objects before the new scene is requested.
		GameObject menuScene=GameObject.Find(nowMenuSceneName);
		if(menuScene!=null){
			menuScene.SetActiveRecursively(false);
			UnityEngine.Object.Destroy(menuScene);
			menuScene=null;
			Resources.UnloadAsset(menuScene);

		}
		
		GameObject scene=GameObject.Find(nowSceneName);
		if(scene!=null){
			scene.SetActiveRecursively(false);
			UnityEngine.Object.Destroy(scene);
			scene=null;
			Resources.UnloadAsset(scene);

			
		}else{

			Debug.Log("null");

		}
		// nowSceneName moves to the new scene at once, before the asynchronous load below
		// completes.
		nowSceneName=newSceneName;
		Resources.UnloadUnusedAssets ();
		GameObject.Find ("LoadingWindow").transform.GetChild (0).gameObject.SetActive (true);

		// The additive load is not awaited here, so this method returns while the scene is still
		// loading.
		Application.LoadLevelAdditiveAsync(newSceneName);

		Debug.Log("2");	
	}
	
	public static void addMenuScene(string addSceneName){

		// A call arriving during a switch is dropped, not queued.
		if(!isPlaying){
		isPlaying=true;

		DataManager.isResume = true;
		newSceneName=addSceneName;
		
		GameObject scene=GameObject.Find(nowMenuSceneName);
		Debug.Log("nowMenuSceneName:"+nowMenuSceneName);
		if(scene!=null){
			
			// Each known menu's manager tweens its own content out; the office manager is also
			// sent setTeamList with false.
			if(nowMenuSceneName==MENU_STAGE){
				GameObject.Find("MenuStageManager").GetComponent<MenuStageManager>().tweenMenuOut();
			}else if(nowMenuSceneName==MENU_OFFICE){
				GameObject.Find("MenuOfficeManager").GetComponent<MenuOfficeManager>().tweenMenuOut();
				GameObject.Find("MenuOfficeManager").SendMessage("setTeamList",false);
				Debug.Log("menu out");
			}else if(nowMenuSceneName==MENU_SHOP){
				GameObject.Find("MenuShopManager").GetComponent<MenuShopManager>().tweenMenuOut();
			}else if(nowMenuSceneName==MENU_FRIEND){
				GameObject.Find("MenuFriendManager").GetComponent<MenuFriendManager>().tweenMenuOut();
			}else if(nowMenuSceneName==MENU_GACHA){
				GameObject.Find("MenuGachaManager").GetComponent<MenuGachaManager>().tweenMenuOut();
			}else if(nowMenuSceneName==MENU_ETC){
				Debug.Log("etc out");
				GameObject.Find("MenuEtcManager").GetComponent<MenuEtcManager>().tweenMenuOut();
			}else if(nowMenuSceneName==MENU_HOME){
				Debug.Log("home");
				GameObject.Find("MenuHomeManager").GetComponent<MenuHomeManager>().tweenMenuOut();
			}else{
				// For a menu name not listed above, the object named Window slides out to x 800
				// over 0.2 s.
				Debug.Log("etc err");
				GameObject window=GameObject.Find("Window");
				Debug.Log("child:"+window.name);
				iTween.MoveTo(window,iTween.Hash("x", 800,"time",0.2f,"islocal",true, "easetype", iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));

			}
			
		}else{
			Debug.Log("scene null");
			// With no menu scene to slide out, the switch goes straight on to the new one.
			isPlaying=false;
			GameObject.Find("SceneManager").SendMessage("readyMenuTweenIn");
		}
		
		}
		
		
	}
	
	/// <summary>
	/// Clears isPlaying and continues with readyMenuTweenIn, except for the office menu, where this
	/// method stops after clearing the guard.
	/// </summary>
	public void onCompleteTween(){
		
		isPlaying=false;
		if(nowMenuSceneName!=MENU_OFFICE){
			Debug.Log("tweenend");
			readyMenuTweenIn();
		}else{
			Debug.Log("OFFICE");
		}
	}

	public void readyMenuTweenIn(){

		// The outgoing menu's root is destroyed first, then nowMenuSceneName points at the
		// requested scene, so later finds and the next switch target the new menu.
		GameObject menuScene=GameObject.Find(nowMenuSceneName);
		Destroy(menuScene);
		menuScene=null;
		Resources.UnloadAsset(menuScene);
		
		//menuSceneNameを更新
		nowMenuSceneName=newSceneName;
		
		//未使用のアセットを削除
		Resources.UnloadUnusedAssets();
		
		// menuTween is reached by SendMessage on this object, after nowMenuSceneName already names
		// the new scene.
		SendMessage("menuTween");

	}

	
	public IEnumerator menuTween(){
		
		// Waiting for the load ensures the new scene's manager objects exist before they are
		// looked up below.
		AsyncOperation async = Application.LoadLevelAdditiveAsync(newSceneName);
		yield return async;
		
		Debug.Log("newSceneName:"+newSceneName);

		// Each menu's manager is asked to fetch its list; the etc menu has nothing to fetch and
		// tweens straight in.
		if(newSceneName==MENU_STAGE){
			GameObject.Find("MenuStageManager").SendMessage("getStageList");
			
		}else if(newSceneName==MENU_OFFICE){
			GameObject.Find("MenuOfficeManager").SendMessage("connectTeamList");
			
		}else if(newSceneName==MENU_SHOP){
			GameObject.Find("MenuShopManager").SendMessage("connectShopList");
			
		}else if(newSceneName==MENU_FRIEND){
			GameObject.Find("MenuFriendManager").SendMessage("connectFriendList");
			
		}else if(newSceneName==MENU_GACHA){
			GameObject.Find("MenuGachaManager").SendMessage("getGachaList");
			
		}else if(newSceneName==MENU_ETC){

			GameObject.Find("MenuEtcManager").GetComponent<MenuEtcManager>().tweenMenuIn();

		}else if(newSceneName==MENU_HOME){

			//HOMEに戻った場合はアイドルのステータス画面に戻す
			Debug.Log("HOME IN");
			// PushIdolDataBack is sent only while isStatus is true, before the home list is
			// requested.
			if(GameObject.Find("IdolDataWindow").GetComponent<IdolStatusManager>().isStatus){
				Debug.Log("back Idol Status");
				GameObject.Find("IdolDataWindow").SendMessage("PushIdolDataBack");
			}
			
			GameObject.Find("MenuHomeManager").SendMessage("connectHomeList");
			
		}else{
			// Any other menu has its Window placed at x 800 and slid to 0, the reverse of
			// addMenuScene's fallback.
			if(GameObject.Find("Window")!=null){
			GameObject window=GameObject.Find("Window");
			window.transform.localPosition=new Vector3(800,0,0);
			iTween.MoveTo(window,iTween.Hash("x", 0,"time",0.2f,"islocal",true, "easetype", iTween.EaseType.easeOutCubic));
			}
		}
		
		Debug.Log("Loading complete");

	}

	public void setFriendOffer(GameObject selectObj){

		// The target id is read back from the label viewOffer filled, so viewOffer must run first.
		string userId=GameObject.Find("FriendOfferWindow").transform.FindChild("friendItem").FindChild("Button").FindChild("Label_userId").GetComponent<UILabel>().text;
		Debug.Log("offer id:"+userId);
		// connectFriendOffer is delivered to components on this same GameObject, which carry out
		// the request.
		SendMessage("connectFriendOffer",userId);
		
	}

	//フレンド申請の完了
	public void completeOfferFriend(idol.response.friend.FriendResponse res){
		
		// The offer window slides away before the result message is shown.
		slideWindow(GameObject.Find("FriendOfferWindow"),null);
		
		if(res.success){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("申請しました");
			// When ResultWindow2 sits at local x 0, its friend button is disabled; every outcome
			// except the generic error does this.
			if(GameObject.Find("ResultWindow2").transform.localPosition.x==0){
				GameObject.Find("Button_friend").GetComponent<UIButton>().isEnabled=false;
			}
		}else if(res.alreadyChangeState){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("申請済みです");
			if(GameObject.Find("ResultWindow2").transform.localPosition.x==0){
				GameObject.Find("Button_friend").GetComponent<UIButton>().isEnabled=false;
			}
		}else if(res.maxFriendByTargetUser ||res.maxOfferFriendByTargetUser ){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("相手のフレンド数が一杯です");
			if(GameObject.Find("ResultWindow2").transform.localPosition.x==0){
				GameObject.Find("Button_friend").GetComponent<UIButton>().isEnabled=false;
			}
		}else if(res.maxFriendByFrom||res.maxOfferFriendByFrom){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("自分のフレンド数が一杯です");
			if(GameObject.Find("ResultWindow2").transform.localPosition.x==0){
				GameObject.Find("Button_friend").GetComponent<UIButton>().isEnabled=false;
			}
		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}
		
		
	}
	
	public void onCompleteLoginMasterData(){
		
		// The progress bar advances one step only when it exists.
		if(GameObject.Find("LoadingProgressBar")!=null){
			GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().incrementSliderValue();
		}
		
		
		Debug.Log("通信成功");
	}
	
}
