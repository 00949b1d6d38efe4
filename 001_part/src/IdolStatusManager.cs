/*
 * Shows a detail screen for one idol and runs the episode and story flows that start from it.
 * SetIdolDataWindow must run first: it stores the idol in selectUserIdol, hides the current menu's
 * UI root, fills the status, skill and profile labels from master data, and starts DownloadCard
 * for the card texture. pushEpisode asks for episode data with SendMessage, and onCompleteEpisode
 * rebuilds the episode list from the StageResponse it gets back. Tapping a list item either
 * requests the story for a cleared live or closes this screen and jumps to stage selection. Update
 * shows or hides the scroll arrows and tracks voice playback time, which gates loadVoice.
 */
using UnityEngine;
using System.Collections;
using idol.entity;
using System.Collections.Generic;
using idol.response.stage;
using System.Linq;
using System;
using System.Globalization;


public class IdolStatusManager : MonoBehaviour 
{
	//選択中ウィンドウ
	public GameObject nowWindow;
	/// <summary>
	/// True while the main status panel is shown, which lets Update manage the arrows;
	/// SetIdolDataWindow sets it, PushIdolDataBack clears it and PushIdolDataWindow flips it.
	/// </summary>
	public bool isStatus;
	/// <summary>
	/// Its local x position drives the arrow logic in Update, and it is switched on and off as the
	/// main window.
	/// </summary>
	public Transform uIPanel;
	/// <summary>
	/// Prefab cloned once for each live in onCompleteEpisode.
	/// </summary>
	public GameObject epispdeItem;
	private bool isSetEpisode = false;
	public bool isBackStatusWindow = false;//ステータスから遷移してきたのか
	public bool isBackGradeUpWindow = false;//昇格画面から遷移してきたのか
	/// <summary>
	/// Set when a voice download starts so loadVoice cannot start a second one; DownloadVoice and
	/// SetIdolDataWindow set it back to false.
	/// </summary>
	private bool isLoading;
	//現在表示中のアイドルのボイスがないかを判定するため
	private List<IdolVoice> idolVoiceList;
	/// <summary>
	/// The idol shown last; DownloadCard, pushEpisode and the level checks in onCompleteEpisode
	/// read it.
	/// </summary>
	private UserIdol selectUserIdol;
	/**
     * 受信用レスポンス：アイドル情報
     */

	private StageResponse stageResponse;
	///////////////////////
	/// ボイス再生
	//////////////////////
	public AudioClip voiceClip;
	public bool isVoicePlaying;
	/// <summary>
	/// Seconds since the current clip started; DownloadVoice resets it and Update adds to it.
	/// </summary>
	private float voiceTimer;

	public void Start()
	{
		isStatus = false;
		isLoading = false;
		isVoicePlaying = false;
		isBackGradeUpWindow = false;
		// Button_vote is looked up by name anywhere in the scene, not only under this object.
		GameObject.Find ("Button_vote").GetComponent<UIButton> ().isEnabled = false;
	}

	public void Update()
	{
		//通常ステータス画面時の左右三角看板表示判定
		if (isStatus) {
			// An x below -1160 hides only the right arrow, and an x above -320 hides only the left
			// one; anywhere in between shows both. For example, x = -1200 hides the right arrow
			// and leaves the left arrow as it was.
			if(uIPanel.localPosition.x < -1160)
			{
				transform.FindChild("sprite_right").GetComponent<UISprite>().enabled = false;

			}else if (uIPanel.localPosition.x > -320)
			{
				transform.FindChild("sprite_left").GetComponent<UISprite>().enabled = false;

			}else{
				transform.FindChild("sprite_right").GetComponent<UISprite>().enabled = true;

				transform.FindChild("sprite_left").GetComponent<UISprite>().enabled = true;	
			}
		}
		//アイドルボイス再生判定
		if(isVoicePlaying)
		{
			voiceTimer += Time.deltaTime;
			// Once the accumulated frame time passes the clip length, playback counts as finished
			// and loadVoice may load another voice; a 2.5 s clip ends after about 2.5 s of frames.
			if(voiceTimer > voiceClip.length)
			{
				isVoicePlaying = false;
			}
		}

	}
	/// <summary>
	/// Overload for UI callbacks that pass the tapped object; it reads the UserIdol from that
	/// object's IdolStatus component.
	/// </summary>
	public void SetIdolDataWindow(GameObject selectObj)
	{
		SetIdolDataWindow(selectObj.GetComponent<IdolStatus>().userIdol);
	}
	//オフィスでのアイドルステータス表示

