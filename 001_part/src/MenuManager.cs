/*
 * Drives the main menu screen. On Start it fills the header from DataManager.myUser and makes sure
 * background music is playing, downloading it from an asset bundle when the SceneManager audio
 * source has no clip. It then either shows the post-live result windows or slides to the home
 * menu. Update counts down the stamina refill and writes the recovered cp back into
 * DataManager.myUser. The result screen lowers the user's coin and resets ex and lv to their
 * pre-battle values, then replays the gain in coroutines. Navigation handlers lock the menu
 * buttons, set sceneChange and ask SceneManager for a new menu scene, and SwitchMenuButton gates
 * the buttons by the tutorial progress stored in PlayerPrefs.
 */
using System;
using System.Collections;
using UnityEngine;
using idol.entity;


/// <summary>
/// Shared state lives in the static DataManager and SceneManager. This component reads and writes
/// DataManager.myUser directly, so the header labels are only current when one of the update
/// methods has run after a change.
/// </summary>
public class MenuManager : MonoBehaviour {
	/// <summary>
	/// Set by every push* handler and consumed by onCompleteTweenOut, so a finished slide-out tells
	/// SceneManager to switch scenes only when a button started it.
	/// </summary>
	public bool sceneChange;
	/// <summary>
	/// Horizontal slide distance used by the menu tweens. Start sets it to 1000; until Start runs
	/// it is 0.
	/// </summary>
	private float moveValue;
	/// <summary>
	/// Seconds left until the next stamina refill. updateAp loads it from nextCpSec and Update
	/// lowers it by one each second.
	/// </summary>
	public int currentAp;
	private Transform header;
	/// <summary>
	/// Accumulates Time.deltaTime between one-second countdown ticks.
	/// </summary>
	private float timer;
	public GameObject idolItem;
	public GameObject rewardItem;
	public AudioClip getSE;
	public AudioClip rankUpSE;

	// Use this for initialization
	void Start () {
		// A master version of 0 is never written, so any value already saved in PlayerPrefs is
		// kept.
		if(DataManager.getMasterVersion != 0){
			PlayerPrefs.SetInt(PlayerPrefsManager.MASTER_VERSION ,DataManager.getMasterVersion);
		}
		GameObject.Find("CommonCamera").GetComponent<UICamera>().allowMultiTouch = false;
		header = GameObject.Find("Header").transform;
		header.FindChild("Label_name").GetComponent<UILabel>().text = DataManager.myUser.name;
		header.FindChild("Label_coin").GetComponent<UILabel>().text = DataManager.myUser.coin.ToString();
		header.FindChild("Label_gold").GetComponent<UILabel>().text = DataManager.myUser.gold.ToString();
		header.FindChild("Label_ticket").GetComponent<UILabel>().text = DataManager.myUser.ticket.ToString();
		header.FindChild("Label_lv").GetComponent<UILabel>().text = DataManager.myUser.lv.ToString();
		header.FindChild("Label_ap_value").GetComponent<UILabel>().text = DataManager.myUser.cp + "/" + DataManager.myUser.maxCp;
		// updateAp must run after header is assigned, because it looks up labels through that
		// field.
		updateAp();

		updateExp();
		moveValue = 1000;
		Debug.Log("INI");
		sceneChange = false;
		SceneManager.nowMenuSceneName = null;
		// Both branches end in onCompleteLoadBgm. A clip that is already loaded skips the download
		// and keeps playing.
		if(GameObject.Find("SceneManager").GetComponent<AudioSource>().clip == null){
			StartCoroutine( DownloadBgm(AssetBundleResourceManager.getPath(80002),AssetBundleResourceManager.getVersion(80002)) );
		}else{
			onCompleteLoadBgm();
		}
	}

	/// <summary>
	/// Gacha badge count is friendPoint/100 with integer division. For example 250 points shows 2,
	/// and 99 points gives 0, which hides the label and sprite.
	/// </summary>
	private void updateMenuGachaCount(){
		int count = DataManager.myUser.friendPoint / 100;
		if(count > 0){
			GameObject.Find("Label_gachaCount").GetComponent<UILabel>().enabled = true;
			GameObject.Find("Label_gachaCount").GetComponent<UILabel>().text = count.ToString();
			GameObject.Find("sprite_gachaCount").GetComponent<UISprite>().enabled = true;
		}else{
			GameObject.Find("Label_gachaCount").GetComponent<UILabel>().enabled = false;
			GameObject.Find("sprite_gachaCount").GetComponent<UISprite>().enabled = false;
		}
	}
	/// <summary>
	/// Positive counts show the badge and 0 hides it. A negative count matches neither branch and
	/// leaves the badge as it was.
	/// </summary>
	private void updateMenuFriendCount(int count){
		if(count > 0){
			GameObject.Find("Label_friendCount").GetComponent<UILabel>().enabled = true;
			GameObject.Find("Label_friendCount").GetComponent<UILabel>().text = count.ToString();
			GameObject.Find("sprite_friendCount").GetComponent<UISprite>().enabled = true;
		}else if(count == 0){
			GameObject.Find("Label_friendCount").GetComponent<UILabel>().enabled = false;
			GameObject.Find("sprite_friendCount").GetComponent<UISprite>().enabled = false;
		}
	}

