/*
 * Drives the home screen. On start it loads the selected team's members one slot at a time,
 * showing the first as a full card with a greeting line and the others as cut images, and plays a
 * greeting voice once the slots are done. setHomeList fills the present and news badges, stores
 * the event list and, past a story threshold, starts bannerLoad, which builds one banner per event
 * in a scroll grid. Update moves that banner strip on every 8 seconds unless the user has dragged
 * it, and shows or hides the side arrows based on where the panel sits. Button handlers open
 * banners and news in a web view or browser, and slide to and from the user box window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using idol.entity;

public class MenuHomeManager : MonoBehaviour {

	//各メニューのWindow用
	public GameObject topWindow;
	/// <summary>
	/// Window now in front: PushTop slides back from it and the tween methods pass it to
	/// MenuManager. Awake sets it from the inspector's topWindow, before Start looks "Top" up by
	/// name.
	/// </summary>
	private GameObject nowMenuWindow;
	/// <summary>
	/// Set by PushBoxList when the user box window is found; passed to MenuManager.tweenMenuOut.
	/// </summary>
	private bool isMenuList;

	private MenuManager menuManager;
	public GameObject bannerItem;

	/// <summary>
	/// Index, 0 to 3, of the next team slot to load. setTeamMember reads it through its parameter
	/// and DownloadCard advances it after each slot, so the loads run one after another.
	/// </summary>
	private int loadCount;

	/// <summary>
	/// Gates the 8-second banner auto-advance in Update; PushBoxList clears it and PushTop sets it
	/// again.
	/// </summary>
	private bool isMoveBanner;
	/// <summary>
	/// Seconds since the last banner change or press.
	/// </summary>
	private float timer;
	/// <summary>
	/// Maps a voice bundle path to its version; selectHomeVoice adds at most one entry and
	/// playVoice downloads it.
	/// </summary>
	private Dictionary<string,int> voiceURL;
	public AudioClip voiceClip;

	/// <summary>
	/// Set when DownloadVoice starts a clip and cleared by Update once voiceTimer passes the clip
	/// length, so playVoice won't start a second clip meanwhile.
	/// </summary>
	public bool isVoicePlaying;
	private float voiceTimer;

	private Transform panel;
	/// <summary>
	/// Panel x seen at the last check; a different x in Update means the strip was dragged, which
	/// restarts the 8-second wait instead of advancing.
	/// </summary>
	private float panel_memory_x;

	private UISprite rightArrow;
	private UISprite leftArrow;
	

	void Awake() {
		nowMenuWindow = topWindow;
	}

	// Use this for initialization
	void Start () {
		// Must exist before setTeamMember below, since slot 0 makes selectHomeVoice add to it.
		voiceURL =  new Dictionary<string, int>();
        
		isMoveBanner = true;
		loadCount = 0;
		topWindow = GameObject.Find("Top");
		isMenuList = false;
		menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();

		menuManager.SendMessage("SwitchMenuButton",true);

		// Emptied until setHomeList supplies the events, so Update's arrow math and changeBanner
		// work on an empty list until then.
		DataManager.eventList = new List<Event>();
		// Starts the slot chain at 0; each finished download calls setTeamMember again with the
		// next slot.
		setTeamMember(loadCount);

		//バナー 
		panel = GameObject.Find("Top").transform.FindChild("ScrollBar").transform.FindChild ("UIPanel (Clipped View)");
		rightArrow = GameObject.Find ("banner_sprite_right").GetComponent<UISprite>() as UISprite;
		leftArrow = GameObject.Find ("banner_sprite_left").GetComponent<UISprite>() as UISprite;
		
		// Baseline for drag detection in Update.
		panel_memory_x = panel.localPosition.x;

        // The tutorial starts only when the STORY progress value is exactly 2600.
        if (PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2600)
        {
            GameObject.Find("SceneManager").SendMessage("startTutorial");
        }
		
		//バナー「人気投票」のボタンを非活性にする。
		GameObject.Find("Button_Home_vote").GetComponent<UIButton>().isEnabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (isMoveBanner) {
			timer = timer + Time.deltaTime;
			// Every 8 seconds the strip either resyncs to a drag or moves to the next banner; the
			// timer resets either way.
			if (timer > 8.0f) {
                SceneManager.isPlaying = false;
				//クリック中は止めたい
				if (panel_memory_x != panel.localPosition.x) {
					timer = 0;
					panel_memory_x = panel.localPosition.x;
					Debug.Log("timer:0");
				} else {
					timer = 0;
					changeBanner();
				}
			}
		}
		
		if (isVoicePlaying) {
			voiceTimer = voiceTimer + Time.deltaTime;
			// voiceClip.length is in seconds, the same unit as the summed Time.deltaTime.
			if (voiceTimer > voiceClip.length) {
				isVoicePlaying = false;
			}
		}
		
		//矢印必要か否か
		int contentBanner = Mathf.RoundToInt((((DataManager.eventList.Count - 1)*-300) - (panel.localPosition.x - 175))/300) * -1;
		contentBanner = DataManager.eventList.Count - contentBanner;
		if (contentBanner >= DataManager.eventList.Count) {
			rightArrow.enabled = false;
		} else {
			rightArrow.enabled = true;
		}
		
		if (contentBanner == 1) {
			leftArrow.enabled = false;
		} else {
			leftArrow.enabled = true;
		}
	}
	
	
	
	private void PushTop(){
		// Re-enables the banner auto-advance that PushBoxList stopped.
		isMoveBanner = true;
		SceneManager.slideBackWindow(nowMenuWindow,topWindow);
		nowMenuWindow = topWindow;
	}
	
	
	//ユーザに登録されているTeamから表示するメンバーをとる
	private void setTeamMember (int loadCount) {
		// selectTeamNo is 1-based, with 0 meaning none; with no team, or none chosen, nothing
		// loads and no voice plays.
		if (DataManager.userTeamList.Count > 0 && DataManager.myUser.selectTeamNo != 0) {
			Idol idol = null;
			UserIdol userIdol = null;
			UserTeam team = DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1];
			
			// Slot 0 loads the full card and picks the greeting voice; slots 1 to 3 load cut
			// images. Empty slots 1 and 2 skip ahead by recursion, moving the field on too, since
			// DownloadCard goes on from the field.
			if (team.userIdolId1 != 0 && loadCount == 0) {
				userIdol = DataManager.getUseridolData(team.userIdolId1);
				idol = DataManager.getIdolData(userIdol.idolId);
				StartCoroutine(DownloadCard(AssetBundleResourceManager.getCardPath(idol.id), AssetBundleResourceManager.getCardVersion(idol.id), 0, idol));
				
				selectHomeVoice(idol);
				
			} else if (team.userIdolId2 != 0 && loadCount == 1) {
				userIdol = DataManager.getUseridolData(team.userIdolId2);
				idol = DataManager.getIdolData(userIdol.idolId);
				StartCoroutine(DownloadCard(AssetBundleResourceManager.getCutPath(idol.id), AssetBundleResourceManager.getCutVersion(idol.id), 1, idol));
			} else if (team.userIdolId2 == 0 && loadCount == 1) {
				// Updates both the field and the parameter that shadows it, then retries at the
				// next slot.
				loadCount = ++this.loadCount;
				setTeamMember(loadCount);
			} else if (team.userIdolId3 != 0 && loadCount == 2) {
				userIdol = DataManager.getUseridolData(team.userIdolId3);
				idol = DataManager.getIdolData(userIdol.idolId);
				StartCoroutine(DownloadCard(AssetBundleResourceManager.getCutPath(idol.id), AssetBundleResourceManager.getCutVersion(idol.id), 2, idol));
			} else if (team.userIdolId3 == 0 && loadCount == 2) {
				loadCount = ++this.loadCount;
				setTeamMember(loadCount);
			} else if (team.userIdolId4 != 0 && loadCount == 3) {
				userIdol = DataManager.getUseridolData(team.userIdolId4);
				idol = DataManager.getIdolData(userIdol.idolId);
				StartCoroutine(DownloadCard(AssetBundleResourceManager.getCutPath(idol.id), AssetBundleResourceManager.getCutVersion(idol.id), 3, idol));
			} else {
                // Reached when slot 1 or slot 4 is empty at its turn: the chain ends here instead
                // of in DownloadCard, re-enabling the menu buttons and playing the voice.
                SceneManager.isPlaying = false;
				menuManager.SendMessage("SwitchMenuButton",true);
				playVoice();
			}
		}
	}
	
	
	IEnumerator DownloadCard(string url, int version, int number, Idol idol) {
		
		// Waits for the bundle before reading it; if it fails, the slot stays blank but the chain
		// still moves on below.
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url, version);		
		if (bundle) {	
			Texture2D tex =  (Texture2D) bundle.mainAsset;
			
			AssetBundleManager.Unload(url, version, false);
			
			GameObject chara = GameObject.Find("chara_"+number);
			chara.GetComponentInChildren<UITexture>().mainTexture = tex;
			chara.GetComponentInChildren<UITexture>().MakePixelPerfect();
			
			// Slot 0 scales its inner "chara" child by idol.rate (0 keeps the size), turns it
			// edge-on at -90 degrees about Y with idol.angle about Z, and shifts it by idol.x and
			// idol.y. It then shows the name plate and, after 0.3 s, springs the card round to
			// face front.
			Transform chara0 = chara.transform.FindChild("chara");
			//一つ目のみ、ニコニコ
			if (number == 0) {
				if (idol.rate != 0) {
					chara0.localScale = new Vector3(chara0.localScale.x * (float)idol.rate, chara0.localScale.y * (float)idol.rate, chara0.localScale.z * (float)idol.rate);
				}
				chara0.transform.localRotation = Quaternion.Euler (0, -90, (float)idol.angle);
				chara0.transform.localPosition += new Vector3((float)idol.x, (float)idol.y ,0);
				
				GameObject name = GameObject.Find("chara_"+number+"_name");
				name.GetComponentInChildren<UISprite>().enabled = true;
				name.GetComponentInChildren<UILabel>().enabled = true;
				name.GetComponentInChildren<UILabel>().text = idol.name;
				yield return new WaitForSeconds(0.3f);
				
				iTween.RotateTo(chara0.gameObject, 
				                iTween.Hash("y", 0, "time", 1f , "easetype", iTween.EaseType.spring));
			} else {
				// Other slots halve the whole slot object, show the hex frame behind it and do the
				// same edge-on-to-front spin.
				chara.transform.localScale *=  0.5f;
				chara.transform.localRotation = Quaternion.Euler (0, -90, 0);
				chara.transform.parent.FindChild("Sprite_hex1").GetComponent<UISprite>().enabled = true;
				iTween.RotateTo(chara.gameObject, 
				                iTween.Hash("y", 0, "time", 1f , "easetype", iTween.EaseType.spring));
			}
		}
		
		// Runs whether or not the bundle loaded, so one missing card can't stall the chain; after
		// slot 3 the chain ends with the voice.
		loadCount++;
		if (loadCount < 4) {
			setTeamMember(loadCount);
		} else {
            SceneManager.isPlaying = false;
			playVoice();
		}
	}
	
	
	
	private void selectHomeVoice(Idol idol) {
		List<IdolVoice> voiceList = idol.idolVoiceList;
		List<IdolVoice> masterVoiceList = new List<IdolVoice>();
		
		//ホーム画面で使用する「おしゃべり」を探す
		foreach(IdolVoice obj in voiceList){
			if(obj.type == 4){
				Debug.Log ("master voice:" + obj.masterResourceId);
				masterVoiceList.Add(obj);
			}
		}
		
		//あったら抽出、なかったら通常コメント
		if (masterVoiceList.Count != 0) {
			
			// Random.Range with ints excludes the upper bound, so i is a valid index from 0 to
			// Count - 1.
			long i = Random.Range(0,masterVoiceList.Count);
			GameObject.Find("Label_comment_home").GetComponent<UILabel>().text = masterVoiceList[(int)i].serif;
			
			// i is reused to hold the chosen line's resource id, which is the key into
			// masterResourceMap.
			i = masterVoiceList[(int)i].masterResourceId;
			// Dictionary.Add throws on a repeated path; setTeamMember calls this only for slot 0,
			// once per chain.
			voiceURL.Add(DataManager.masterResourceMap[i].resourcePath, DataManager.masterResourceMap[i].masterVersion);
		} else {
			GameObject.Find("Label_comment_home").GetComponent<UILabel>().text = idol.comments;
		}
	}
	
	
	IEnumerator DownloadVoice(string url, int version) {
		
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url, version);
		if (bundle) {
			// Kept in voiceClip so Update can time the clip's length.
			voiceClip = (AudioClip) bundle.mainAsset;
			NGUITools.PlaySound(voiceClip, DataManager.VOICE_VOLUME);
			AssetBundleManager.Unload(url, version, false);
			
			// Set only on success, and voiceTimer restarts for Update's length check.
			isVoicePlaying = true;
			voiceTimer = 0;
		}
	}
	
	private void pushStage() {
		GameObject.Find("MenuManager").SendMessage("pushStage");
	}
	
	private void pushScout() {
		GameObject.Find("MenuManager").SendMessage("pushGacha");
	}
	
	private void playVoice() {
		// Skips when there is no voice entry or a clip is still playing.
		if (voiceURL.Count != 0 && !isVoicePlaying) {
			string url = string.Empty;
			int version = 0;
			
			// Keeps the last pair; voiceURL holds at most one here.
			foreach(KeyValuePair<string,int> kvp in voiceURL){
				url = kvp.Key;
				version = kvp.Value;
			}
			
			Debug.Log ("***voice url:" + url);
			// The stored path is relative, so the asset bundle base URL is prefixed.
			StartCoroutine(DownloadVoice(DataManager.AssetbundleBaseURL + url, version));
		}
	}
	
	
	//バナー表示
	IEnumerator bannerLoad () {

		
		// x slot of the next banner in the grid, at 300-unit steps.
		int i = 0;
		
		foreach(Event eventItem in DataManager.eventList) {
		
			// One request per event, fetched in order; the id is zero-padded to five digits, so id
			// 42 gives banner/00042.jpg.
			WWW www = new WWW(DataManager.getResUrl() + "/web/img/event/banner/" + eventItem.id.ToString().PadLeft(5,'0') +".jpg");
			Debug.Log ("url:" + DataManager.getResUrl() + "/web/img/event/banner/" + eventItem.id.ToString().PadLeft(5,'0'));
			yield return www;
			Debug.Log ("load banner");
		
			GameObject uigrid = GameObject.Find("Top").transform.FindChild("ScrollBar").transform.FindChild ("UIPanel (Clipped View)").FindChild("UIGrid").gameObject;
		
			GameObject bannerPrefab = Instantiate(bannerItem) as GameObject;

			// The prefab's name carries the URL that pushBanner opens: the event's own detailUrl,
			// or the default event detail page when that is empty or null.
			if (eventItem.detailUrl == string.Empty  || eventItem.detailUrl == null) {
				bannerPrefab.name = "/web/detailEvent?eventId=" + eventItem.id.ToString();
			} else {
				bannerPrefab.name = eventItem.detailUrl;
			}

			
			bannerPrefab.transform.parent = uigrid.transform;
			bannerPrefab.transform.localPosition = new Vector3((float)i*300,0,0);
			bannerPrefab.transform.localScale = new Vector3(1,1,1);

			// The first child's name carries webView as text, which pushBanner compares with
			// "False".
			bannerPrefab.transform.GetChild (0).gameObject.name = eventItem.webView.ToString();

			UIButtonMessage[] bt = bannerPrefab.GetComponentsInChildren <UIButtonMessage>() as UIButtonMessage[];
			// Points every button message in the banner at this component, so its methods handle
			// the clicks.
			foreach(UIButtonMessage btm in bt) {
				btm.target = this.gameObject;
			}
			
			// On a failed request the banner is still added, just without a picture.
			if (www.error == null) {
				bannerPrefab.GetComponentInChildren<UITexture>().mainTexture = www.texture;
			}
			
			// Waits one frame before the grid repositions its new child.
			yield return 0;
			
			uigrid.GetComponent<UIGrid>().Reposition();
			
			i = i+1;
		}
	}		
	
	
	//バナーを変える
	private void changeBanner () {
		// Banner colliders are turned off for the slide.
		setBannerColider(false);
		panel_memory_x = panel.localPosition.x;
		
		int count = 0;
		
		if (panel.localPosition.x > 0) {
			count = DataManager.eventList.Count - 1;
		} else {
			// Same position math as in Update, giving the 1-based position of the banner in view;
			// any x right of zero counts as the first banner, so count ends as 1.
			count = Mathf.RoundToInt((  ((DataManager.eventList.Count - 1)*-300) - (panel.localPosition.x - 175))/300) * -1;
		}
		// Converts count to the 0-based index of the next banner. With 3 events, x = 175 gives 1,
		// x = -125 gives 2, and x = -425 gives 3, which wraps to 0 below.
		count = DataManager.eventList.Count - count;
		
		Debug.Log ("count:" + count);
		if (count >= DataManager.eventList.Count) {
			count = 0;
		}
		
		// Centres the clip on that banner's slot, 300 wide and 120 high.
		GameObject.Find("Top").transform.FindChild("ScrollBar").transform.FindChild ("UIPanel (Clipped View)").GetComponent<UIPanel>().clipRange = 
			new Vector4(count * 300, 0f, 300f,120f);
		
		// Slides the panel over 0.4 s so the banner sits at x = -count*300 + 175; for example,
		// count 2 moves it to -425.
		iTween.MoveTo(panel.gameObject, 
              iTween.Hash("x", (-count * 300) + 175, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "onComplete"));
	}
	
	private void setBannerColider(bool value) {
		GameObject uigrid = GameObject.Find("Top").transform.FindChild("ScrollBar").transform.FindChild ("UIPanel (Clipped View)").FindChild("UIGrid").gameObject;
		// Toggles the first BoxCollider found under each banner in the grid.
		foreach (Transform child in uigrid.transform) {
			child.GetComponentInChildren<BoxCollider>().enabled = value;
		}
	}
	
	/// <summary>
	/// Re-enables taps and records the settled x, so Update doesn't take the slide for a drag.
	/// </summary>
	private void onCompleteTweenBanner() {
		setBannerColider(true);
		panel_memory_x = panel.localPosition.x;
	}
	
	/// <summary>
	/// A press restarts the 8-second wait and takes the current x as the baseline, so the strip
	/// doesn't advance right after a touch.
	/// </summary>
	private void pressBanner () {
		Debug.Log ("press");
		timer = 0;
		panel_memory_x = panel.localPosition.x;
	}

	
	
	//インフォメーション
	public void setHomeList (idol.response.home.HomeResponse homeResponse) {
		//httpアクセスで成功している時
		
		if (homeResponse.success) {
			List<string> infoList = new List<string>();
			
			Debug.Log ("homeResponse.userBoxCount:" + homeResponse.userBoxCount);
			
			// The present badge shows the box count only when it is above zero.
			if (homeResponse.userBoxCount > 0) {
				GameObject.Find("Button_present").transform.FindChild("Label_presentCount").GetComponent<UILabel>().enabled = true;
				GameObject.Find ("Button_present").transform.FindChild("Label_presentCount").GetComponent<UILabel>().text 
					= homeResponse.userBoxCount.ToString();
				GameObject.Find ("Button_present").transform.FindChild("sprite_presentCount").GetComponent<UISprite>().enabled = true;
			} else {
				GameObject.Find ("Button_present").transform.FindChild("Label_presentCount").GetComponent<UILabel>().enabled = false;
				GameObject.Find ("Button_present").transform.FindChild("sprite_presentCount").GetComponent<UISprite>().enabled = false;
			}
			
			
			if (homeResponse.unreadInfoCount > 0) {
				GameObject.Find ("Label_unreadInfoCount").GetComponent<UILabel>().text = homeResponse.unreadInfoCount.ToString();
				GameObject.Find ("Label_unreadInfoCount").GetComponent<UILabel>().enabled = true;
				GameObject.Find ("sprite_count").GetComponentInChildren<UISprite>().enabled = true;
			} else {
				GameObject.Find ("Label_unreadInfoCount").GetComponent<UILabel>().enabled = false;
				GameObject.Find ("sprite_count").GetComponentInChildren<UISprite>().enabled = false;
			}
			
			//バナーのURLをイベントに取っているのでイベント領域にデータを入れる必要がある
			DataManager.eventList = homeResponse.eventList;
			
			// Only entries flagged lineView go to the news ticker; the first is shown at once and
			// the whole list is handed on through setList.
			foreach(Information obj in homeResponse.informationList){
				if (obj.lineView) {
					Debug.Log ("info:" + obj.title);
					infoList.Add(obj.title);
				}
			}
			if (infoList.Count > 0 && infoList[0] != null) {
				GameObject.Find ("Label_news").GetComponent<UILabel>().text = infoList[0];
			}
			GameObject.Find ("Label_news").SendMessage ("setList", infoList);
			
			tweenMenuIn();
			
			// Below story progress 3400 the vote, present and news buttons stay disabled; each is
			// looked up first, since it may not be in the scene.
			if (PlayerPrefs.GetInt (PlayerPrefsManager.STORY) < 3400) {
				if (GameObject.Find("Button_Home_vote")) {
					GameObject.Find("Button_Home_vote").GetComponent<UIButton>().isEnabled = false;
				}
				if (GameObject.Find("Button_present")) {
					GameObject.Find("Button_present").GetComponentInChildren<UIButton>().isEnabled = false;
				}
				if (GameObject.Find("Button_news")) {
					GameObject.Find("Button_news").GetComponent<UIButton>().isEnabled = false;
				}
				
			}
			
			// Banners load only past 3300; otherwise the arrows are collapsed by a zero x scale.
			// From 3301 to 3399, both this and the button lock above apply.
			if (PlayerPrefs.GetInt (PlayerPrefsManager.STORY) > 3300) {
				StartCoroutine ("bannerLoad");
			} else  {
				leftArrow.transform.localScale = new Vector3(0f,-2000f,0);
				rightArrow.transform.localScale = new Vector3(0f,-2000f,0);
			}
			
			menuManager.SendMessage("updateMenuGachaCount");
			
		} else {
			// On failure only an error notice is shown; the menu buttons are still re-enabled
			// below.
			GameObject.Find ("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}
		
		menuManager.SendMessage("SwitchMenuButton",true);		
	}
	
	
	
	public void tweenMenuOut() {
		
		menuManager.tweenMenuOut(nowMenuWindow,  isMenuList);
	}
	
	public void tweenMenuIn() {
		menuManager.tweenMenuIn(nowMenuWindow);
	}
	
	
	public void pushBanner(GameObject obj) {
		
		// obj is the banner's first child: its name holds the webView text and its parent's name
		// holds the URL, both set in bannerLoad. Since && binds tighter than ||, the browser
		// branch below runs for a "False" banner on Android, or for any banner in the Windows
		// editor.
		Debug.Log ("obj.transform.parent.gameObject.name:" + obj.transform.parent.gameObject.name);
		
		//AIDだけの時は分解して外部ブラウザで開く
		if (obj.name == "False" &&
		    Application.platform == RuntimePlatform.Android || Application.platform ==  RuntimePlatform.WindowsEditor) {
						// The URL goes through both WebViewManager conversions before it opens in
						// the external browser.
						string gameUrl = GameObject.Find("WebView").GetComponent<WebViewManager>().convertUrl(obj.transform.parent.gameObject.name);
						gameUrl = GameObject.Find("WebView").GetComponent<WebViewManager>().convertUrl2(gameUrl);
						Application.OpenURL(gameUrl);
		} else {
		// Otherwise the in-app web view opens the stored URL.
		GameObject.Find("WebView").SendMessage("ActivateWebView",obj.transform.parent.gameObject.name);
		}
	}
	
	public void pushNews(GameObject obj) {
		GameObject.Find("WebView").SendMessage("ActivateWebView","/web/information");
		// Opening the news page clears the unread badge locally.
		GameObject.Find ("Label_unreadInfoCount").GetComponent<UILabel>().enabled = false;
		GameObject.Find ("sprite_count").GetComponentInChildren<UISprite>().enabled = false;
	}
	
	
	private void PushBoxList(GameObject obj) {
		
		GameObject userBoxWindow = GameObject.Find("UserBox");
		
		Debug.Log ("nowMenuWindow:" + nowMenuWindow);
		Debug.Log ("userBoxWindow:" + userBoxWindow);
		
		SceneManager.slideWindow(topWindow,userBoxWindow);
		
		// Stops the banner auto-advance while the box is in front; PushTop turns it back on.
		isMoveBanner = false;
		isMenuList = (userBoxWindow) ? true : false;
		nowMenuWindow = GameObject.Find("UserBox");
		
		
		userBoxWindow.SendMessage("pushUserBoxList");
		// Points the box's return button at this component, so going back is handled here.
		userBoxWindow.transform.FindChild("Title").FindChild("Button_return").gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
        // The box help message appears only on the first visit; the pref flag then stays 1.
        if(PlayerPrefs.GetInt( PlayerPrefsManager.USERBOX_MESSAGE) == 0)
        {
            GameObject.Find("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic[4300]); 
            PlayerPrefs.SetInt(PlayerPrefsManager.USERBOX_MESSAGE ,1);
        }
	}
}