	public void SetIdolDataWindow(UserIdol userIdol)
	{
		// Parking the episode window at x = 1000 makes the x > 600 test in onCompleteEpisode treat
		// it as hidden, so the next episode response slides it in.
		transform.FindChild("EpisodeWindow").localPosition = new Vector3(1000f,0f,0f);
		transform.FindChild ("profileWindow").localPosition = new Vector3(0f,-480f,0f);//スキル情報が戻ってきていないままなので位置をと戻す
		transform.FindChild ("profileWindow").GetComponent<UIPanel>().clipRange = new Vector4(0f,180f,640f,380f);
		selectUserIdol = userIdol;
		isLoading = false;
		uIPanel.gameObject.SetActive(true);

		transform.FindChild("sprite_right").GetComponent<UISprite>().enabled = true;

		transform.FindChild("sprite_left").GetComponent<UISprite>().enabled = true;	
		//現在表示しているメニュー画面を非表示に

		if(GameObject.Find(SceneManager.nowMenuSceneName))
		{
			nowWindow = GameObject.Find(SceneManager.nowMenuSceneName).transform.FindChild("UI Root (2D)").gameObject;
			nowWindow.SetActive(false);
		}

		isStatus = true;
		Debug.Log("userIdol.idolId:" + userIdol.idolId);

		Idol idol = DataManager.getIdolData(userIdol.idolId);

		idolVoiceList = idol.idolVoiceList;

		Debug.Log("SceneManager.nowMenuSceneName:" + SceneManager.nowMenuSceneName);
		// This button setup runs only for a logged-in user; with no myUser the voice and episode
		// buttons keep their earlier state.
		if(DataManager.myUser!=null){

			// The menu buttons stay off while this screen is open; PushIdolDataBack switches them
			// back on.
			GameObject.Find("MenuManager").SendMessage("SwitchMenuButton",false);

			// No voices hides the voice button entirely. Another user's idol keeps it visible but
			// disabled. Episodes open only for the owner's own idol, with voices or without.
			if(idolVoiceList.Count == 0)
			{
				transform.FindChild("Button_voice").GetComponent<UIButton>().isEnabled = false;
				transform.FindChild("Button_voice").GetComponentInChildren<UISprite>().enabled = false;
				transform.FindChild("Button_episode").GetComponent<UIButton>().isEnabled = userIdol.userId == DataManager.myUser.id;
			}else if(userIdol.userId != DataManager.myUser.id)
			{
				transform.FindChild("Button_voice").GetComponent<UIButton>().isEnabled = false;
				transform.FindChild("Button_voice").GetComponentInChildren<UISprite>().enabled = true;
				transform.FindChild("Button_episode").GetComponent<UIButton>().isEnabled = false;
			}else{
				transform.FindChild("Button_voice").GetComponent<UIButton>().isEnabled = true;
				transform.FindChild("Button_voice").GetComponentInChildren<UISprite>().enabled = true;
				transform.FindChild("Button_episode").GetComponent<UIButton>().isEnabled = true;
			}
		}

		// Hides the card until DownloadCard assigns the new texture, so the previous idol's card
		// is not shown meanwhile.
		GameObject.Find ("CharaCard").GetComponent<UITexture> ().enabled = false;
		StartCoroutine (DownloadCard (AssetBundleResourceManager.getCardPath (idol.id), AssetBundleResourceManager.getCardVersion (idol.id)));

		Transform window;
		window = transform.FindChild ("profileWindow").FindChild ("UIGrid").FindChild ("1_Status_window");
		window.FindChild ("Label_name").GetComponent<UILabel> ().text = idol.name;
		// The label shows the stored level over the number of level entries. The stat lookups
		// below index the list as lv-1, so lv 3 reads idolLvList[2], and an lv of 0 is changed to
		// 1 on the UserIdol object itself so it reads entry 0.
		window.FindChild ("Label_lv").GetComponent<UILabel> ().text = userIdol.lv.ToString () + "/" + idol.idolLvList.Count;
		if(userIdol.lv == 0)
		{
			userIdol.lv =1;
		}
		window.FindChild ("Label_appeal").GetComponent<UILabel> ().text = idol.idolLvList [userIdol.lv-1].attack.ToString();//vocal
		window.FindChild ("Label_mental").GetComponent<UILabel> ().text = idol.idolLvList [userIdol.lv-1].defence.ToString();//dance
		window.FindChild ("Label_hp").GetComponent<UILabel> ().text = idol.idolLvList [userIdol.lv-1].hp.ToString();//visual
		window.FindChild ("Label_cost").GetComponent<UILabel> ().text = idol.teamCost.ToString ();
		window.FindChild ("Label_type").GetComponent<UILabel> ().text = idol.getTypeLabel();
		// A skill level of 0 is raised to 1 in the same way, so that skillLvList[skillLv - 1]
		// below reads entry 0.
		if(userIdol.skillLv == 0)
		{
			userIdol.skillLv =1;
		}
		window.FindChild("Label_element").GetComponent <UISprite>().spriteName = idol.getElementLabel();

		// Rarity values 1 to 5 give that many stars; any other value leaves the label empty.
		string star = string.Empty;
		if(idol.rare == 1)
		{
			star += "★" ; 
		}
		if(idol.rare == 2)
		{
			star += "★★" ; 
		}
		if(idol.rare == 3)
		{
			star += "★★★" ; 
		}
		if(idol.rare == 4)
		{
			star += "★★★★" ; 
		}
		if(idol.rare == 5)
		{
			star += "★★★★★" ; 
		}

		window.FindChild ("Label_rare").GetComponent<UILabel> ().text = star;
		window = transform.FindChild ("profileWindow").FindChild ("UIGrid").FindChild ("2_Skill_window");
		// A skillId of 0 means no skill. A skill with an empty level list shows an error window,
		// but only to users with role 1, and leaves the skill labels untouched.
		if (idol.skillId == 0) 
		{
			window.FindChild ("Label_skill").GetComponent<UILabel> ().text = "無し";
			window.FindChild ("Label_skillLv").GetComponent<UILabel> ().text = "無し";
			window.FindChild ("Label_skill_text").GetComponent<UILabel> ().text = string.Empty;
		}else if(idol.skill.skillLvList.Count == 0){
			if(DataManager.myUser != null && DataManager.myUser.role == 1){
				GameObject.Find("NaviManager").SendMessage("SetNaviWindow","エラー\nLV別スキル情報が設定されていません");
			}
		}else {
			// skillName and summary are used as format strings, so {0} and {1} in them become the
			// level's value and value2.
			window.FindChild ("Label_skill").GetComponent<UILabel> ().text = string.Format(idol.skillName , idol.skill.skillLvList[userIdol.skillLv -1].value , idol.skill.skillLvList[userIdol.skillLv -1].value2);
			window.FindChild ("Label_skill_text").GetComponent<UILabel> ().text = string.Format (idol.skill.summary, idol.skill.skillLvList[userIdol.skillLv -1].value , idol.skill.skillLvList[userIdol.skillLv -1].value2);
			window.FindChild ("Label_skillLv").GetComponent<UILabel> ().text = userIdol.skillLv.ToString ();
		}

		// A teamSkillId of 0 likewise shows 無し and an empty summary.
		if(idol.teamSkillId == 0)
		{
			window.FindChild ("Label_centerskill").GetComponent<UILabel> ().text = "無し";
			window.FindChild ("Label_centerskill_text").GetComponent<UILabel> ().text = string.Empty;
		}else{
			window.FindChild ("Label_centerskill").GetComponent<UILabel> ().text = idol.teamSkillName;
			window.FindChild ("Label_centerskill_text").GetComponent<UILabel> ().text = idol.teamSkill.summary;
		}
		window = transform.FindChild ("profileWindow").FindChild ("UIGrid").FindChild ("3_Profile_window");

		IdolPerson idolPerson = DataManager.getIdolPersonData(idol.personId);
		window.FindChild ("Label_profile").GetComponent<UILabel> ().text = idol.profile;
		window.FindChild ("Label_age").GetComponent<UILabel> ().text = idolPerson.age.ToString();
		window.FindChild ("Label_hometown").GetComponent<UILabel> ().text = idolPerson.hometown.ToString();
		window.FindChild ("Label_bloodtype").GetComponent<UILabel> ().text = idolPerson.getBloodtypeLabel();
		window.FindChild ("Label_office").GetComponent<UILabel> ().text = idolPerson.positionOfficeName;
		CultureInfo culture = new CultureInfo("ja-JP");
		// The "M" pattern with ja-JP culture prints only the month and day in Japanese style.
		window.FindChild ("Label_birthday").GetComponent<UILabel> ().text = idolPerson.birthday.ToString("M", culture);

		SceneManager.slideWindow(null,gameObject);
	}

