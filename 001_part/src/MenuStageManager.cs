/*
 * Drives the stage-selection menus: stage lists by type, then lives, then a guest partner, then
 * team confirmation, and finally the start request and scene change. Server data arrives through
 * setStageList, which fills the top, special and episode grids and then the partner grid. Clicks
 * on those items come back as messages that slide windows in and out. nowMenuWindow records which
 * window is showing, so pushBack can pick the window to return to. Three block flags stop repeated
 * clicks until pushBack clears them. Starting is split in two: onCompleteStageStart stores the
 * reply and sets isStart, and Update then calls startGame on a later frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Scene component whose handlers are reached by name through UIButtonMessage targets and
/// SendMessage, so renaming a handler breaks the binding that points to it. Shared play state lives
/// in the static DataManager, which other scenes read.
/// </summary>
public class MenuStageManager : MonoBehaviour {

	/// <summary>
	/// Window roots that the navigation handlers slide between; nowMenuWindow always holds one of
	/// them, or the debug window's predecessor.
	/// </summary>
	public GameObject stageWindow;
	public GameObject topWindow;
	public GameObject liveWindow;
	public GameObject liveStatusWindow;
	public GameObject specialWindow;
	public GameObject episodeWindow;
	public GameObject selectUnitWindow;
	public GameObject guestWindow;
	public GameObject debugWindow;

	/// <summary>
	/// Prefabs instantiated into the UIGrid tables; each is expected to contain the named children
	/// the fill code looks up with FindChild.
	/// </summary>
	public GameObject stageItem;
	public GameObject liveItem;
	public GameObject battleItem;
	public GameObject idolItem;
	public GameObject itemItem;
	public GameObject rewardItem;


	/// <summary>
	/// Window currently on screen. Every slide call updates it, and pushBack reads it to choose the
	/// way back.
	/// </summary>
	private GameObject nowMenuWindow;
	private AtlasManager atlasmanager;
	/// <summary>
	/// Passed to MenuManager.tweenMenuOut. It is true while a list window (top, special, episode)
	/// is showing and false once a live or guest step is entered.
	/// </summary>
	private bool isMenuList;
	private MenuManager menuManager;

	public GameObject friendItem;

	/// <summary>
	/// Stage whose lives fill the live window. pushBack reads its stageType to return to the
	/// matching list window.
	/// </summary>
	private idol.entity.Stage selectStage;

	/// <summary>
	/// Offsets added to fixed master resource ids by the debug pickers. They are public, so the
	/// inspector sets their starting values.
	/// </summary>
	public int countMotion = 0;
	public int countMusic = 0;
	public int countStage = 0;
	public int countModel = 0;

	/// <summary>
	/// Clip picked by loadVoice from the first team leader's voices. SelectGuest plays it when no
	/// VoiceManager is left on the loading window.
	/// </summary>
	private AudioClip voiceClip;
	/// <summary>
	/// Update starts the game only when this and isStart are both true. loadVoice sets it true as
	/// soon as it runs.
	/// </summary>
	private bool isLoading;

	/// <summary>
	/// Latest server reply. The stage list uses it for stage and partner data, PushLive uses its
	/// userLiveList, and after a start request it holds the start result.
	/// </summary>
	private idol.response.stage.StageResponse stageResponse;
	private bool isStart;

	/// <summary>
	/// Click guards for setLiveList, PushLiveStatus and SelectGuest. Each handler runs once until
	/// pushBack resets all three.
	/// </summary>
	private bool isBlockStage;
	private bool isBlockLive;
	private bool isBlockGuest;

	// Use this for initialization
	void Start () {
		// Clears global play flags and caches the scene managers before validating the player's
		// limits.
		SceneManager.isPlaying = false;
		this.nowMenuWindow = this.topWindow;
		this.isMenuList = true;
		this.menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
		this.isLoading = false;
		this.isStart = false;
		this.isBlockStage = false;
		this.isBlockLive = false;
		this.isBlockGuest = false;
		atlasmanager = GameObject.Find("AtlasManager").GetComponent<AtlasManager>();

		// A jump into an episode keeps the selectedLive set by another scene, because
		// setPartnerList later replays it. Otherwise a fresh empty live with an empty battle list
		// is installed.
		if ( !DataManager.isJumpEpisode ) {
			DataManager.selectedLive = new idol.entity.Live();
			DataManager.selectedLive.battleList = new List<idol.entity.Battle>();
		}
		DataManager.isAutoPlay = false;
		DataManager.isDebug = false;
		// Debug and edit buttons stay active only for role 1. GameObject.Find cannot see inactive
		// objects, so these must still be active when Start runs.
		if ( DataManager.myUser.role != 1 ) {
			GameObject.Find("Button_debug").SetActive(false);
			GameObject.Find("Button_edit").SetActive(false);
		}

		Debug.Log("DataManager.myUser.userIdolList.Count:" + DataManager.userIdolMap.Count);
		// Owning more idols than maxIdolSize shows a warning and disables the start button on the
		// check window.
		if ( DataManager.myUser.maxIdolSize < DataManager.userIdolMap.Count ) {
			GameObject.Find("Label_stageWarning").GetComponent<UILabel>().enabled = true;
			GameObject.Find("Label_stageWarning").GetComponent<UILabel>().text = "アイドル所持枠がオーバーしています";
			GameObject.Find("Checkwindow").transform.FindChild("Button_start").GetComponent<UIButton>().isEnabled = false;

		}

		// Team cost check. For each team, the cost of member 1 is always added, and members 2 to 4
		// are added only when their id is non-zero. number is the team's 1-based position.
		// Example: maxTeamCost 50 and members costing 20, 20 and 15 sum to 55, so that team's
		// number goes into errorList.
		List<int> errorList = new List<int>();
		int sum = 0;
		idol.entity.UserIdol userIdol;
		idol.entity.Idol idol;
		int number = 0;
		foreach (idol.entity.UserTeam userTeam in DataManager.userTeamList ) {
			sum = 0;
			userIdol = DataManager.getUseridolData(userTeam.userIdolId1);
			idol = DataManager.getIdolData(userIdol.idolId);
			sum += idol.teamCost;
			if (userTeam.userIdolId2 != 0) {
				userIdol = DataManager.getUseridolData(userTeam.userIdolId2);
				idol = DataManager.getIdolData(userIdol.idolId);
				sum += idol.teamCost;
			}
			if (userTeam.userIdolId3 != 0) {
				userIdol = DataManager.getUseridolData(userTeam.userIdolId3);
				idol = DataManager.getIdolData(userIdol.idolId);
				sum += idol.teamCost;
			}
			if (userTeam.userIdolId4 != 0) {
				userIdol = DataManager.getUseridolData(userTeam.userIdolId4);
				idol = DataManager.getIdolData(userIdol.idolId);
				sum += idol.teamCost;
			}
			number++;
			if ( DataManager.myUser.maxTeamCost < sum ) {
				errorList.Add(number);
				Debug.Log("*** add");
			}
		}

		// Joins the failing team numbers with trailing spaces, so teams 1 and 3 give "1 3 ". The
		// label then reads that group list followed by the over-cost message, and the start button
		// is disabled.
		if ( errorList.Count > 0 ) {
			string errorGroup = string.Empty;
			foreach(int g in errorList) {
				errorGroup += g.ToString() + " ";
			}
			GameObject.Find("Label_stageWarning").GetComponent<UILabel>().enabled = true;
			GameObject.Find("Label_stageWarning").GetComponent<UILabel>().text = "グループ " + errorGroup + "のコストがオーバーしています";
			GameObject.Find("Checkwindow").transform.FindChild("Button_start").GetComponent<UIButton>().isEnabled = false;
		}


		// selectTeamNo is 1-based, so subtracting 1 gives the list index. The first member of the
		// selected team supplies the voice list for loadVoice.
		idol.entity.UserIdol userIdol1 = DataManager.getUseridolData(DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1].userIdolId1);
		idol.entity.Idol idol1 = DataManager.getIdolData(userIdol1.idolId);
		this.loadVoice(idol1.idolVoiceList);

		// While the stored story value is below 700, the back buttons on the live, guest and stage
		// windows are disabled.
		if ( PlayerPrefs.GetInt(PlayerPrefsManager.STORY) < 700 ) {
			GameObject.Find("Live").transform.FindChild("Title").transform.FindChild("Button_back").GetComponent<UIButton>().isEnabled = false;
			GameObject.Find("Guest").transform.FindChild("Title").transform.FindChild("Button_back").GetComponent<UIButton>().isEnabled = false;
			GameObject.Find("Stage").transform.FindChild("Title").transform.FindChild("Button_back").GetComponent<UIButton>().isEnabled = false;
		}

	}
	
	// Update is called once per frame
	void Update () {
		// isStart is cleared before startGame, so one server reply starts the game at most once.
		if ( this.isLoading && this.isStart ) {
			this.isStart = false;
			startGame();
		}
	}

	/// <summary>
	/// Rebuilds the three stage grids from the reply: stageType 1 goes to the top window, 2 to the
	/// special window, and 3 to the episode window. Each grid is emptied first. Each item is given
	/// its Stage and routes its button message to this object.
	/// </summary>
	private void setStageList(idol.response.stage.StageResponse res) {
		this.stageResponse = res as idol.response.stage.StageResponse;

		// A fresh stage list resets the battle counter held in DataManager.
		DataManager.playingBattleCount = 0;
		GameObject stageTable = (GameObject)topWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;

		// Destory
		foreach (Transform n in stageTable.transform) {
			Destroy(n.gameObject);
		}
		// Destroy takes effect only at the end of the frame, so the rePositonList coroutine
		// repositions again a frame later, once the old children are gone.
		stageTable.GetComponent<UIGrid>().repositionNow = true;
		foreach ( idol.entity.Stage s in this.stageResponse.stageList ) {
			if ( s.stageType == 1 ) {
				GameObject obj = Instantiate(stageItem) as GameObject;
				obj.transform.parent = stageTable.transform;
				obj.transform.localPosition = new Vector3(0,0,0);
				obj.transform.localScale = new Vector3(1,1,1);
				Transform buttonObj = obj.transform.FindChild("Button");
				buttonObj.GetComponentInChildren<StageItem>().stage = s;

				if ( s.name != null ) {
					obj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = s.name;
				}
				if ( s.newly ) {
					obj.transform.FindChild("sprite_label").GetComponent<UISprite>().enabled = true;
				}
				Debug.Log("date:" + s.endDate);
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP");
				// An end date before 2001 is treated as no end date and leaves the label blank.
				// Otherwise the ja-JP short date pattern is used.
				if ( s.endDate.Year < 2001 ) {
					obj.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = string.Empty;
				}
				else {
					obj.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = s.endDate.ToString("d", ci); 
				}
				
				buttonObj.GetComponentInChildren<UIButtonMessage>().target = gameObject;
			}
		}
		StartCoroutine("rePositonList", stageTable);

		// Same build for special stages (stageType 2), reusing the top-grid item layout.
		stageTable = specialWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
		// Destory
		foreach (Transform n in stageTable.transform) {
			Destroy(n.gameObject);
		}
		stageTable.GetComponent<UIGrid>().repositionNow = true;
		foreach ( idol.entity.Stage s in this.stageResponse.stageList ) {
			if ( s.stageType == 2 ) {
				GameObject obj = Instantiate(stageItem) as GameObject;
				obj.transform.parent = stageTable.transform;
				obj.transform.localPosition = new Vector3(0,0,0);
				obj.transform.localScale = new Vector3(1,1,1);
				Transform buttonObj = obj.transform.FindChild("Button");
				buttonObj.GetComponentInChildren<StageItem>().stage = s;

				if ( s.name != null ) {
					obj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = s.name;
				}
				if ( s.newly ) {
					obj.transform.FindChild("sprite_label").gameObject.GetComponent<UISprite>().enabled = true;
				}
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP");
				if ( s.endDate.Year < 2001 ) {
					obj.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = string.Empty;
				}
				else {
					obj.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = s.endDate.ToString("d", ci); 
				}
				
				buttonObj.GetComponentInChildren<UIButtonMessage>().target = gameObject;
			}
		}
		StartCoroutine("rePositonList", stageTable);

		// Slides the bottom menu in for the current window, then fills the guest grid from the
		// reply's partner list.
		tweenMenuIn();

		this.setPartnerList(this.stageResponse.partnerList);

		// Destory
		stageTable = episodeWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
		foreach (Transform n in stageTable.transform) {
			Destroy(n.gameObject);
		}
		stageTable.GetComponent<UIGrid>().repositionNow = true;
		foreach ( idol.entity.Stage s in this.stageResponse.stageList ) {
			if ( s.stageType == 3 ) {
				GameObject obj = Instantiate(stageItem) as GameObject;
				obj.transform.parent = stageTable.transform;
				obj.transform.localPosition = new Vector3(0,0,0);
				obj.transform.localScale = new Vector3(1,1,1);
				Transform buttonObj = obj.transform.FindChild("Button");
				buttonObj.GetComponentInChildren<StageItem>().stage = s;

				if ( s.name != null ) {
					obj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = s.name;
				}
				if ( s.newly ) {
					obj.transform.FindChild("sprite_label").gameObject.GetComponent<UISprite>().enabled = true;
				}
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP");
				if ( s.endDate.Year < 2001 ) {
					obj.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = string.Empty;
				}
				else {
					obj.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = s.endDate.ToString("d", ci); 
				}
				
				buttonObj.GetComponentInChildren<UIButtonMessage>().target = gameObject;
			}
		}

		StartCoroutine("rePositonList", stageTable);

		tweenMenuIn();

		this.setPartnerList(this.stageResponse.partnerList);
	}

	/// <summary>
	/// Rebuilds the guest grid with one friendItem per partner. A click on the item sends
	/// SelectGuest, and its status button sends pushIdolMenu to the MenuStageManager object.
	/// Friends and general guests differ in label text and sprite names, and only friends show the
	/// leader's team skill name. After building, it handles the story-300 tutorial and a pending
	/// episode jump.
	/// </summary>
	private void setPartnerList(List<idol.entity.PartnerData> partnerList) {

		GameObject guestTable = null;
		guestTable = guestWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;

		// Destory
		foreach (Transform n in guestTable.transform) {
			Destroy(n.gameObject);
		}
		guestTable.GetComponent<UIGrid>().repositionNow = true;

		foreach ( idol.entity.PartnerData g in partnerList ) {
			GameObject obj = Instantiate(this.friendItem) as GameObject;
			obj.transform.parent = guestTable.transform;
			obj.transform.localPosition = new Vector3(0,0,0);
			obj.transform.localScale = new Vector3(1,1,1);
			Transform buttonObj = obj.transform.FindChild("Button");
			obj.GetComponent<UIButtonMessage>().target = gameObject;
			obj.GetComponent<UIButtonMessage>().functionName = "SelectGuest";
			obj.GetComponent<PartnerStatus>().partnerData = g;
			buttonObj.FindChild("Button_accept").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
			buttonObj.FindChild("Button_cancel").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
			buttonObj.FindChild("Button_status").gameObject.GetComponent<UIButtonMessage>().target = gameObject;

			// Each card shows the partner's chosen leader idol. Its master Idol record supplies
			// the name, skill, atlas and rarity.
			idol.entity.UserIdol userIdol = g.userMeta.selectLeaderUserIdol;
			idol.entity.Idol idol = DataManager.getIdolData(userIdol.idolId);
			obj.GetComponent<IdolStatus>().userIdol = userIdol;
			if ( g.friend ) {
				buttonObj.FindChild("Label_lastPlay").GetComponent<UILabel>().text = "フレンド"; 
				buttonObj.FindChild("Label_centerSkill").GetComponent<UILabel>().text = idol.teamSkillName; 
				obj.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "guestPass";
				obj.transform.FindChild("Sprite_lv").GetComponent<UISprite>().spriteName = "icon_friend_lv";
				obj.transform.FindChild("Sprite_rank").GetComponent<UISprite>().spriteName = "icon_friend_rank";
			}
			else {
				buttonObj.FindChild("Label_lastPlay").GetComponent<UILabel>().text = "一般"; 
				obj.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "guestPass_green";
				obj.transform.FindChild("Sprite_lv").GetComponent<UISprite>().spriteName = "icon_guest_lv";
				obj.transform.FindChild("Sprite_rank").GetComponent<UISprite>().spriteName = "icon_guest_rank";
			}
			buttonObj.FindChild("Label_name").GetComponent<UILabel>().text = g.userMeta.name; 
			buttonObj.FindChild("Label_rank").GetComponent<UILabel>().text = g.userMeta.lv.ToString(); 
			// Shows the idol's level over the length of its level list. Level 12 with 50 entries
			// reads "12/50".
			buttonObj.FindChild("Label_lv").GetComponent<UILabel>().text = userIdol.lv.ToString() + "/" + idol.idolLvList.Count; 
			buttonObj.FindChild("Sprite_chara").GetComponent<UISprite>().atlas = this.atlasmanager.setAtlas(idol.atlasNo);
			// Icon sprite names zero-pad the idol id to eight digits, so id 1234 becomes
			// "icon_00001234".
			buttonObj.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName = "icon_" + idol.id.ToString().PadLeft(8, '0');
			buttonObj.FindChild("Sprite_frame").gameObject.GetComponent<UISprite>().spriteName = this.atlasmanager.serElementFrameName(idol.getElementLabel());
			buttonObj.FindChild("Sprite_frame_back").gameObject.GetComponent<UISprite>().spriteName = this.atlasmanager.serElementFrameName(idol.getElementLabel()) + "_back";
			buttonObj.FindChild("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star" + idol.rare.ToString();
			// The star strip is 20 units wide per rarity point, so rare 3 gives a width of 60.
			buttonObj.FindChild("Sprite_rare").transform.localScale = new Vector3(idol.rare * 20, 20, 1);
			// Accept and cancel are hidden on guest cards. Only the status button stays clickable.
			buttonObj.FindChild("Button_accept").gameObject.SetActive(false);
			buttonObj.FindChild("Button_cancel").gameObject.SetActive(false);
			buttonObj.FindChild("Button_status").GetComponent<BoxCollider>().enabled = true;
			buttonObj.FindChild("Button_status").GetComponent<UIButtonMessage>().target = GameObject.Find("MenuStageManager");
			buttonObj.FindChild("Button_status").GetComponent<UIButtonMessage>().functionName = "pushIdolMenu";
		}



		StartCoroutine("rePositonList", guestTable);

		// At story value 300 the tutorial is started and the special-stage button is disabled.
		if ( PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 300 ) {
			GameObject.Find("SceneManager").SendMessage("startTutorial");
			GameObject.Find("Button_special").GetComponent<UIButton>().isEnabled = false;
		}

		// Episode jump: the flag is cleared first so this runs once. A throwaway StageItem
		// wrapping only DataManager.selectedLive is built, and setLiveList is called with it. A
		// bare object named "Button_start" is then passed to PushLiveStatus, which makes it keep
		// selectedLive instead of reading a LiveItem parent. The menu lands directly on guest
		// selection.
		if ( DataManager.isJumpEpisode ) {
			DataManager.isJumpEpisode = false;
			GameObject obj = new GameObject();
			obj.AddComponent<StageItem>();
			obj.GetComponent<StageItem>().stage = new idol.entity.Stage();
			obj.GetComponent<StageItem>().stage.liveList = new List<idol.entity.Live>();
			obj.GetComponent<StageItem>().stage.liveList.Add(DataManager.selectedLive);
			this.setLiveList(obj);

			GameObject obj2 = new GameObject();
			obj2.name = "Button_start";
			this.PushLiveStatus(obj2);

		}
	}

	/// <summary>
	/// Fills the live window from the stage carried by obj's StageItem and slides to it.
	/// isBlockStage makes repeat clicks do nothing until pushBack. The draggable panel is reset so
	/// the new list starts at the top.
	/// </summary>
	private void setLiveList(GameObject obj) {
		if ( !this.isBlockStage ) {
			this.isBlockStage = true;
			StageItem stageItem = obj.GetComponent<StageItem>();
			this.selectStage = stageItem.stage;
			GameObject liveTable = GameObject.Find("Live").transform.FindChild("Menu").FindChild("UIGrid").gameObject;
			((UIDraggablePanel)liveTable.transform.parent.GetComponent<UIDraggablePanel>()).ResetPosition();
			// The live window's title block collider is turned off here. PushLive turns it on
			// while the live status overlay is open.
			this.liveWindow.transform.FindChild("Title").FindChild("block").GetComponent<BoxCollider>().enabled = false;

			// Destory
			foreach (Transform n in liveTable.transform) {
				Destroy(n.gameObject);
			}
			liveTable.GetComponent<UIGrid>().repositionNow = true;
			foreach ( idol.entity.Live l in obj.GetComponent<StageItem>().stage.liveList ) {
				GameObject item = Instantiate(this.liveItem) as GameObject;
				item.transform.parent = liveTable.transform;
				item.transform.localPosition = new Vector3(0,0,0);
				item.transform.localScale = new Vector3(1,1,1);
				item.GetComponent<LiveItem>().live = l;
				Transform buttonObj = item.transform.FindChild("Button");
				if ( l.name != null ) {
					item.GetComponentInChildren<UILabel>().text = l.name;
				}
				if ( l.newly ) {
					item.transform.FindChild("sprite_label").gameObject.GetComponent<UISprite>().enabled = true;
				}
				item.GetComponent<UIButtonMessage>().target = gameObject;
				item.transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
				item.transform.FindChild("Button_select").GetComponent<UIButtonMessage>().target = gameObject;
				// Boost title is shown only when the live has a boost. The cost label always shows
				// the live's cpCost.
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP");
				if ( l.liveBoost != null ) {
					item.transform.FindChild("Label_boost").gameObject.GetComponent<UILabel>().text = l.liveBoost.title;
				}
				item.transform.FindChild("Label_cp").gameObject.GetComponent<UILabel>().text = "消費AP " + l.cpCost.ToString(); 
			}
			StartCoroutine("rePositonList", liveTable);

			// The live window replaces the current window. At story value 400 the tutorial is
			// advanced.
			SceneManager.slideWindow(this.nowMenuWindow, this.liveWindow);
			this.nowMenuWindow = this.liveWindow;

			if ( PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 400 ) {
				GameObject.Find("SceneManager").SendMessage("startTutorial");
			}
		}
	}

	/// <summary>
	/// Waits one frame so children passed to Destroy have left the grid, then turns sorting off and
	/// requests a reposition. Started by name, so the method name must stay as spelled.
	/// </summary>
	private IEnumerator rePositonList(GameObject uigrid) {
		yield return 0;
		uigrid.GetComponent<UIGrid>().sorted = false;
		uigrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Slides the guest window in from x = -800 while the current window moves to x = 800, both
	/// over 0.2 s with cubic ease-out.
	/// </summary>
	private void PushStage(GameObject obj) {
		this.isMenuList = false;
		guestWindow.transform.localPosition = new Vector3 (-800, 0, 0);
		iTween.MoveTo(this.nowMenuWindow, iTween.Hash("x", 800, "time", 0.2f , "islocal", true,  "easetype", iTween.EaseType.easeOutCubic, "oncomplete","onComplete"));
		iTween.MoveTo(this.guestWindow, iTween.Hash("x", 0, "time", 0.2f , "islocal", true,  "easetype", iTween.EaseType.easeOutCubic, "oncomplete","onComplete"));
		this.nowMenuWindow = this.guestWindow;
	}

	/// <summary>
	/// Opens the live status overlay for the clicked live, whose LiveItem is on the button's
	/// parent. It lists the battles with the last one shown as the boss, and the rewards. The main
	/// menu buttons are switched off until pushBack turns them back on.
	/// </summary>
	private void PushLive(GameObject selectObj) {
		this.isMenuList = false;
		this.menuManager.SwitchMenuButton(false);
		DataManager.selectedLive = selectObj.transform.parent.GetComponent<LiveItem>().live;

		// Boss arrows 2 to 4 are hidden first. The battle loop re-enables only the ones this live
		// needs.
		GameObject.Find("BossItem").transform.FindChild("Sprite_arrow_2").GetComponent<UISprite>().enabled = false;
		GameObject.Find("BossItem").transform.FindChild("Sprite_arrow_3").GetComponent<UISprite>().enabled = false;
		GameObject.Find("BossItem").transform.FindChild("Sprite_arrow_4").GetComponent<UISprite>().enabled = false;

		this.liveStatusWindow.transform.FindChild("Title").FindChild("Label_liveTitle").GetComponent<UILabel>().text = DataManager.selectedLive.name;
		this.liveWindow.transform.FindChild("Title").FindChild("block").GetComponent<BoxCollider>().enabled = true;
		GameObject battleTable = liveStatusWindow.transform.FindChild("Menu_battle").FindChild("UIGrid").gameObject;

		// Destory
		foreach (Transform n in battleTable.transform) {
			Destroy(n.gameObject);
		}
		StartCoroutine("rePositonList", battleTable);

		// Resets the battle panel's clip area and position so a previous scroll does not carry
		// over.
		liveStatusWindow.transform.FindChild("Menu_battle").GetComponent<UIPanel>().clipRange = new Vector4(0, 60, 600, 400);
		liveStatusWindow.transform.FindChild("Menu_battle").localPosition = new Vector3(0, 0, 0);
		int count = 0;
		foreach ( idol.entity.Battle b in DataManager.selectedLive.battleList ) {
			count ++;
			GameObject obj;
			idol.entity.Idol idol = DataManager.getIdolData(b.iconIdolId);
			// Every battle except the last gets a new battleItem, and the last fills the fixed
			// BossItem. With 4 battles, battles 1 to 3 become items and arrows 2 and 3 are
			// enabled. Battle 4 sets the boss idol name and song.
			if ( count != DataManager.selectedLive.battleList.Count ) {
				obj = Instantiate(battleItem) as GameObject;
				obj.transform.parent = battleTable.transform;
				obj.transform.localPosition = new Vector3(0,0,0);
				obj.transform.localScale = new Vector3(1,1,1);

				if ( count > 1 && count < 5 ) {
					Debug.Log("count:" + count);
					GameObject.Find("BossItem").transform.FindChild("Sprite_arrow_" + count.ToString()).GetComponent<UISprite>().enabled = true;
				}

			}
			else {

				GameObject boss = GameObject.Find("BossItem");
				obj = boss.transform.FindChild("BattleItem").gameObject;
				boss.transform.FindChild("Label_idolname").GetComponent<UILabel>().text = idol.name;
				boss.transform.FindChild("Label_song").GetComponent<UILabel>().text = b.name;
			}
			// Difficulty 0 to 3 selects easy, normal, hard or very hard. Any other value leaves
			// the sprite name as it was.
			if ( b.defficulty == 0 ) {
				obj.transform.FindChild("Sprite_level").GetComponentInChildren<UISprite>().spriteName = "stage_easy";
			}
			else if ( b.defficulty == 1 ) {
				obj.transform.FindChild("Sprite_level").GetComponentInChildren<UISprite>().spriteName = "stage_normal";
			}
			else if ( b.defficulty == 2 ) {
				obj.transform.FindChild("Sprite_level").GetComponentInChildren<UISprite>().spriteName = "stage_hard";
			}
			else if ( b.defficulty == 3 ) {
				obj.transform.FindChild("Sprite_level").GetComponentInChildren<UISprite>().spriteName = "stage_veryhard";
			}
			// The level sprite is hidden for live id 90101 and shown for all others.
			if ( DataManager.selectedLive.id == 90101 ) {
				obj.transform.FindChild("Sprite_level").GetComponentInChildren<UISprite>().enabled = false;
			}
			else {
				obj.transform.FindChild("Sprite_level").GetComponentInChildren<UISprite>().enabled = true;
			}
			obj.transform.FindChild("Sprite_chara").gameObject.GetComponentInChildren<UISprite>().atlas = this.atlasmanager.setAtlas(idol.atlasNo);
			obj.transform.FindChild("Sprite_chara").gameObject.GetComponent<UISprite>().spriteName = "icon_" + idol.id.ToString().PadLeft(8, '0');
			obj.transform.FindChild("Sprite_frame").gameObject.GetComponent<UISprite>().spriteName = this.atlasmanager.serElementFrameName(idol.getElementLabel());
			obj.transform.FindChild("Sprite_frame_back").gameObject.GetComponent<UISprite>().spriteName = this.atlasmanager.serElementFrameName(idol.getElementLabel()) + "_back";
			obj.transform.FindChild("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star" + idol.rare.ToString();
			obj.transform.FindChild("Sprite_rare").transform.localScale = new Vector3(idol.rare * 20, 20, 1);
		}
		StartCoroutine("rePositonList", battleTable);

		count = 0;
		GameObject table = liveStatusWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
		idol.entity.UserLive myUserLive = null;
		Debug.Log("stageResponse.userLiveList:" + stageResponse.userLiveList.Count);
		// Finds the player's progress record for this live. If several match, the last one wins,
		// and if none match, myUserLive stays null.
		foreach (idol.entity.UserLive b in stageResponse.userLiveList) {
			Debug.Log("userLive.liveid" + b.liveId + " DataManager.selectedLive.id" + DataManager.selectedLive.id);
			if ( b.liveId == DataManager.selectedLive.id ) {
				myUserLive = b;
			}
		}
		// Destory
		foreach (Transform n in table.transform) {
			Destroy(n.gameObject);
		}
		table.GetComponent<UIGrid>().repositionNow = true;
		// Null rewards are skipped and do not advance count, so count is the position among
		// non-null rewards. Positions 1 to 10 read reward1Count to reward10Count. Beyond 10, or
		// without myUserLive, check stays 0.
		foreach ( idol.entity.Reward r in DataManager.selectedLive.rewardList ) {

			if ( r != null ) {
				Debug.Log("reward:" + r.id);
				count ++;
				int check = 0;
				if ( myUserLive != null ) {
					Debug.Log("myuserLive");
					if ( count == 1) {
						check = myUserLive.reward1Count;
					}
					else if ( count == 2) {
						check = myUserLive.reward2Count;
					}
					else if ( count == 3) {
						check = myUserLive.reward3Count;
					}
					else if ( count == 4) {
						check = myUserLive.reward4Count;
					}
					else if ( count == 5) {
						check = myUserLive.reward5Count;
					}
					else if ( count == 6) {
						check = myUserLive.reward6Count;
					}
					else if ( count == 7) {
						check = myUserLive.reward7Count;
					}
					else if ( count == 8) {
						check = myUserLive.reward8Count;
					}
					else if ( count == 9) {
						check = myUserLive.reward9Count;
					}
					else if ( count == 10) {
						check = myUserLive.reward10Count;
					}
				}
				Debug.Log("count:" + count + " check:" + check);
				// A reward whose count is 0 shows the generic icon loginRewardIcon_0 with no
				// label. Otherwise the card is built as an idol, an item, or a currency, in that
				// order of precedence.
				if ( check == 0 ) {
					GameObject obj = Instantiate(this.rewardItem) as GameObject;
					obj.transform.parent = table.transform;
					obj.transform.localPosition = new Vector3(0,0,0);
					obj.transform.localScale = new Vector3(1,1,1);

					obj.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().spriteName = "loginRewardIcon_0";
					obj.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().MakePixelPerfect();
				}
				else if ( r.idolId > 0 ) {
					idol.entity.Idol idol = DataManager.getIdolData(r.idolId);

					GameObject obj = Instantiate(this.idolItem) as GameObject;
					obj.transform.parent = table.transform;
					obj.transform.localPosition = new Vector3(0,0,0);
					obj.transform.localScale = new Vector3(1,1,1);
					obj.transform.GetChild(0).FindChild("Sprite_chara").gameObject.GetComponentInChildren<UISprite>().atlas = this.atlasmanager.setAtlas(idol.atlasNo);
					obj.transform.GetChild(0).FindChild("Sprite_chara").gameObject.GetComponent<UISprite>().spriteName = "icon_" + r.idolId.ToString().PadLeft(8, '0');
					obj.transform.GetChild(0).FindChild("Sprite_frame").gameObject.GetComponent<UISprite>().spriteName = this.atlasmanager.serElementFrameName(idol.getElementLabel());
					obj.transform.GetChild(0).FindChild("Sprite_frame_back").gameObject.GetComponent<UISprite>().spriteName = this.atlasmanager.serElementFrameName(idol.getElementLabel()) + "_back";
					obj.transform.GetChild(0).FindChild("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star" + idol.rare.ToString();
					obj.transform.GetChild(0).FindChild("Sprite_rare").transform.localScale = new Vector3(idol.rare * 20, 20, 1);
					obj.transform.GetChild(0).FindChild("Label_lv").GetComponent<UILabel>().text = string.Empty;

					// Builds a display-only UserIdol at the reward's level and skill level 1, so
					// the card's status view can open it.
					idol.entity.UserIdol userIdol = new idol.entity.UserIdol();
					userIdol.idol = idol;
					userIdol.idolId = idol.id;
					userIdol.lv = (int)r.lv;
					userIdol.skillLv = 1;
					obj.GetComponent<IdolStatus>().userIdol = userIdol;
					obj.GetComponent<UIButtonMessage>().target = gameObject;
				}
				else if ( r.itemId > 0 ) {
					GameObject obj = Instantiate(this.rewardItem) as GameObject;
					obj.transform.parent = table.transform;
					obj.transform.localPosition = new Vector3(0,0,0);
					obj.transform.localScale = new Vector3(1,1,1);
					obj.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().atlas = this.atlasmanager.setItemAtlas(r.itemId);
					// Item sprites pad the item id to five digits, so id 12 becomes "item_00012".
					obj.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().spriteName = "item_" + r.itemId.ToString().PadLeft(5, '0');
					obj.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().MakePixelPerfect();
					obj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "x " + r.itemQuantity.ToString(); 
				}
				else {
					GameObject obj = Instantiate(this.rewardItem) as GameObject;
					obj.transform.parent = table.transform;
					obj.transform.localPosition = new Vector3(0,0,0);
					obj.transform.localScale = new Vector3(1,1,1);
					obj.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().spriteName = "loginRewardIcon_" + DataManager.getRewardIconType(r);
					obj.transform.FindChild("sprite_item").gameObject.GetComponent<UISprite>().MakePixelPerfect();
					// Later non-zero fields override earlier ones, in the order coin, friendPoint,
					// gold, ticket, ex. A reward with coin 100 and ticket 2 shows "x 2".
					int rewardValue = 0;
					if ( r.coin != 0 ) {
						rewardValue = (int)r.coin;
					}
					if ( r.friendPoint != 0 ) {
						rewardValue = (int)r.friendPoint;
					}
					if ( r.gold != 0 ) {
						rewardValue = (int)r.gold;
					}
					if ( r.ticket != 0 ) {
						rewardValue = (int)r.ticket;
					}
					if ( r.ex != 0 ) {
						rewardValue = (int)r.ex;
					}
					obj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "x " + rewardValue.ToString(); 
				}
			}
		}
		StartCoroutine("rePositonList", table);
		// The overlay slides in with no outgoing window, so the live window stays underneath.
		// pushBack therefore passes null when closing it.
		SceneManager.slideWindow(null, this.liveStatusWindow);
		this.nowMenuWindow = this.liveStatusWindow;

		// At story value 500 the tutorial arrow is hidden while the overlay is open. pushBack
		// shows it again.
		if ( PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 500 ) {
			GameObject.Find("TutorialArrow").GetComponent<UISprite>().enabled = false;
		}

	}

	/// <summary>
	/// Records the chosen live and slides to the guest window. isBlockLive makes repeat clicks do
	/// nothing until pushBack. An object named "Button_start" keeps the current selectedLive, while
	/// any other sender must sit under a LiveItem.
	/// </summary>
	private void PushLiveStatus(GameObject obj) {
		if ( !this.isBlockLive ) {
			this.isBlockLive = true;
			this.isMenuList = false;
			if ( obj.name != "Button_start" ) {
				DataManager.selectedLive = obj.transform.parent.GetComponent<LiveItem>().live;
			}
			if ( PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 500 ) {
				GameObject.Find("SceneManager").SendMessage("startTutorial");
			}

			// For role 1 the debug pickers are seeded with master resources 40010, 10011, 20010
			// and 30001, written to PlayerPrefs under Music, Model, Motion and Stage, with
			// difficulty 1. The auto and edit labels are synced to the current flags.
			if ( 1 == DataManager.myUser.role ) {
				Debug.Log("DataManager.selectedLive.name:" + DataManager.selectedLive.name);
				Debug.Log("DataManager.selectedLive.battleList:" + DataManager.selectedLive.battleList.Count);
				if ( DataManager.selectedLive.battleList.Count != 0 ) {
					idol.entity.Battle battle = DataManager.selectedLive.battleList[0];
				}
				string resourcePath = DataManager.masterResourceMap[40010].resourcePath;
				GameObject.Find("Label_music").GetComponentInChildren<UILabel>().text = DataManager.masterResourceMap[40010].name;
				PlayerPrefs.SetString("Music", resourcePath);
				resourcePath = DataManager.masterResourceMap[10011].resourcePath;
				GameObject.Find("Label_model").GetComponentInChildren<UILabel>().text = DataManager.masterResourceMap[10011].name;
				PlayerPrefs.SetString("Model", resourcePath);
				resourcePath = DataManager.masterResourceMap[20010].resourcePath;
				GameObject.Find("Label_motion").GetComponentInChildren<UILabel>().text = DataManager.masterResourceMap[20010].name;
				PlayerPrefs.SetString("Motion", resourcePath);
				resourcePath = DataManager.masterResourceMap[30001].resourcePath;
				GameObject.Find("Label_stageSelect").GetComponentInChildren<UILabel>().text = DataManager.masterResourceMap[30001].name;
				PlayerPrefs.SetString("Stage", resourcePath);
				GameObject.Find("Label_stageLevel").GetComponentInChildren<UILabel>().text = "nomal";
				PlayerPrefs.SetInt("Defficulty", 1);
				if ( DataManager.isAutoPlay ) {
					GameObject.Find("Button_auto").GetComponentInChildren<UILabel>().text = "Auto_on";
				}
				else {
					GameObject.Find("Button_auto").GetComponentInChildren<UILabel>().text = "Auto_off";
				}
				if ( DataManager.isEditScoreMode ) {
					GameObject.Find("Button_edit").GetComponentInChildren<UILabel>().text = "edit_on";
				}
				else {
					GameObject.Find("Button_edit").GetComponentInChildren<UILabel>().text = "edit_off";
				}
			}

			GameObject.Find("Label_stageTitle").GetComponent<UILabel>().text = DataManager.selectedLive.name;

			SceneManager.slideWindow(this.nowMenuWindow, this.guestWindow);
			this.nowMenuWindow = this.guestWindow;
			// The guest window's title block collider is turned off so its controls accept input.
			this.guestWindow.transform.FindChild("Title").FindChild("block").GetComponent<BoxCollider>().enabled = false;
		}
	}

	private void PushTop() {
		this.isMenuList = true;
		SceneManager.slideWindow(this.nowMenuWindow, this.topWindow);
		this.nowMenuWindow = this.topWindow;
	}

	private void PushSpecial() {
		this.isMenuList = true;
		SceneManager.slideWindow(this.nowMenuWindow, this.specialWindow);
		this.nowMenuWindow = this.specialWindow;
		if ( PlayerPrefs.GetInt(PlayerPrefsManager.STORY) > 3300 && PlayerPrefs.GetInt(PlayerPrefsManager.SPECIAL_STAGE_MESSAGE) == 0 ) {
			GameObject.Find("NaviManager").SendMessage("SetNaviWindow", TutorialMessageManager.tutorialMessageDic[3400]);
			PlayerPrefs.SetInt(PlayerPrefsManager.SPECIAL_STAGE_MESSAGE, 1);
		}
	}

	private void PushEpisode() {
		this.isMenuList = true;
		SceneManager.slideWindow(this.nowMenuWindow, this.episodeWindow);
		this.nowMenuWindow = this.episodeWindow;
		if ( PlayerPrefs.GetInt(PlayerPrefsManager.STORY) > 3300 && PlayerPrefs.GetInt(PlayerPrefsManager.SPECIAL_STAGE_MESSAGE) == 0 ) {
			GameObject.Find("NaviManager").SendMessage("SetNaviWindow", TutorialMessageManager.tutorialMessageDic[3400]);
			PlayerPrefs.SetInt(PlayerPrefsManager.SPECIAL_STAGE_MESSAGE, 1);
		}
	}

	/// <summary>
	/// The status button sits two levels below the card that holds IdolStatus, so parent.parent
	/// reaches that card.
	/// </summary>
	private void pushIdolMenu(GameObject selectObj) {
		this.isMenuList = false;
		GameObject selectIdolObj = selectObj.transform.parent.parent.gameObject;

		selectIdolItem(selectIdolObj);
	}


	/// <summary>
	/// Confirms the guest and shows the team screen. It plays the leader voice once, stores the
	/// partner, fills team slots 0 to 3 from the selected team, and fills slot 4 with the partner's
	/// leader. isBlockGuest ignores repeat clicks until pushBack.
	/// </summary>
	private void SelectGuest(GameObject obj) {
		if ( !this.isBlockGuest ) {
			this.isBlockGuest = true;
			// If a VoiceManager is already there, its clip plays only if it has not started. If
			// none is there but a clip was loaded, a VoiceManager is added and played.
			if ( GameObject.Find("LoadingWindow").GetComponent<VoiceManager>() != null ) {
				if ( !GameObject.Find("LoadingWindow").GetComponent<VoiceManager>().isStart ) {
					GameObject.Find("LoadingWindow").GetComponent<VoiceManager>().isStart = true;
					NGUITools.PlaySound(GameObject.Find("LoadingWindow").GetComponent<VoiceManager>().voiceClip);
				}
			}
			else if ( voiceClip ) {
				VoiceManager voice = (VoiceManager)GameObject.Find("LoadingWindow").AddComponent(typeof(VoiceManager));
				GameObject.Find("LoadingWindow").GetComponent<VoiceManager>().voiceClip = voiceClip;
				NGUITools.PlaySound(GameObject.Find("LoadingWindow").GetComponent<VoiceManager>().voiceClip);
			}
			// At story value 600 the tutorial arrow is moved to (100, -235, 0).
			if ( PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 600 ) {
				GameObject.Find("SceneManager").GetComponent<TutorialManager>().setArrow(100, -235, 0);
			}
			this.isMenuList = false;

			// Unity names instantiated copies with a "(Clone)" suffix, so only a real guest card
			// replaces selectPartnerData. Any other sender keeps the earlier partner.
			if ( obj.name == "guestItem(Clone)" ) {
				Debug.Log("*** set Meta");
				DataManager.selectPartnerData = obj.GetComponent<PartnerStatus>().partnerData;
			}
			
			idol.entity.UserIdol userIdol = DataManager.getUseridolData(DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1].userIdolId1);
			idol.entity.Idol idol = DataManager.getIdolData(userIdol.idolId);
			this.setIdolStatus(userIdol, idol, 0);
			Debug.Log("no2:" + DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1].userIdolId2);
			// Team members 2 to 4 are drawn only when their id is non-zero. Empty slots keep
			// whatever they showed before.
			if ( DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1].userIdolId2 != 0 ) {
				userIdol = DataManager.getUseridolData(DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1].userIdolId2);
				idol = DataManager.getIdolData(userIdol.idolId);
				this.setIdolStatus(userIdol, idol, 1);
			}
			if ( DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1].userIdolId3 != 0 ) {
				userIdol = DataManager.getUseridolData(DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1].userIdolId3);
				idol = DataManager.getIdolData(userIdol.idolId);
				this.setIdolStatus(userIdol, idol, 2);
			}
			if ( DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1].userIdolId4 != 0 ) {
				userIdol = DataManager.getUseridolData(DataManager.userTeamList[DataManager.myUser.selectTeamNo - 1].userIdolId4);
				idol = DataManager.getIdolData(userIdol.idolId);
				this.setIdolStatus(userIdol, idol, 3);
			}
			userIdol = DataManager.selectPartnerData.userMeta.selectLeaderUserIdol;
			idol = DataManager.getIdolData(userIdol.idolId);
			this.setIdolStatus(userIdol, idol, 4);
			SceneManager.slideWindow(this.nowMenuWindow, this.stageWindow);
			this.nowMenuWindow = this.stageWindow;
		}
	}

	/// <summary>
	/// Packs the start request as seven longs: live id, partner user id, partner leader user-idol
	/// id, idol id, level, skill level, and boost id. The boost id stays 0 when the live has none.
	/// The request is sent by SendMessage to a connectStageStart handler on this GameObject.
	/// </summary>
	private void PushStart() {
		GameObject.Find("TutorialArrow").GetComponent<UISprite>().enabled = false;
		long[] playRequest = new long[7];
		playRequest[0] = DataManager.selectedLive.id;
		playRequest[1] = DataManager.selectPartnerData.userMeta.id;
		playRequest[2] = DataManager.selectPartnerData.userMeta.selectLeaderUserIdolId;
		playRequest[3] = DataManager.selectPartnerData.userMeta.selectLeaderUserIdol.idolId;
		playRequest[4] = DataManager.selectPartnerData.userMeta.selectLeaderUserIdol.lv;
		playRequest[5] = DataManager.selectPartnerData.userMeta.selectLeaderUserIdol.skillLv;
		if ( DataManager.selectedLive.liveBoost != null ) {
			playRequest[6] = DataManager.selectedLive.liveBoost.id;
		}
		this.SendMessage("connectStageStart", playRequest);
		// Role 1 also reads the motion start time from the debug input.
		if ( DataManager.myUser.role == 1 ) {
			this.setMotionStartFrame();
		}
	}

	/// <summary>
	/// Stores the start reply and sets isStart. Update acts on it on a later frame.
	/// </summary>
	private void onCompleteStageStart(idol.response.stage.StageResponse res) {
		this.stageResponse = res;
		this.isStart = true;
	}

	/// <summary>
	/// On an OK result it copies play keys into DataManager and resets five skill values to 0. It
	/// keeps the non-null rewards and snapshots experience and level before the battle. It then
	/// goes to the story scene when the reply lists pre-battle story scenes, or straight to the
	/// game otherwise. No-AP, expired and other results each open a navigation message instead.
	/// </summary>
	private void startGame() {
		if (stageResponse .startResult == idol.response.stage.StageResponse.START_RESULT_OK) {
			DataManager.playKeyNo = stageResponse.playKeyNo;
			DataManager.userPlayId = stageResponse.userPlayId;
			List<float> sList = new List<float>();
			sList.Add(0);
			sList.Add(0);
			sList.Add(0);
			sList.Add(0);
			sList.Add(0);
			DataManager.skillValueList = sList;
			DataManager.rewardList = new List<idol.entity.Reward>();
			foreach(idol.entity.Reward r in this.stageResponse.rewardList ) {
				if ( r != null ) {
					DataManager.rewardList.Add(r);
				}
			}
			DataManager.playingBattleCount = 0;
			DataManager.isPlayGame = false;
			DataManager.beforeBattleEx = DataManager.myUser.ex;
			DataManager.beforeBattleLv = DataManager.myUser.lv;
			if ( this.stageResponse.beforeStorySceneList != null ) {
				DataManager.storySceneList = this.stageResponse.beforeStorySceneList;
				SceneManager.changeScene(SceneManager.STORY);
			}
			else {
				SceneManager.changeScene(SceneManager.GAME);
			}
		}
		else if (stageResponse .startResult == idol.response.stage.StageResponse.START_RESULT_NO_CP) {
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviAPWindow();
		} else if (stageResponse .startResult == idol.response.stage.StageResponse.START_RESULT_EXPIRE) {
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("ライブの期限切れです");
		} else {
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}
	}

	/// <summary>
	/// Advances to the next existing motion resource after 20010 + countMotion, wrapping the offset
	/// past 9000 back to 0. Example with only keys 20010 and 20013: from offset 0 it stops at 3.
	/// The next press scans 4 to 9000, wraps, and stops at 0.
	/// </summary>
	public void PushMotionSelect() {
		while ( true ) {
			countMotion ++;
			if ( countMotion > 9000 ) {
				countMotion = 0;
			}
			if ( DataManager.masterResourceMap.ContainsKey(20010 + countMotion) ) {
				break;
			}
		}
		string resourcePath = DataManager.masterResourceMap[20010 + countMotion].resourcePath;
		GameObject.Find("Label_motion").GetComponentInChildren<UILabel>().text = DataManager.masterResourceMap[20010 + countMotion].name;
		PlayerPrefs.SetString("Motion", resourcePath);
	}

	/// <summary>
	/// Same scan as the motion picker, over ids from 40010, for the music choice.
	/// </summary>
	public void PushMusicSelect() {
		while ( true ) {
			countMusic ++;
			if ( countMusic > 9000 ) {
				countMusic = 0;
			}
			if ( DataManager.masterResourceMap.ContainsKey(40010 + countMusic) ) {
				break;
			}
		}
		string resourcePath = DataManager.masterResourceMap[40010 + countMusic].resourcePath;
		GameObject.Find("Label_music").GetComponentInChildren<UILabel>().text = DataManager.masterResourceMap[40010 + countMusic].name;
		PlayerPrefs.SetString("Music", resourcePath);
	}

	/// <summary>
	/// Same scan as the motion picker, over ids from 10011, for the model choice.
	/// </summary>
	public void PushModelSelect() {
		while ( true ) {
			countModel ++;
			if ( countModel > 9000 ) {
				countModel = 0;
			}
			if ( DataManager.masterResourceMap.ContainsKey(10011 + countModel) ) {
				break;
			}
		}
		string resourcePath = DataManager.masterResourceMap[10011 + countModel].resourcePath;
		GameObject.Find("Label_model").GetComponentInChildren<UILabel>().text = DataManager.masterResourceMap[10011 + countModel].name;
		PlayerPrefs.SetString("Model", resourcePath);
	}

	/// <summary>
	/// Steps once: if 30001 + countStage does not exist, the offset returns to 0. That means id
	/// 30001 must exist.
	/// </summary>
	public void PushStageSelect() {
		GameObject.Find("TutorialArrow").GetComponent<UISprite>().enabled = false;
		countStage ++;
		if ( !DataManager.masterResourceMap.ContainsKey(30001 + countStage) ) {
			countStage = 0;
		}
		string resourcePath = DataManager.masterResourceMap[30001 + countStage].resourcePath;
		GameObject.Find("Label_stageSelect").GetComponentInChildren<UILabel>().text = DataManager.masterResourceMap[30001 + countStage].name;
		PlayerPrefs.SetString("Stage", resourcePath);
	}

	/// <summary>
	/// The input label must hold a number, otherwise float.Parse throws a FormatException.
	/// </summary>
	public void setMotionStartFrame() {
		string text = GameObject.Find("Button_motionNum").transform.FindChild("Input").Find("Label").GetComponent<UILabel>().text;
		DataManager.motionStartTime = float.Parse(text);
	}

	/// <summary>
	/// Cycles the stored difficulty 0 → 1 → 2 → 3 → 0 and updates the label. A stored value outside
	/// 0 to 3 leaves everything unchanged.
	/// </summary>
	public void PushStageLevelSelect() {
		if ( PlayerPrefs.GetInt("Defficulty") == 0 ) {
			PlayerPrefs.SetInt("Defficulty", 1);
			GameObject.Find("Label_stageLevel").GetComponentInChildren<UILabel>().text = "nomal";
		}
		else if ( PlayerPrefs.GetInt("Defficulty") == 1 ) {
			PlayerPrefs.SetInt("Defficulty", 2);
			GameObject.Find("Label_stageLevel").GetComponentInChildren<UILabel>().text = "hard";
		}
		else if ( PlayerPrefs.GetInt("Defficulty") == 2 ) {
			PlayerPrefs.SetInt("Defficulty", 3);
			GameObject.Find("Label_stageLevel").GetComponentInChildren<UILabel>().text = "very\nhard";
		}
		else if ( PlayerPrefs.GetInt("Defficulty") == 3 ) {
			PlayerPrefs.SetInt("Defficulty", 0);
			GameObject.Find("Label_stageLevel").GetComponentInChildren<UILabel>().text = "easy";
		}
	}

	public void PushAutoSelect(GameObject obj) {
		if ( DataManager.isAutoPlay ) {
			DataManager.isAutoPlay = false;
			obj.GetComponentInChildren<UILabel>().text = "Auto_off";
		}
		else {
			DataManager.isAutoPlay = true;
			obj.GetComponentInChildren<UILabel>().text = "Auto_On";
		}
	}

	/// <summary>
	/// Syncs both edit labels to the current edit flag, then toggles the debug window. Showing it
	/// slides it over nowMenuWindow, and hiding it slides it back, without changing nowMenuWindow.
	/// </summary>
	public void PushDebugSelect(GameObject obj) {
		if ( DataManager.isEditScoreMode ) {
			GameObject.Find("Button_edit").GetComponentInChildren<UILabel>().text = "edit_on";
			GameObject.Find("Button_edit2").GetComponentInChildren<UILabel>().text = "edit_on";
		}
		else {
			GameObject.Find("Button_edit").GetComponentInChildren<UILabel>().text = "edit_off";
			GameObject.Find("Button_edit2").GetComponentInChildren<UILabel>().text = "edit_off";
		}
		if ( DataManager.isDebug ) {
			DataManager.isDebug = false;
			SceneManager.slideBackWindow(debugWindow, this.nowMenuWindow);
		}
		else {
			DataManager.isDebug = true;
			SceneManager.slideWindow(this.nowMenuWindow , debugWindow);
		}
	}

	public void PushEditSelect(GameObject obj) {
		if ( DataManager.isEditScoreMode ) {
			DataManager.isEditScoreMode = false;
			obj.GetComponentInChildren<UILabel>().text = "edit_off";
		}
		else {
			DataManager.isEditScoreMode = true;
			obj.GetComponentInChildren<UILabel>().text = "edit_on";
		}
	}

	/// <summary>
	/// Returns from the current window to the guest window.
	/// </summary>
	public void returnStatus() {
		SceneManager.slideBackWindow(this.nowMenuWindow, this.guestWindow);
		this.nowMenuWindow = this.guestWindow;
	}

	/// <summary>
	/// Fills team slot i (Member0 to Member4) with the idol's icon, frame, rarity and "LV
	/// level/max" text. Member0 shows the team's own center skill. Member4 shows the guest's skill
	/// only when the selected partner is a friend, and otherwise shows a notice. A teamSkillId of 0
	/// shows the "none" text and a blank summary.
	/// </summary>
	private void setIdolStatus(idol.entity.UserIdol userIdol, idol.entity.Idol idol ,int i) {
		Transform table = GameObject.Find("TeamItem0").transform.FindChild("Member" + i.ToString());
		table.GetComponentInChildren<IdolStatus>().userIdol = userIdol;
		table.FindChild("Back").GetComponentInChildren<UISprite>().atlas =  this.atlasmanager.setAtlas(idol.atlasNo);
		table.FindChild("Back").GetComponentInChildren<UISprite>().spriteName = "icon_" + idol.id.ToString().PadLeft(8, '0');

		table.FindChild("Back").FindChild("Sprite_frame").GetComponentInChildren<UISprite>().spriteName =  this.atlasmanager.serElementFrameName(idol.getElementLabel());
		table.FindChild("Back").FindChild("Sprite_frame_back").GetComponentInChildren<UISprite>().spriteName = this.atlasmanager.serElementFrameName(idol.getElementLabel()) + "_back";
		table.FindChild("Back").FindChild("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star" + idol.rare.ToString();
		table.FindChild("Back").FindChild("Sprite_rare").transform.localScale = new Vector3(idol.rare * 20, 20, 1);
		table.FindChild("Label_lv").GetComponent<UILabel>().enabled = true;
		table.FindChild("Label_lv").GetComponent<UILabel>().text = "LV " + userIdol.lv.ToString() + "/" + idol.idolLvList.Count;
		if ( table.gameObject.name == "Member0" ) {
			if ( idol.teamSkillId == 0 ) {
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_centerSkill").GetComponentInChildren<UILabel>().text = "無し";
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_centerSkillSummary").GetComponentInChildren<UILabel>().text = string.Empty;
			}
			else {
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_centerSkill").GetComponentInChildren<UILabel>().text = idol.teamSkillName;
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_centerSkillSummary").GetComponentInChildren<UILabel>().text = idol.teamSkill.summary;
			}
		}
		if ( table.gameObject.name == "Member4" ) {
			if ( idol.teamSkillId == 0 ) {
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_guestCenterSkill").GetComponentInChildren<UILabel>().text = "無し";
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_guestCenterSkillSummary").GetComponentInChildren<UILabel>().text = string.Empty;
			}
			else if ( DataManager.selectPartnerData.friend ) {
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_guestCenterSkill").GetComponentInChildren<UILabel>().text = idol.teamSkillName;
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_guestCenterSkillSummary").GetComponentInChildren<UILabel>().text = string.Empty + idol.teamSkill.summary;
			}
			else {
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_guestCenterSkill").GetComponentInChildren<UILabel>().text = string.Empty;
				table.transform.parent.FindChild("TeamSkill").FindChild("Label_guestCenterSkillSummary").GetComponentInChildren<UILabel>().text = "フレンド以外では発動しません";
			}
		}
	}

	/// <summary>
	/// Unlocks all three click guards, re-enables the live window's back button and the main menu
	/// buttons, then picks the previous window from nowMenuWindow. A live list goes back to
	/// episode, special or top by selectStage.stageType. Special goes back to top. The status
	/// overlay goes back to the live window. Guest goes back to the live window. Unit selection and
	/// the team screen go back to guest. Any other window goes to top.
	/// </summary>
	public void pushBack() {
		this.isBlockStage = false;
		this.isBlockLive = false;
		this.isBlockGuest = false;
		this.liveWindow.transform.FindChild("Title").FindChild("Button_back").GetComponentInChildren<BoxCollider>().enabled = true;
		this.menuManager.SwitchMenuButton(true);
		GameObject nextWindow = topWindow;
		bool isSkip = false;
		if ( this.nowMenuWindow == this.liveWindow ) {
			Debug.Log("stage type:" + this.selectStage.stageType);
			if ( this.selectStage.stageType == 3 ) {
				nextWindow = this.episodeWindow;
			}
			else if ( this.selectStage.stageType == 2 ) {
				nextWindow = this.specialWindow;
			}
			else {
				nextWindow = this.topWindow;
			}
		}
		else if ( this.nowMenuWindow == this.specialWindow ) {
				nextWindow = this.topWindow;
		}
		else if ( this.nowMenuWindow == this.liveStatusWindow ) {
			nextWindow = this.liveWindow;
			isSkip = true;
			this.liveWindow.transform.FindChild("Title").FindChild("block").GetComponent<BoxCollider>().enabled = false;
		}
		else if ( this.nowMenuWindow == this.guestWindow ) {
			nextWindow = this.liveWindow;
		}
		else if ( this.nowMenuWindow == this.selectUnitWindow ) {
			nextWindow = this.guestWindow;
			isSkip = true;
			this.guestWindow.transform.FindChild("Title").FindChild("block").GetComponent<BoxCollider>().enabled = false;
		}
		else if ( this.nowMenuWindow == this.stageWindow ) {
			this.guestWindow.transform.FindChild("Title").FindChild("block").GetComponent<BoxCollider>().enabled = false;
			nextWindow = this.guestWindow;
		}
		// The live status and unit windows were opened as overlays, so only they slide away, with
		// null as the target. The window beneath keeps its place.
		if ( isSkip ) {
			SceneManager.slideBackWindow(this.nowMenuWindow, null);
		}
		else {
			SceneManager.slideBackWindow(this.nowMenuWindow, nextWindow);
		}
		this.nowMenuWindow = nextWindow;
		// At story value 500 the tutorial arrow is shown again after leaving the overlay.
		if ( PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 500 ) {
			GameObject.Find("TutorialArrow").GetComponent<UISprite>().enabled = true;
		}
	}

	private void selectIdolItem(GameObject selectIdolObj) {
		SceneManager.viewIdolData(selectIdolObj.GetComponent<IdolStatus>().userIdol);
	}

	/// <summary>
	/// Marks loading and removes any old VoiceManager, then collects the type 2 voices. If any
	/// exist it picks one at random and downloads its asset bundle. With no type 2 voices, nothing
	/// is downloaded and voiceClip stays empty.
	/// </summary>
	private void loadVoice(List<idol.entity.IdolVoice> idolVoiceList) {

		this.isLoading = true;
		if ( GameObject.Find("LoadingWindow").GetComponent<VoiceManager>() != null ) {
			Destroy(GameObject.Find("LoadingWindow").GetComponent(typeof(VoiceManager)));
		}

		List<long> idList = new List<long>();
		foreach (idol.entity.IdolVoice v in idolVoiceList) {
			if ( v.type == 2 ) {
				Debug.Log("master voice:" + v.masterResourceId);
				idList.Add(v.masterResourceId);
			}
		}
		if ( idList.Count != 0 ) {
			// Random.Range with integers excludes the upper bound, so the index runs from 0 to
			// Count - 1. The variable is then reused to hold the chosen master resource id.
			long rndId = UnityEngine.Random.Range(0, idList.Count);
			rndId = idList[(int)rndId];
			StartCoroutine(DownloadVoice(DataManager.AssetbundleBaseURL + DataManager.masterResourceMap[rndId].resourcePath, DataManager.masterResourceMap[rndId].masterVersion));
		}
	}

	/// <summary>
	/// Waits for the bundle download to finish before fetching it. A missing bundle leaves no
	/// VoiceManager and no clip. Otherwise the bundle's main asset becomes the clip on a new
	/// VoiceManager, and the bundle entry is released through AssetBundleManager.Unload with false.
	/// </summary>
	IEnumerator DownloadVoice(string url, int version) {
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url, version);
		if( bundle ){
//			Load voice 
			VoiceManager voice = (VoiceManager)GameObject.Find("LoadingWindow").AddComponent(typeof(VoiceManager));
			this.voiceClip = bundle.mainAsset as AudioClip;
			GameObject.Find("LoadingWindow").GetComponent<VoiceManager>().voiceClip = this.voiceClip;
			AssetBundleManager.Unload(url, version, false);
			this.isLoading = true;
		}
	}

	/// <summary>
	/// Both tween calls hand the current window to MenuManager, so they must follow any update of
	/// nowMenuWindow.
	/// </summary>
	public void tweenMenuOut() {
		this.menuManager.tweenMenuOut(this.nowMenuWindow, this.isMenuList);
	}

	public void tweenMenuIn() {
		this.menuManager.tweenMenuIn(this.nowMenuWindow);
	}
}