	/// <summary>
	/// Waits for the download to finish before asking for the bundle. If no bundle is returned, no
	/// music plays, but onCompleteLoadBgm still runs so the menu carries on.
	/// </summary>
	private IEnumerator DownloadBgm(string url,int version){
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url,version));
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url,version);
		if(bundle){
			// The bundle's mainAsset is cast to AudioClip. The clip is looped on the SceneManager
			// audio source, which is the same source Start checks.
			AudioClip bgmClip = (AudioClip)bundle.mainAsset;
			Debug.Log("bgm:"+bgmClip.name);
			AudioSource audio = GameObject.Find("SceneManager").GetComponent<AudioSource>();
			audio.clip = bgmClip;
			audio.loop = true;
			audio.Play();
			AssetBundleManager.Unload(url,version,false);
		}
		onCompleteLoadBgm();
	}
	private void onCompleteLoadBgm() {
		// isResult is cleared before resultStage runs, so returning to this scene later goes to
		// the home menu instead of replaying the result.
		if(DataManager.isResult){
			DataManager.isResult = false;
			resultStage();
		}else{
			Debug.Log("HOME");
			moveTop();
		}
		// Runs on both paths. It hides the loading window and brings the header back to x 0.
		connected();
	}

	private void Update(){
		// The refill countdown runs only while cp is below maxCp. One second of real time
		// takes one off currentAp.
		if( DataManager.myUser.cp < DataManager.myUser.maxCp ){
			timer += Time.deltaTime;
			if(timer>1){
				timer = 0;
				currentAp -= 1;
				
				TimeSpan ts=new TimeSpan(0,0,currentAp);	// こちらでも引数を秒に直して行っている。
				// Only minutes and zero-padded seconds are shown. For example 125 seconds reads
				// "2:05".
				string time = ts.Minutes.ToString()+":" + ts.Seconds.ToString().PadLeft(2,'0');
				header.FindChild("Label_ap").GetComponent<UILabel>().text = "あと " + time;
				// When the countdown reaches zero, nextCpValue is added to cp, up to maxCp, and the
				// count restarts from nextMaxCpSec, which updateAp reads as nextCpSec.
				if(currentAp < 1){//回復
					DataManager.myUser.cp = Math.Min(DataManager.myUser.cp + DataManager.myUser.nextCpValue, DataManager.myUser.maxCp);
					DataManager.myUser.nextCpSec = DataManager.myUser.nextMaxCpSec;
					updateAp();
				}
			}
		}
	}

	/// <summary>
	/// Redraws the stamina label and slider and resets the countdown. Example: cp 30, maxCp 60
	/// gives a slider of 0.5. The countdown text is cleared when cp is at or above max.
	/// </summary>
	private void updateAp(){
		header.FindChild("Label_ap_value").GetComponent<UILabel>().text = DataManager.myUser.cp + "/" + DataManager.myUser.maxCp;
		header.FindChild("ApSlider").GetComponent<UISlider>().sliderValue = (float)DataManager.myUser.cp/(float)DataManager.myUser.maxCp;
		currentAp = DataManager.myUser.nextCpSec;
		
		if(DataManager.myUser.cp < DataManager.myUser.maxCp){
			TimeSpan ts=new TimeSpan(0,0,currentAp);	// こちらでも引数を秒に直して行っている。
			string time = ts.Minutes.ToString()+":" + ts.Seconds.ToString().PadLeft(2,'0');
			header.FindChild("Label_ap").GetComponent<UILabel>().text = "あと "+time;
		}else{
			header.FindChild("Label_ap").GetComponent<UILabel>().text = string.Empty;
		}
	}

	/// <summary>
	/// Finds Header again into a local variable instead of using the field. Levels at or above the
	/// length of playerLvList count as maxed and show a full bar with "MAX".
	/// </summary>
	private void updateExp(){
		Transform header = GameObject.Find("Header").transform;
		if(DataManager.myUser.lv >= DataManager.playerLvList.Count){
			header.FindChild("ExpSlider").GetComponent<UISlider>().sliderValue = 1;
			header.FindChild("Label_exp").GetComponent<UILabel>().text = "MAX";
		}else{
			header.FindChild("ExpSlider").GetComponent<UISlider>().sliderValue = (float)DataManager.myUser.ex/(float)DataManager.getPlayerLvData(DataManager.myUser.lv).nextEx;
			// The percentage is truncated by the int cast. For example ex 1 of nextEx 3 gives
			// 33.3, which shows "33%".
			header.FindChild("Label_exp").GetComponent<UILabel>().text = (int)(100*((float)DataManager.myUser.ex/(float)DataManager.getPlayerLvData(DataManager.myUser.lv).nextEx))+"%";
		}
	}
	private void updateGold(){
		header.FindChild("Label_gold").GetComponent<UILabel>().text = DataManager.myUser.gold.ToString();
	}
	private void updateCoin(){
		header.FindChild("Label_coin").GetComponent<UILabel>().text = DataManager.myUser.coin.ToString();
	}

	private void connected() {
		// Deactivates the first child of LoadingWindow. The header is moved to local x 0 only if a
		// Header object exists, and its y and z are kept.
		GameObject.Find("LoadingWindow").transform.GetChild(0).gameObject.SetActive(false);
		if(GameObject.Find("Header")){
			Transform header = GameObject.Find("Header").transform;
			header.localPosition = new Vector3(0,header.localPosition.y,header.localPosition.z);
		}
	}

	/// <summary>
	/// Each push handler locks the menu buttons before requesting a scene, so no other menu button
	/// can start a second scene change while this one runs. sceneChange lets onCompleteTweenOut
	/// notify SceneManager afterwards.
	/// </summary>
	private void pushStage(){
		SwitchMenuButton(false);
		sceneChange = true;
		SceneManager.addMenuScene(SceneManager.MENU_STAGE);
	}
	private void pushOffice(){
		SwitchMenuButton(false);
		sceneChange = true;
		SceneManager.addMenuScene(SceneManager.MENU_OFFICE);
	}
	private void pushShop(){
		SwitchMenuButton(false);
		sceneChange = true;
		SceneManager.addMenuScene(SceneManager.MENU_SHOP);
	}
	private void pushGacha(){
		SwitchMenuButton(false);
		sceneChange = true;
		SceneManager.addMenuScene(SceneManager.MENU_GACHA);
	}
	private void pushFriend(){
		SwitchMenuButton(false);
		sceneChange = true;
		SceneManager.addMenuScene(SceneManager.MENU_FRIEND);
	}

	private void pushEtc(){
		SwitchMenuButton(false);
		sceneChange = true;
		SceneManager.addMenuScene(SceneManager.MENU_ETC);
	}
	private void pushHome(){
		SwitchMenuButton(false);
		sceneChange = true;
		SceneManager.addMenuScene(SceneManager.MENU_HOME);
	}

	private void pushResultWindow(){
		// Slides the first result window out and the second one in.
		SceneManager.slideWindow(GameObject.Find("ResultWindow"),GameObject.Find("ResultWindow2"));
	}

	private void pushResultOK(){
		//TUTORIAL-----
		if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2600){
			GameObject.Find("SceneManager").SendMessage("startTutorial");
		}

		SceneManager.slideWindow(GameObject.Find("ResultWindow2"),null);

		// Buttons are switched back on before moveTop changes nowMenuSceneName. The home-only
		// tutorial gating in SwitchMenuButton therefore uses whatever scene name was current
		// before this call.
		SwitchMenuButton(true);
		moveTop();
	}
	/// <summary>
	/// Sets both the new and the current menu scene name to home before sending menuTween, so
	/// SceneManager sees home as the target.
	/// </summary>
	private void moveTop(){
		SceneManager.newSceneName = SceneManager.MENU_HOME;
		SceneManager.nowMenuSceneName = SceneManager.newSceneName;
		GameObject.Find("SceneManager").SendMessage("menuTween");
	}

	/// <summary>
	/// Builds both result windows: the partner's card on ResultWindow2 and the reward list on
	/// ResultWindow, then slides ResultWindow in. Accumulated coin, ex and tickets are shown by
	/// counting animations, not written directly.
	/// </summary>
	private void resultStage(){
		SwitchMenuButton(false);
		GameObject resultWindow = GameObject.Find("ResultWindow").gameObject;

		AtlasManager atlasManager = GameObject.Find("AtlasManager").GetComponent<AtlasManager>();

		GameObject guestIdol = GameObject.Find("ResultWindow2").transform.FindChild("guestItem").gameObject;
		Transform guestButton = guestIdol.transform.FindChild("Button");

		// The status button is retargeted again further down, to MenuStageManager.pushIdolMenu.
		// Only the accept and cancel targets set here stay in effect, and those buttons are then
		// hidden.
		guestButton.FindChild("Button_accept").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
		guestButton.FindChild("Button_cancel").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
		guestButton.FindChild("Button_status").gameObject.GetComponent<UIButtonMessage>().target = gameObject;

		idol.entity.UserIdol userIdol = DataManager.selectPartnerData.userMeta.selectLeaderUserIdol;
		idol.entity.Idol idolData = DataManager.getIdolData(userIdol.idolId);
		guestIdol.GetComponent<IdolStatus>().userIdol = userIdol;

		// A friend partner gets the friend sprites and the team skill name, and the friend-request
		// button is disabled. A guest gets the green sprites with that button enabled.
		if(DataManager.selectPartnerData.friend){
			guestButton.FindChild("Label_lastPlay").GetComponent<UILabel>().text = "フレンド";
			guestButton.FindChild("Label_centerSkill").GetComponent<UILabel>().text = idolData.teamSkillName;
			guestIdol.transform.parent.FindChild("Button_friend").gameObject.GetComponent<UIButton>().isEnabled = false;
			guestIdol.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "guestPass"; 
			guestIdol.transform.FindChild("Sprite_lv").GetComponent<UISprite>().spriteName = "icon_friend_lv"; 
			guestIdol.transform.FindChild("Sprite_rank").GetComponent<UISprite>().spriteName = "icon_friend_rank";
			// int.Parse throws if the config value is not an integer, and the dictionary lookup
			// throws if the key is missing.
			GameObject.Find("ResultWindow2").transform.FindChild("Label").FindChild("Label_fp").GetComponent<UILabel>().text = "獲得　" + int.Parse(DataManager.configDataMap["LIVE_CLEAR_FP_FRIEND"]);
		}else{
			guestButton.FindChild("Label_lastPlay").GetComponent<UILabel>().text = "一般";
			guestIdol.transform.parent.FindChild("Button_friend").gameObject.GetComponent<UIButton>().isEnabled = true;
			guestIdol.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "guestPass_green"; 
			guestIdol.transform.FindChild("Sprite_lv").GetComponent<UISprite>().spriteName = "icon_guest_lv"; 
			guestIdol.transform.FindChild("Sprite_rank").GetComponent<UISprite>().spriteName = "icon_guest_rank";
			GameObject.Find("ResultWindow2").transform.FindChild("Label").FindChild("Label_fp").GetComponent<UILabel>().text = "獲得　" + int.Parse(DataManager.configDataMap["LIVE_CLEAR_FP_GUEST"]);
		}

		guestButton.FindChild("Label_name").GetComponent<UILabel>().text = DataManager.selectPartnerData.userMeta.name;
		guestButton.FindChild("Label_rank").GetComponent<UILabel>().text = DataManager.selectPartnerData.userMeta.lv.ToString();
		// Shows the partner idol's level against the length of its level table, for example
		// "12/40".
		guestButton.FindChild("Label_lv").GetComponent<UILabel>().text = userIdol.lv + "/" + idolData.idolLvList.Count;

		guestButton.FindChild("Sprite_chara").GetComponent<UISprite>().atlas = atlasManager.setAtlas(idolData.atlasNo);
		// Sprite names pad the idol id to eight digits. For example id 1234 becomes
		// "icon_00001234".
		guestButton.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName= "icon_"+idolData.id.ToString().PadLeft(8,'0');
		guestButton.FindChild("Sprite_frame").gameObject.GetComponent<UISprite>().spriteName = atlasManager.serElementFrameName(idolData.getElementLabel());
		guestButton.FindChild("Sprite_frame_back").gameObject.GetComponent<UISprite>().spriteName = atlasManager.serElementFrameName(idolData.getElementLabel()) + "_back";
	
		guestButton.FindChild("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star"+idolData.rare.ToString();
		// The star strip is 20 units wide per rarity step, so rarity 3 gives a width of 60.
		guestButton.FindChild("Sprite_rare").transform.localScale = new Vector3(idolData.rare*20,20,1);

		guestButton.FindChild("Button_accept").gameObject.SetActive(false);
		guestButton.FindChild("Button_cancel").gameObject.SetActive(false);
		guestButton.FindChild("Button_status").GetComponent<BoxCollider>().enabled = true;
		guestButton.FindChild("Button_status").GetComponent<UIButtonMessage>().target = GameObject.Find("MenuStageManager");
		guestButton.FindChild("Button_status").GetComponent<UIButtonMessage>().functionName = "pushIdolMenu";

		//get idol
		int getCoin = 0;
		int getGold = 0;
		int getEx = 0;
		int getTicket = 0;
		GameObject rewardGrid = resultWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
		resultWindow.transform.FindChild("Label").FindChild("Label_idol").GetComponent<UILabel>().enabled = false;

		Debug.Log("set tuto;"+PlayerPrefs.GetInt(PlayerPrefsManager.STORY));
		// Any story step below 2300 is raised to 2300, and the next check then starts the
		// tutorial. Steps already past 2300 skip it.
		if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) < 2300){
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY,2300);
		}

		if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2300){
			GameObject.Find("SceneManager").SendMessage("startTutorial");
		}

		rewardGrid.GetComponent<UIGrid>().repositionNow = true;
		// Null entries are skipped. Coin, ex and ticket totals include every non-null reward,
		// whatever icon branch the reward takes.
		foreach(idol.entity.Reward reward in DataManager.rewardList){
			if(reward != null){
			getCoin+= reward.coin;
			getGold+= reward.gold;
			getEx+= reward.ex;
			getTicket+= reward.ticket;
			Debug.Log("reward:"+reward.id);
				if(reward.idolId > 0){
					resultWindow.transform.FindChild("Label").FindChild("Label_idol").GetComponent<UILabel>().enabled = true;
					GameObject item = Instantiate(idolItem) as GameObject;
					item.transform.parent = rewardGrid.transform;
					item.transform.localPosition = new Vector3(0, 0, 0);
					item.transform.localScale = new Vector3(1, 1, 1);
					// idolData and userIdol are reused here for each reward idol. The guest card
					// above is already filled, so this does not change it.
					idolData = DataManager.getIdolData(reward.idolId);
					item.transform.GetChild(0).FindChild("Sprite_chara").gameObject.GetComponentInChildren<UISprite>().atlas = atlasManager.setAtlas(idolData.atlasNo);
					item.transform.GetChild(0).FindChild("Sprite_chara").gameObject.GetComponent<UISprite>().spriteName = "icon_"+reward.idolId.ToString().PadLeft(8,'0');
					item.transform.GetChild(0).FindChild("Sprite_frame").gameObject.GetComponent<UISprite>().spriteName = atlasManager.serElementFrameName(idolData.getElementLabel());
					item.transform.GetChild(0).FindChild("Sprite_frame_back").gameObject.GetComponent<UISprite>().spriteName = atlasManager.serElementFrameName(idolData.getElementLabel()) + "_back";
					item.transform.GetChild(0).FindChild("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star"+idolData.rare.ToString();
					item.transform.GetChild(0).FindChild("Sprite_rare").transform.localScale = new Vector3(idolData.rare*20,20,1);
					item.transform.GetChild(0).FindChild("Label_lv").GetComponent<UILabel>().text = "LV "+reward.lv.ToString();
					
					userIdol = new UserIdol();
					userIdol.idol = idolData;
					userIdol.idolId = idolData.id;
					userIdol.lv = reward.lv;
					item.GetComponent<IdolStatus>().userIdol = userIdol;
					item.GetComponent<UIButtonMessage>().target = gameObject;
				}else if(reward.itemId > 0){
					GameObject item = Instantiate(rewardItem) as GameObject;
					item.transform.parent = rewardGrid.transform;
					item.transform.localPosition = new Vector3(0, 0, 0);
					item.transform.localScale = new Vector3(1, 1, 1);
					item.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().atlas = atlasManager.setItemAtlas(reward.itemId);
					// Item sprite names pad the id to five digits. For example 42 becomes
					// "item_00042".
					item.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().spriteName = "item_" + reward.itemId.ToString().PadLeft(5,'0');
					item.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().MakePixelPerfect();
					item.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "x " + reward.itemQuantity;
				}else{
					GameObject item = Instantiate(rewardItem) as GameObject;
					item.transform.parent = rewardGrid.transform;
					item.transform.localPosition = new Vector3(0, 0, 0);
					item.transform.localScale = new Vector3(1, 1, 1);
					item.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().spriteName = "loginRewardIcon_" + DataManager.getRewardIconType(reward);
					item.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().MakePixelPerfect();
					// When several amounts are non-zero, the last non-zero field in this order
					// wins: coin, friendPoint, gold, ticket, ex. For example coin 100 with ex 50
					// shows "x 50".
					int num = 0;
					if(reward.coin != 0){
						num = reward.coin;
					}
					if(reward.friendPoint != 0){
						num = reward.friendPoint;
					}
					if(reward.gold != 0){
						num = reward.gold;
					}
					if(reward.ticket != 0){
						num = reward.ticket;
					}
					if(reward.ex != 0){
					
						num = reward.ex;
					}
					item.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "x " + num;
				}
			}
		}

		// Started by name. rePositonList waits one frame, so the grid is laid out again after the
		// new children are parented.
		StartCoroutine("rePositonList", rewardGrid);

		resultWindow.transform.FindChild("Label").FindChild("Label_getcoin").GetComponent<UILabel>().text =  "0";
		resultWindow.transform.FindChild("Label").FindChild("Label_exp").GetComponent<UILabel>().text =  "0";
		resultWindow.transform.FindChild("Label").FindChild("Label_vote").GetComponent<UILabel>().text =  getTicket.ToString();

		Debug.Log("coin:"+getCoin);
		
		// myUser.coin is lowered by the reward total here, and getCoinAnimation adds the same
		// total back. For example 1000 with a reward of 123 drops to 877, then counts back to
		// 1000.
		DataManager.myUser.coin -= getCoin;
		StartCoroutine("getCoinAnimation", getCoin);
		
		// Rewinds ex and lv to their pre-battle values so getExpAnimation can replay the gain,
		// including any level-ups.
		DataManager.myUser.ex = DataManager.beforeBattleEx;
		DataManager.myUser.lv = DataManager.beforeBattleLv;
		header.FindChild("Label_lv").GetComponent<UILabel>().text = DataManager.myUser.lv.ToString();
		updateExp();
		
		Debug.Log("exp:"+getEx);
		StartCoroutine("getExpAnimation", getEx);
		
		resultWindow.transform.FindChild("Label").FindChild("Label_vote").GetComponent<UILabel>().text = getTicket.ToString();
		
		GameObject.Find("ResultWindow2").transform.FindChild("Label").FindChild("Label_myfp").GetComponent<UILabel>().text = "所持  " + DataManager.myUser.friendPoint;

		SceneManager.slideWindow(null,resultWindow);
		NGUITools.PlaySound(getSE, DataManager.SE_VOLUME);
	}


	/// <summary>
	/// Adds coin/50 fifty times, then the remainder. Example: coin 123 gives 2 per step (100 in
	/// total), then 23, so the header ends 123 higher. For coin under 50 the label stays at 0 and
	/// the whole amount arrives at the end; the label ends on the whole amount.
	/// </summary>
	private IEnumerator getCoinAnimation(int coin){
		int amari = coin % 50;
		UILabel gotLabel = GameObject.Find("Label_getcoin").GetComponent<UILabel>();
		for(int i = 1; i < 51; i++){
			DataManager.myUser.coin += coin / 50;
			// This label shows i*(coin/50) while it counts; the remainder joins it at the end.
			gotLabel.text = (i * (coin / 50)).ToString();
			header.FindChild("Label_coin").GetComponent<UILabel>().text = DataManager.myUser.coin.ToString();
			yield return new WaitForSeconds(0.01f);
		}
		DataManager.myUser.coin += amari;
		gotLabel.text = coin.ToString();
		header.FindChild("Label_coin").GetComponent<UILabel>().text = DataManager.myUser.coin.ToString();
	}

	/// <summary>
	/// Works like getCoinAnimation but without a gained-coin label. A negative amount also adds up
	/// exactly: -123 gives -2 fifty times and then the remainder -23, because C# division and
	/// remainder both round toward zero.
	/// </summary>
	private IEnumerator sellCoinAnimation(int coin){
		int amari = coin % 50;
		for(int i = 0; i < 50; i++){
			DataManager.myUser.coin += coin / 50;
			header.FindChild("Label_coin").GetComponent<UILabel>().text = DataManager.myUser.coin.ToString();
			yield return new WaitForSeconds(0.01f);
		}
		DataManager.myUser.coin += amari;
		header.FindChild("Label_coin").GetComponent<UILabel>().text = DataManager.myUser.coin.ToString();
	}

	/// <summary>
	/// Replays the experience gain one point per frame step, so ex grows by exp in all. On level-up
	/// ex resets to 0 and lv goes up by one, below the top level.
	/// </summary>
	private IEnumerator getExpAnimation(int exp){
		UILabel gotLabel = GameObject.Find("Label_exp").GetComponent<UILabel>();
		// One step per point with a 0.01 s wait each, so an exp of 300 takes at least 300 frames.
		for(int i = 1; i <= exp; i++){
			gotLabel.text = i.ToString();
			DataManager.myUser.ex++;
			// A level-up triggers only once ex is strictly greater than nextEx, so a bar exactly
			// equal to nextEx shows 100% and stays on the current level. The top level, as updateExp
			// counts it, never levels up.
			if(DataManager.myUser.lv < DataManager.playerLvList.Count && DataManager.myUser.ex > DataManager.getPlayerLvData(DataManager.myUser.lv).nextEx){
				Debug.Log("**** lv up!!!!");

				GameObject.Find("LevelUpEffect").GetComponent<EffectManager>().PlayAnimation(0);
				DataManager.myUser.ex = 0;
				DataManager.myUser.lv ++;
				header.FindChild("Label_lv").GetComponent<UILabel>().text = DataManager.myUser.lv.ToString();

				GameObject lvUpWindow = GameObject.Find("LvUpWindow");

				NGUITools.PlaySound(rankUpSE, DataManager.SE_VOLUME);
			}
			updateExp();
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// yield return 0 skips a single frame before the reposition is requested. sorted is turned off
	/// so the grid keeps child order.
	/// </summary>
	private IEnumerator rePositonList(GameObject uigrid){
		yield return 0;
		uigrid.GetComponent<UIGrid>().sorted = false;
		uigrid.GetComponent<UIGrid>().repositionNow = true;
	}

	private void pushFriendButton(){
		GameObject offerWindow = GameObject.Find("FriendOfferWindow");
		// Copies the partner's user id into the offer window. The yes/no dialog receives the
		// SceneManager object and the method name setFriendOffer.
		offerWindow.transform.FindChild("friendItem").FindChild("Button").FindChild("Label_userId").GetComponent<UILabel>().text = DataManager.selectPartnerData.userMeta.id.ToString();
		GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("フレンド申請して\nよろしいでしょうか？",GameObject.Find("SceneManager"),"setFriendOffer",string.Empty);
	}

	#region Animation

	/// <summary>
	/// Three cases. UserBox slides right as a whole, a window with a Title child slides only the
	/// title left, and any other window slides right. Each main tween names onComplete as its
	/// completion callback.
	/// </summary>
	public void tweenMenuOut(GameObject nowMenuWindow,bool isMenuList){
		Debug.Log("isMenuList"+isMenuList);
		Debug.Log("nowMenuWindow:"+nowMenuWindow.name);
			if(nowMenuWindow.name == "UserBox"){
				iTween.MoveTo(nowMenuWindow, iTween.Hash("x", moveValue, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "onComplete"));

			}else if(nowMenuWindow.transform.FindChild("Title") != null){
				iTween.MoveTo(nowMenuWindow.transform.FindChild("Title").gameObject, iTween.Hash("x", -moveValue, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "onComplete"));
			}else{
				iTween.MoveTo(nowMenuWindow, iTween.Hash("x", moveValue, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "onComplete"));
			}
			if(isMenuList){
				// The scrollbar moves right by moveValue from where it currently is. tweenMenuIn
				// moves it back by the same amount.
				iTween.MoveTo(nowMenuWindow.transform.FindChild("ScrollBar").gameObject, iTween.Hash("x", nowMenuWindow.transform.FindChild("ScrollBar").gameObject.transform.localPosition.x + moveValue, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
				tweenMenuItemOut(nowMenuWindow);
			}

		}
		/// <summary>
		/// Sends Etc and every child of Menu/UIGrid to x moveValue. Windows that lack either child
		/// simply skip that part.
		/// </summary>
		private void tweenMenuItemOut(GameObject nowMenuWindow){
		if(nowMenuWindow.transform.FindChild("Etc") != null){
			iTween.MoveTo(nowMenuWindow.transform.FindChild("Etc").gameObject, iTween.Hash("x", moveValue, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		}
		if(nowMenuWindow.transform.FindChild("Menu") != null){
			Transform menu = nowMenuWindow.transform.FindChild("Menu").FindChild("UIGrid");
			foreach(Transform child in menu){
				iTween.MoveTo(child.gameObject, iTween.Hash("x", moveValue, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
			}
		}
	}
	/// <summary>
	/// Needs Title and ScrollBar children, since both are dereferenced without a null check. The
	/// scrollbar uses 0.4 s here and 0.2 s on the way out.
	/// </summary>
	public void tweenMenuIn(GameObject nowMenuWindow){
		iTween.MoveTo(nowMenuWindow.transform.FindChild("Title").gameObject, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		iTween.MoveTo(nowMenuWindow.transform.FindChild("ScrollBar").gameObject, iTween.Hash("x", nowMenuWindow.transform.FindChild("ScrollBar").gameObject.transform.localPosition.x - moveValue, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		
		StartCoroutine("tweenMenuItemIn",nowMenuWindow);
	}
	/// <summary>
	/// Reverse of tweenMenuItemOut. The buttons are re-enabled only after the last grid child has
	/// started its tween, or straight away when the window has no Menu child.
	/// </summary>
	private IEnumerator tweenMenuItemIn(GameObject nowMenuWindow){
		if(nowMenuWindow.transform.FindChild("Etc") != null){
			iTween.MoveTo(nowMenuWindow.transform.FindChild("Etc").gameObject, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		}
		if(nowMenuWindow.transform.FindChild("Menu") != null){
			Transform menu = nowMenuWindow.transform.FindChild("Menu").FindChild("UIGrid");
			foreach(Transform child in menu){
				// Grid children are first placed at moveValue so each one slides in from the
				// right, whatever position it had before.
				child.localPosition = new Vector3(moveValue, child.localPosition.y, child.localPosition.z);
			}
			if(nowMenuWindow.transform.FindChild("Etc") != null){
				// Etc is put at moveValue after its slide-in tween has started. iTween then moves
				// it towards local x 0 from there.
				Transform etc = nowMenuWindow.transform.FindChild("Etc");
				etc.localPosition = new Vector3(moveValue, etc.localPosition.y, etc.localPosition.z);
			}
			
			// Menu itself is reset to x 0 and z 0. Its children, not the container, carry the
			// slide.
			nowMenuWindow.transform.FindChild("Menu").localPosition = new Vector3(0f, nowMenuWindow.transform.FindChild("Menu").localPosition.y, 0);
			
			foreach(Transform child in menu){
				iTween.MoveTo(child.gameObject, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
				// Each item starts 0.05 s after the previous one. With five items, the last starts
				// 0.2 s after the first.
				yield return new WaitForSeconds(0.05f);
			}
		}
		SwitchMenuButton(true);
	}
	/// <summary>
	/// Clears the flag before notifying SceneManager, so each button press forwards onCompleteTween
	/// at most once.
	/// </summary>
	public void onCompleteTweenOut(){
		if(sceneChange){
			sceneChange = false;
			GameObject.Find("SceneManager").SendMessage("onCompleteTween");
		}
	}
	#endregion

	/// <summary>
	/// Every MainMenu child except Footer must carry a UIButton, because each one is set to check.
	/// </summary>
	public void SwitchMenuButton(bool check){
		Debug.Log("Switch Menu:" + check);
		GameObject menu = GameObject.Find("MainMenu");
		

		foreach (Transform child in menu.transform) {
			if(child.name != "Footer"){
				child.GetComponent<UIButton>().isEnabled = check;
			}
			// Before story step 3300, the seven navigation buttons are disabled whatever check
			// says. On the home scene, Button_stage is disabled as well.
			if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) < 3300){
				if(child.name == "Button1_Stage" || child.name == "Button2_office" || child.name == "Button3_shop" || child.name == "Button4_gacha" || child.name == "Button5_friend" || child.name == "Button6_etc" || child.name == "Button7_home"){
					child.GetComponent<UIButton>().isEnabled = false;
					if(GameObject.Find("Button_stage") && SceneManager.nowMenuSceneName == SceneManager.MENU_HOME ){
						GameObject.Find("Button_stage").GetComponent<UIButton>().isEnabled = false;
					}
				}
			}
			if(SceneManager.nowMenuSceneName == SceneManager.MENU_HOME ){
				if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 100){
					GameObject.Find("SceneManager").SendMessage("startTutorial");
				}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 3000){
					GameObject.Find("SceneManager").SendMessage("startTutorial");
				}

				// On the home scene, one button is then re-enabled by story step. Below 2200 it is
				// Stage, below 2900 gacha, below 3400 office. For example step 2500 leaves only
				// gacha usable among the seven.
				if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) < 2200){
					GameObject.Find("Button1_Stage").GetComponent<UIButton>().isEnabled = true;
				}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) < 2900){
					GameObject.Find("Button4_gacha").GetComponent<UIButton>().isEnabled = true;
				}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) < 3400){
					GameObject.Find("Button2_office").GetComponent<UIButton>().isEnabled = true;
				}
			}
		}
	}

	/// <summary>
	/// true moves ModalWindow to the origin and disables the UICamera, which stops NGUI input.
	/// false parks the window at x -1000 and restores input.
	/// </summary>
	public void setModalWindow(bool val){
		if(val){
			GameObject.Find("ModalWindow").transform.localPosition = new Vector3(0,0,0);
			GameObject.Find("CommonCamera").GetComponent<UICamera>().enabled = false;
		}else{
			GameObject.Find("ModalWindow").transform.localPosition = new Vector3(-1000, 0,0);
			GameObject.Find("CommonCamera").GetComponent<UICamera>().enabled = true;
		}
	}

	private void setScrollNews(string value){
		GameObject.Find("Label_news").GetComponent<UILabel>().text = value;
	}

	/// <summary>
	/// Slides the given window out and brings ResultWindow2 back in.
	/// </summary>
	private void closeWindow(GameObject obj){
		SceneManager.slideWindow(obj,GameObject.Find("ResultWindow2"));
	}
}