	/**
     * カードテクスチャをダウンロードする
     */
	IEnumerator DownloadCard(string url, int version)
	{
		// Waits for the download to finish; if getAssetBundle then returns nothing, the card stays
		// hidden.
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url, version);
		if(bundle)
		{
			// The bundle's main asset must be a Texture2D for this cast to succeed.
			Texture2D tex = (Texture2D)bundle.mainAsset;

			AssetBundleManager.Unload(url, version, false);

			GameObject card = GameObject.Find ("CharaCard");
			// In the office menu, an entry with userId 0 is tinted dark unless the player owns an
			// idol with the same idolId. An entry with a non-zero userId is shown in full colour,
			// and so is any card for a visitor with no myUser.
			if (SceneManager.nowMenuSceneName == SceneManager.MENU_OFFICE) {
				if (selectUserIdol.userId == 0) {//カード購入でないか判定
					GameObject.Find ("CharaCard").GetComponent<UITexture> ().color = new Color (0.2f, 0.2f, 0.2f, 1f);//デフォルトで黒に
					foreach (UserIdol userIdol in DataManager.userIdolList) {
						if (userIdol.idolId == selectUserIdol.idolId) {//所持してたら自分の所持カードかで色を判定
							GameObject.Find ("CharaCard").GetComponent<UITexture> ().color = new Color (1f, 1f, 1f, 1f);
						}
					}
				} else {//カード購入
					GameObject.Find ("CharaCard").GetComponent<UITexture> ().color = new Color (1f, 1f, 1f, 1f);
				}
			}
			//visitorの時
			if (DataManager.myUser==null) {
				GameObject.Find ("CharaCard").GetComponent<UITexture> ().color = new Color (1f, 1f, 1f, 1f);
			} 
			card.GetComponent<UITexture> ().mainTexture = tex;
			card.GetComponent<UITexture> ().MakePixelPerfect ();
			card.GetComponent<UITexture> ().enabled = true;
			// MakePixelPerfect sizes the widget to the texture, and the card is then shrunk to
			// 85%.
			card.transform.localScale *= 0.85f;
		}
		AssetBundleManager.Unload(url, version, false);
	}
	///////////////////////
	/// エピソード系
	//////////////////////

	public void pushEpisode()
	{
		// SendMessage reaches only components on this same GameObject, passing the shown idol's
		// id.
		SendMessage("connectEpisode",selectUserIdol.idolId);
	}

	//エピソードウィンドウ表示
	public void onCompleteEpisode(StageResponse res)
	{
		// On a null response only the error window is shown, and the episode window stays as it
		// was.
		if (null == res)
		{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow ("通信エラーが発生しました" );
			return;
		}

		stageResponse = res;

		Vector3 idolEpisoedPos = transform.FindChild ("EpisodeWindow").localPosition;//ステータスウィンドウ非表示時の処理切り替え
		// This same call toggles the window: beyond x = 600 it slides in and the main panel, card
		// collider and arrows are hidden; otherwise it slides back and they are restored.
		if (idolEpisoedPos.x > 600) {
			SceneManager.slideWindow (null, transform.FindChild ("EpisodeWindow").gameObject);
				
			uIPanel.gameObject.SetActive (false);//メインウィンドウ非表示
			transform.FindChild ("CharaCard").GetComponent<BoxCollider> ().enabled = false;
			transform.FindChild ("sprite_right").GetComponent<UISprite> ().enabled = false;
			transform.FindChild ("sprite_left").GetComponent<UISprite> ().enabled = false;	
	
		} else {
			SceneManager.slideBackWindow (transform.FindChild ("EpisodeWindow").gameObject, null);
			uIPanel.gameObject.SetActive (true);//メインウィンドウ表示
			transform.FindChild ("CharaCard").GetComponent<BoxCollider> ().enabled = true;
			transform.FindChild ("sprite_right").GetComponent<UISprite> ().enabled = true;
			transform.FindChild ("sprite_left").GetComponent<UISprite> ().enabled = true;
		}
		//画像は使い回す、テキスト差し替え
		//削除
		GameObject menu = transform.FindChild ("EpisodeWindow").FindChild ("Menu").FindChild ("UIGrid").gameObject;
		menu.GetComponent<UIGrid>().repositionNow =true;

		// Destroy takes effect at the end of the frame, which is why rePositonList waits one frame
		// before repositioning.
		foreach (Transform child in menu.transform) {
			Destroy (child.gameObject);
		}

		//生成

		foreach (Stage stage in res.stageList) {

			foreach (Live live in stage.liveList) {

				// One item is made for every live of every stage, in the order the response gives
				// them.
				var go = Instantiate(epispdeItem) as GameObject;
				go.transform.parent = menu.transform;
				go.transform.localPosition = new Vector3 (0, 0, 0);
				go.transform.localScale = new Vector3 (1, 1, 1);
			
				go.GetComponent<LiveItem>().live = live;

				Transform button;
				button = go.transform.FindChild("Button");

				// A live that is not ready shows COMING SOON and its required level, with the
				// select button disabled and no message targets set.
				if(!live.ready){
					//ボタン無効
					if(live.name != null){
						go.GetComponentInChildren<UILabel>().text = live.name;
					}
					go.transform.FindChild("Button_select").FindChild("Label_cp").gameObject.GetComponent<UILabel>().text = "COMING SOON!";
					go.transform.FindChild("Button_select").FindChild("Label_cp").gameObject.GetComponent<UILabel>().color = Color.white;
					go.transform.FindChild("Button_select").FindChild("Label_lv").gameObject.GetComponent<UILabel>().text = "条件Lv " + live.releaseLv;
					go.transform.FindChild("Button_select").gameObject.GetComponent<UIButton>().isEnabled = false;
				}else{
					if(live.name != null){
						go.GetComponentInChildren<UILabel>().text = live.name;
					}
					if(live.newly){
						go.transform.FindChild("Button_select").FindChild("sprite_label").gameObject.GetComponent<UISprite>().enabled = true;//未読NEWマーク
					}else{
						go.transform.FindChild("Button_select").FindChild("sprite_label").gameObject.GetComponent<UISprite>().enabled = false;
						
					}

					// All three message senders point at this object so that PushEpispdeItem
					// receives the taps.
					go.GetComponent<UIButtonMessage>().target = gameObject;//親の受け取りは間違えないように
					go.transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;//親の受け取りは間違えないように
					go.transform.FindChild("Button_select").GetComponent<UIButtonMessage>().target = gameObject;//親の受け取りは間違えないように
					CultureInfo culture = new CultureInfo("ja-JP");
					//ボタンテキストを切り替え
					go.transform.FindChild("Button_select").FindChild("Label_cp").gameObject.GetComponent<UILabel>().text = "消費AP " + live.cpCost;
					go.transform.FindChild("Button_select").FindChild("Label_lv").gameObject.GetComponent<UILabel>().text = "条件Lv " + live.releaseLv;
					//未クリアteamがあればプレイ表示
					if(selectUserIdol.userLogIdol !=null)
					{
						Debug.Log("selectUserIdol.userLogIdol.bestLv:"+selectUserIdol.userLogIdol.bestLv);
						// The select button is disabled when the best level recorded for this idol
						// is below the live's release level; with bestLv 5 and releaseLv 10 it is
						// disabled. With no log, any live that needs more than level 1 is
						// disabled.
						if(selectUserIdol.userLogIdol.bestLv <live.releaseLv)
						{
							Debug.Log("block");
							go.transform.FindChild("Button_select").gameObject.GetComponent<UIButton>().isEnabled= false;
						}
					}else{
						Debug.Log("selectUserIdol no");
						if(1 < live.releaseLv)
						{
							Debug.Log("block");
							go.transform.FindChild("Button_select").gameObject.GetComponent<UIButton>().isEnabled= false;
						}
					}
	
					// Label_play is enabled only for lives found in the user's cleared list.
					if(isClear(live))
					{
						go.transform.FindChild("Button_select").FindChild("Label_play").gameObject.GetComponent<UILabel>().enabled = true;
					}
		
				}
			}
			//リストの再配置、スクロール
			StartCoroutine("rePositonList",menu);
		}
	
	}




	private IEnumerator rePositonList(GameObject uigrid)
	{
		// Waits one frame so the destroyed items are gone before the grid repositions.
		yield return 0;
		uigrid.GetComponent<UIGrid>().sorted =false;
		uigrid.GetComponent<UIGrid>().repositionNow =true;
	}

	/// <summary>
	/// obj is the tapped button, and its parent holds the LiveItem. A cleared live requests its
	/// story; otherwise the panel is toggled off, the previous menu is restored and the stage
	/// screen is opened.
	/// </summary>
	private void PushEpispdeItem(GameObject obj)
	{
		DataManager.selectedLive = obj.transform.parent.GetComponent<LiveItem>().live;
		DataManager.isJumpEpisode = true;//ステージ選択画面にジャンブ判定
		isBackStatusWindow = false;//ステージ選択画面にジャンブ判定
		if(isClear(DataManager.selectedLive))
		{
			SendMessage("connectEpisodeStory",DataManager.selectedLive.id);

		}else{
				PushIdolDataWindow();
				PushIdolDataBack();
				GameObject.Find("MenuManager").SendMessage("pushStage");
		}
	}
	/// <summary>
	/// Scans the stored userLiveList and returns true if any entry has the live's id, so
	/// stageResponse must already be set.
	/// </summary>
	private bool isClear(Live selectedLive)
	{
		bool ret = false;
		foreach(UserLive userLive in stageResponse.userLiveList)
		{
			Debug.Log("UserliveID:" + userLive.liveId + " vs electLiveId:" + selectedLive.id);
			if(userLive.liveId == selectedLive.id)
			{
				ret = true;
			}
		}
		return ret;
	}

	///////////////////////
	/// ストーリー処理
	//////////////////////

	public void onCompleteEpisodeStory(StageResponse res)
	{

		// The story list starts from the before-scenes, and the clear-scenes are appended when
		// present. An empty result shows a message; otherwise the menu BGM stops and the STORY
		// scene loads additively.
		if (null != res)
		{
			Debug.Log ("compStory");

			DataManager.storySceneList = res.beforeStorySceneList;
			if(res.clearStorySceneList!=null){
				DataManager.storySceneList.AddRange(res.clearStorySceneList);	
			}
			if(DataManager.storySceneList.Count>0)
			{
				//メニューBGM停止
				GameObject.Find("MenuManager").GetComponent<AudioSource> ().Stop ();
				AsyncOperation async = Application.LoadLevelAdditiveAsync(SceneManager.STORY);
			}else{
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow ("ストーリーが存在しません");
			}
		}
		else
		{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow ("通信エラーが発生しました" );
			return;
		}
	}
	/// <summary>
	/// Decides by whether the panel is active: an active panel and its arrows are hidden, an
	/// inactive one is shown.
	/// </summary>
	public void PushIdolDataWindow()
	{
		if(uIPanel.gameObject.activeSelf)
		{
			isStatus = false;
			Debug.Log ("off");
			uIPanel.gameObject.SetActive(false);
			
			transform.FindChild("sprite_right").GetComponent<UISprite>().enabled = false;
			
			transform.FindChild("sprite_left").GetComponent<UISprite>().enabled = false;	
		}else{
			isStatus = true;
			Debug.Log ("on");
			uIPanel.gameObject.SetActive(true);
			transform.FindChild("sprite_right").GetComponent<UISprite>().enabled = true;
			
			transform.FindChild("sprite_left").GetComponent<UISprite>().enabled = true;	
		}
	}


	/// <summary>
	/// Shows the hidden menu again and moves this object to local y = -1000 over 0.4 s. Each return
	/// flag is used once and cleared after use.
	/// </summary>
	public void PushIdolDataBack()
	{

		//非表示したウィンドウを再表示
		if(nowWindow !=null)
		{
			nowWindow.SetActive(true);
			nowWindow = null;
		}

		SceneManager.setUIMenu (  true );
		GameObject.Find ("MenuManager").SendMessage ("SwitchMenuButton",true);
		isStatus = false;
		iTween.MoveTo(gameObject,iTween.Hash("y", -1000f ,"time", 0.4f,"islocal",true,"easetype", iTween.EaseType.easeOutCubic));
		
		// When the stored STORY value equals 2800, the object named SceneManager is sent
		// startTutorial.
		if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2800)
		{
			GameObject.Find("SceneManager").SendMessage("startTutorial");
		}
		if (isBackStatusWindow) {//ステータス画面から遷移してきたのか
			isBackStatusWindow = false;
			SceneManager.slideWindow (null, GameObject.Find ("SelectUnitWindow"));
		}
		if(isBackGradeUpWindow)
		{
			isBackGradeUpWindow = false;
			GameObject.Find("MenuOfficeManager").SendMessage("PushUpGrade",gameObject.transform.GetChild(0).gameObject);
		}
		Debug.Log ("end");
	}

	/**
     * アイドルボイスをダウンロードする
     */
	private void loadVoice()
	{
		Debug.Log("isLoading:"+isLoading);
		// Only voices of type 5 are candidates. Random.Range with ints excludes the maximum, so
		// three candidates give 0, 1 or 2. The chosen masterResourceId is then used as the key
		// into masterResourceMap for the path and version.
		if(!isVoicePlaying && !isLoading)
		{
			isLoading = true;
			List<long> voiceList = new List<long>();
			foreach(IdolVoice iv in idolVoiceList)
			{

				if(iv.type == 5)
				{
					Debug.Log("master voice:"+iv.masterResourceId);
					voiceList.Add(iv.masterResourceId);
				}
			}



			//ボイス選択
			if(voiceList.Count != 0)
			{
				long index = UnityEngine.Random.Range(0,voiceList.Count);
				index = voiceList[(int)index];

				StartCoroutine(DownloadVoice(DataManager.AssetbundleBaseURL+DataManager.masterResourceMap[index].resourcePath,DataManager.masterResourceMap[index].masterVersion));

			}
		}
	}


	/**
    * ボイスをダウンロードする
    */
	IEnumerator DownloadVoice(string url, int version)
	{
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url, version);
		if(bundle)
		{

			voiceClip = (AudioClip)bundle.mainAsset;
			// The clip plays at VOICE_VOLUME, and the timer is reset so Update measures this
			// playback.
			NGUITools.PlaySound(voiceClip,DataManager.VOICE_VOLUME);
			voiceTimer = 0f;
			isVoicePlaying = true;

			AssetBundleManager.Unload(url, version, false);
			isLoading = false;
		}
	}

}
