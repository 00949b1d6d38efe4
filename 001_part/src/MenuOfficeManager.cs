/*
 * Runs the office menu screen by sliding window roots along their local x so that exactly one sits
 * at x 0. It also tracks that window in nowMenuWindow and the active flow in modeType. The Push*
 * handlers set the mode and configure the shared member list (its title, return target and tap
 * function name), and shared handlers such as selectBaseIdol and PushEnterButton branch on
 * modeType. Team edits are written to DataManager.userTeamList and mirrored into
 * MemberListManager.selectUserIdolTeamList, and setTeamParameter then recomputes each team's
 * totals and caches its cost in teamCostDic. Composition results flow from onCompleteIdolComp
 * through loadVoice or DownloadVoice, powerUpAnimation, resultCompAnimation and getExpAnimation,
 * and end in endPoweup. Many handlers are reached only by name through SendMessage, StartCoroutine
 * strings or UIButtonMessage.functionName, so renaming one silently detaches its buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using idol.entity;


public class MenuOfficeManager : MonoBehaviour
{

	/// <summary>
	/// Window roots assigned in the scene. Transitions park them at x -1600, -800 or 800 and tween
	/// the incoming one to x 0, so their x decides what is on screen.
	/// </summary>
	public GameObject teamWindow;
	public GameObject topWindow;
	public GameObject selectWindow;
	public GameObject trainingWindow;
	public GameObject rankingWindow;
	public GameObject powerUpWindow;
	public GameObject upGradeWindow;
	public GameObject boxListWindow;
	/// <summary>
	/// Update shows or hides these arrow sprites from the team scroll position: the right arrow is
	/// hidden on team 5 and the left arrow on team 1.
	/// </summary>
	public GameObject rightArrow;
	public GameObject leftArrow;

	/// <summary>
	/// Played once per level gained during getExpAnimation and once per skill level gained after
	/// it.
	/// </summary>
	public AudioClip levelUpSE;

	//	ポジション
	public GameObject idolItem;
	/// <summary>
	/// The window currently slid in. Every transition slides this one out before reassigning it,
	/// and tweenMenuIn/tweenMenuOut act on whatever it holds at that moment.
	/// </summary>
	public GameObject nowMenuWindow;

	/// <summary>
	/// Counts the upgrade material slots for which the player owns a matching idol. selectBaseIdol
	/// resets it to 0, setUpgradeUserIdolPanel increments it, and the result is compared with the
	/// required slot count to enable the upgrade button.
	/// </summary>
	private int myCount;


	//	AtlasManager
	public AtlasManager atlasmanager;

	/// <summary>
	/// Overwritten in Awake from config. The coin cost of composition is COMP_COST × base level ×
	/// partner count, so 100 × level 5 × 3 partners = 1500.
	/// </summary>
	private int COMP_COST = 100;
	/// <summary>
	/// Multiplier for partners of the same element as the base, also loaded in Awake. For example,
	/// a partner worth makeEx 200 grants (int)(200 × 1.5) = 300.
	/// </summary>
	private float COMP_SAME_ELEMENT_RATET = 1.5f;

	/// <summary>
	/// Clipped scroll panel inside the team window. Update reads its local x to decide which team
	/// (1–5) is selected.
	/// </summary>
	public Transform baseTeamPosition;
	/// <summary>
	/// Stays false until PushTeam has positioned the panel, so Update leaves selectTeamNo alone
	/// before the team screen has been opened once.
	/// </summary>
	private bool isSetbaseTeamPosition;
	/// <summary>
	/// The slot last tapped. Its team_id picks the "TeamItem" object and its member_id picks the
	/// "Member" child that selectTeamIdol, removeTeamIdol and removePartnerIdol rewrite.
	/// </summary>
	public teamPosition nowTeamPosition;

	/// <summary>
	/// True only while the top window is shown; it is handed to menuManager.tweenMenuOut.
	/// </summary>
	private bool isMenuList;
	private MenuManager menuManager;
	public ModeTypeEnum modeType;
	/// <summary>
	/// Before a composition request this holds the exp estimated by updateGetEx. After a successful
	/// one it holds the server's plusEx, which getExpAnimation spends.
	/// </summary>
	private int getExp;
	/// <summary>
	/// Response of the last successful composition, kept so getExpAnimation and endPoweup can read
	/// levelUpUserIdol after the callback has returned.
	/// </summary>
	private idol.response.idol.IdolResponse idolresponse;
	/// <summary>
	/// Set by endPoweup and consumed once by backLevelUp, so a second backLevelUp call does
	/// nothing.
	/// </summary>
	private bool isLevelUp;
	/// <summary>
	/// Base idol captured when the composition button is pressed. getExpAnimation raises lv and ex
	/// on this very object while it animates.
	/// </summary>
	private UserIdol beforeCompIdol;

	//	メンバー選択処理中はタイル操作を行わせないフラグ
	public bool isSelectMenu;

	//film special message flag
	public bool isMemberUpGarde;

	/// <summary>
	/// Upgraded idol returned by the server. resultCompAnimation opens its detail view in UpGrade
	/// mode.
	/// </summary>
	private UserIdol upGradeIdol;

	/// <summary>
	/// Which flow the shared member list currently serves. PushTop resets it to None, and
	/// selectBaseIdol, updateCompBaseIdol, PushEnterButton and resultCompAnimation branch on it.
	/// </summary>
	public enum ModeTypeEnum
	{
		None = 0,
		Team = 1,
		UpGrade = 2,
		Comp = 3,
		Sell = 4,
		View = 5,

	}

	/// <summary>
	/// Team cost by 0-based team index (0–4). setTeamParameter writes it, and PushMemberSelect
	/// subtracts the cost of the slot being replaced.
	/// </summary>
	public Dictionary<int,int> teamCostDic;
	// Use this for initialization
	void Awake()
	{

		SceneManager.isPlaying = false;

		isSetbaseTeamPosition = false;

		// GameObject.Find returns null when no object has this name, and GetComponent on that null
		// then throws, so these scene objects must exist before Awake runs.
		atlasmanager = GameObject.Find ("AtlasManager").GetComponent<AtlasManager> ();

		// The screen opens on the top window, which is why isMenuList starts true.
		nowMenuWindow = topWindow;
		isMenuList = true;

		menuManager = GameObject.Find ("MenuManager").GetComponent<MenuManager> ();

		// FindChild matches the direct child by name, so this panel name has to stay in sync with
		// the scene.
		baseTeamPosition = teamWindow.transform.FindChild ("UIPanel (Clipped View)");

		isLevelUp = false;

		// Pre-fills keys 0–4 with zero so that the later "-=" in PushMemberSelect never meets a
		// missing key.
		teamCostDic = new Dictionary<int, int> ();
		for (int i = 0; i < 5; i++) {
			teamCostDic [i] = 0;
		}


		// A missing config key throws KeyNotFoundException and a malformed number throws
		// FormatException, both inside Awake.
		COMP_COST = int.Parse (DataManager.configDataMap ["COMP_COST_FACTOR"]);
		COMP_SAME_ELEMENT_RATET = float.Parse (DataManager.configDataMap ["COMP_SAME_ELEMENT_RATE"]);

		isSelectMenu = false;

		// Sets the caption of the selection button in the SelectUnitWindow once at startup.
		Transform t = GameObject.Find ("SelectUnitWindow").transform.FindChild ("Button_select");
		t.gameObject.GetComponentInChildren<UILabel>().text = "選択する";
	}

	// Update is called once per frame
	void Update()
	{

		// Maps the scroll x to a team number in 500-unit bands. For example, x -1280 is not below
		// -1500 but is below -1000, so team 3 is selected. PushTeam puts team n at -620 × (n - 1)
		// - 40, and each of those positions falls inside band n.
		if (isSetbaseTeamPosition) {

			if (baseTeamPosition.localPosition.x < -2000f) {
				DataManager.myUser.selectTeamNo = 5;
				rightArrow.GetComponent<UISprite>().enabled = false;
			} else if (baseTeamPosition.localPosition.x < -1500f) {
				DataManager.myUser.selectTeamNo = 4;
				rightArrow.GetComponent<UISprite>().enabled = true;
			} else if (baseTeamPosition.localPosition.x < -1000f) {
				DataManager.myUser.selectTeamNo = 3;
			} else if (baseTeamPosition.localPosition.x < -500f) {
				DataManager.myUser.selectTeamNo = 2;
				leftArrow.GetComponent<UISprite>().enabled = true;
			} else {
				DataManager.myUser.selectTeamNo = 1;
				leftArrow.GetComponent<UISprite>().enabled = false;
			}
		}

	}

	//Teamリストの取得完了後処理
	private void onCompleteTeamlist(idol.response.team.TeamResponse teamRespose)
	{
		// On success the team list is stored, redrawn and tweened in. Below story value 3300 the
		// return buttons of the Team and MemberList windows are disabled; selectTeamIdol
		// re-enables them at story value 3300.
		if (teamRespose.success) {
			DataManager.userTeamList = teamRespose.userTeamList;
			setUserTeamList ();
			tweenMenuIn ();

			if (PlayerPrefs.GetInt (PlayerPrefsManager.STORY) < 3300) {
				GameObject.Find ("Team").transform.FindChild ("Title").transform.FindChild ("Button_return").GetComponent<UIButton> ().isEnabled = false;
				GameObject.Find ("MemberList").transform.FindChild ("Title").transform.FindChild ("Button_return").GetComponent<UIButton> ().isEnabled = false;
			}
		} else {
			Debug.Log ("****");
			// noCost picks the cost-over notice; any other failure shows the communication-error
			// notice.
			if (teamRespose.noCost) {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("コストオーバーしているグループがいるので\nライブに出演することができません");
			} else {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("通信エラーです");
			}
		}
	}

	// ユーザーデータ取得・コンポジット後のユーザーデータ取得で読み込むもの
	public void setUserTeamList()
	{
		Debug.Log ("setUserTeamList");


		// Rebuilds the per-team id lists under the 1-based keys 1–5. The loop below counts teams
		// from 0, so setIdolStatus adds each id under i + 1.
		selectWindow.GetComponent<MemberListManager> ().selectUserIdolTeamList = new Dictionary<int, List<long>> ();
		selectWindow.GetComponent<MemberListManager> ().selectUserIdolTeamList [1] = new List<long> ();
		selectWindow.GetComponent<MemberListManager> ().selectUserIdolTeamList [2] = new List<long> ();
		selectWindow.GetComponent<MemberListManager> ().selectUserIdolTeamList [3] = new List<long> ();
		selectWindow.GetComponent<MemberListManager> ().selectUserIdolTeamList [4] = new List<long> ();
		selectWindow.GetComponent<MemberListManager> ().selectUserIdolTeamList [5] = new List<long> ();

		int teamNo = 0;
		// Teams are drawn in list order: the nth entry goes into the object named "TeamItem" + n.
		// If that object is missing, Find returns null and item.transform throws.
		foreach (UserTeam userTeam in DataManager.userTeamList) 
		{
			string teamtransform = "TeamItem" + teamNo.ToString();
			GameObject item = GameObject.Find (teamtransform);

			UserIdol userIdol = null;
			Idol mainIdol = null;
			//  member1
			if(userTeam.userIdolId1 != 0) {
				Transform member = item.transform.FindChild ("Member0");
				userIdol = DataManager.getUseridolData (userTeam.userIdolId1);
				setIdolStatus (member, userIdol,teamNo);
			} else {
				Transform member = item.transform.FindChild ("Member0");
				removeStatusWindow (member);
			}

			//  member2
			if(userTeam.userIdolId2 != 0) {
				Transform member = item.transform.FindChild ("Member1");
				userIdol = DataManager.getUseridolData (userTeam.userIdolId2);
				setIdolStatus (member, userIdol,teamNo);
			} else {
				Transform member = item.transform.FindChild ("Member1");
				removeStatusWindow (member);
			}

			//  member3
			if(userTeam.userIdolId3 != 0) {
				Transform member = item.transform.FindChild ("Member2");
				userIdol = DataManager.getUseridolData (userTeam.userIdolId3);
				setIdolStatus (member, userIdol,teamNo);
			} else {
				Transform member = item.transform.FindChild ("Member2");
				removeStatusWindow (member);
			}

			//  member4 
			if(userTeam.userIdolId4 != 0) {
				Transform member = item.transform.FindChild ("Member3");
				userIdol = DataManager.getUseridolData (userTeam.userIdolId4);
				setIdolStatus (member, userIdol,teamNo);
			} else {
				Transform member = item.transform.FindChild ("Member3");
				removeStatusWindow (member);
			}

			// set Team parameter
			setTeamParameter(teamNo);

			teamNo++;
		}

		// read action
		if (PlayerPrefs.GetInt (PlayerPrefsManager.STORY) == 3100) {
			GameObject.Find("SceneManager").SendMessage("startTutorial");
		}


		//	音声
		if (PlayerPrefs.GetInt (PlayerPrefsManager.STORY) > 3300 && PlayerPrefs.GetInt (PlayerPrefsManager.OFFICE_MESSAGE) == 0) {
			GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic [3500]);
			PlayerPrefs.SetInt (PlayerPrefsManager.OFFICE_MESSAGE, 1);
		}

	}

	//メンバーの設定（ユーザーアイドルの設定）
	private void setIdolStatus(Transform member,UserIdol userIdol,int i){


		Idol idol = DataManager.getIdolData (userIdol.idolId);

		member.GetComponentInChildren<IdolStatus> ().userIdol = userIdol;

		GameObject.Find ("SelectUnitWindow").GetComponent<SetSelectUnitWindow> ().setIdolStatusWindow (userIdol, member.gameObject);
		selectWindow.GetComponent<MemberListManager>().selectUserIdolTeamList [i+1].Add (userIdol.id);


		Debug.Log ("Add Team:"+idol.name);
		if (member.gameObject.name == "Member0" && modeType == ModeTypeEnum.Team) {
			// A teamSkillId of 0 means no center skill, so the "none" caption is shown and the
			// summary is cleared.
			if(idol.teamSkillId == 0) {
				member.transform.parent.FindChild("TeamSkill").FindChild("Label_name").GetComponentInChildren<UILabel>().text = "センタースキル 無し";
				member.transform.parent.FindChild("TeamSkill").FindChild("Label_summary").GetComponentInChildren<UILabel>().text = string.Empty;
			} else {
				member.transform.parent.FindChild("TeamSkill").FindChild("Label_name").GetComponentInChildren<UILabel>().text = "センタースキル " + idol.teamSkillName;
				member.transform.parent.FindChild("TeamSkill").FindChild("Label_summary").GetComponentInChildren<UILabel>().text = string.Empty + idol.teamSkill.summary;
			}
		}
	}

	//ユーザーデータ取得後にメニューに戻ってくるときの処理
	private void PushTopFromTeam()
	{
		// SendMessage runs setTeamList(true) on every component of the object named
		// MenuOfficeManager that has that method.
		GameObject.Find ("MenuOfficeManager").SendMessage ("setTeamList", true);
	}

	private void onCompleteSetTeamlistTop(idol.response.team.TeamResponse res)
	{
		// On success the screen returns to the top, except in UpGrade mode, which stays where it
		// is.
		if (res.success) {
			//	戻る先がアップグレードならならない
			if(modeType!=ModeTypeEnum.UpGrade) {
				PushTop();
			}
		} else {
			if(res.noCost) {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("コストオーバーしているグループがいるので\nライブに出演することができません");
			} else {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("通信エラーです");
			}
		}
	}

	//トップへ戻る
	private void PushTop()
	{
		// Clears the state of every flow before showing the top window: the mode, the selection
		// lock, the exp estimate and its label.
		modeType = ModeTypeEnum.None;
		isSelectMenu = false;
		getExp = 0;
		GameObject.Find ("PowerUp").transform.FindChild ("member_powerUp").FindChild ("Member0").FindChild ("Label_getExp").GetComponent<UILabel> ().text = "得られるEXP 0";

		// Parks the select buttons at x 1000 and the sort window at x -3000, both outside the
		// visible area.
		GameObject.Find ("SelectButtonWindow").transform.localPosition = new Vector3(1000f, -285f, -100f);

		if (GameObject.Find ("SortWindow") != null) {
			GameObject.Find ("SortWindow").transform.localPosition = new Vector3(-3000f, 0f, -400f);
		}


		if (GameObject.Find ("SelectUnitWindow") != null) {
			// Slides the unit window out only when its x is below 10, which is where it sits while
			// visible.
			if (GameObject.Find ("SelectUnitWindow").transform.localPosition.x < 10f) {
				iTween.MoveTo (GameObject.Find ("SelectUnitWindow"), iTween.Hash ("x", 1000, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic));
			}
		}
		// Drops the partner selection and destroys the partner grid items so that no later flow
		// starts with leftover composition choices.
		selectWindow.GetComponent<MemberListManager>().selectUserIdolList = new List<long> ();
		removeAllPartnerIdol ();

		selectWindow.transform.localPosition = new Vector3 (-1600f, 0f, 0f);

		// iTween calls "onComplete" on the moved object once the tween finishes.
		iTween.MoveTo (nowMenuWindow, iTween.Hash ("x", 800, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
		topWindow.transform.localPosition = new Vector3 (0f, 0f, 0f);
		// Restores the full clip range of the top window, since scrolling elsewhere may have
		// shifted it.
		topWindow.GetComponentInChildren<UIPanel>().clipRange = new Vector4 (0f, 0f, 640f, 620f);
		menuManager.tweenMenuIn (topWindow);
		isMenuList = true;
		nowMenuWindow = topWindow;
	}

	/// <summary>
	/// Waits one frame (yield return 0) before asking the top panel to recompute its clipping, so
	/// the windows moved this frame are already in place. It is started by name, so renaming it
	/// breaks the StartCoroutine calls.
	/// </summary>
	private IEnumerator repositionClipping()
	{
		yield return 0;
		topWindow.GetComponentInChildren<UIDraggablePanel>().repositionClipping = true;
	}

	private void PushIdolData(GameObject selectObj)
	{
		SceneManager.viewIdolData(selectObj.GetComponent<IdolStatus> ().userIdol);
	}

	//ランキング画面
	private void PushRanking()
	{
		// The ranking window starts at x -800 and slides in from the left while the current window
		// leaves to the right.
		rankingWindow.transform.localPosition = new Vector3 (-800f, 0f, 0f);
		iTween.MoveTo (nowMenuWindow, iTween.Hash ("x", 800, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
		iTween.MoveTo (rankingWindow, iTween.Hash ("x", 0, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
		nowMenuWindow = rankingWindow;
	}

	//メンバー編成画面に入る。
	private void PushTeam()
	{

		// Redraws all teams first, then recomputes the selected team so its labels and cost entry
		// are current.
		setUserTeamList ();
		setTeamParameter (DataManager.myUser.selectTeamNo - 1);
		foreach (long id in selectWindow.GetComponent<MemberListManager>().selectUserIdolTeamList [DataManager.myUser.selectTeamNo]) {
			Debug.Log ("team.id:" + id);
		}
		// Scrolls to the selected team. For team 3 the panel x is -620 × 2 - 40 = -1280 and the
		// clip centre is 1280, and Update then reads -1280 back as team 3.
		baseTeamPosition.transform.localPosition = new Vector3 (-620f * (DataManager.myUser.selectTeamNo - 1) - 40f, 0f, 0f);
		baseTeamPosition.GetComponent<UIPanel> ().clipRange = new Vector4 (620f * (DataManager.myUser.selectTeamNo - 1) + 40f, 0f, 610f, 680f);
		baseTeamPosition.GetComponent<UIPanel> ().Refresh ();
		// From now on Update tracks which team is selected while the player scrolls.
		isSetbaseTeamPosition = true;

		if (GameObject.Find ("SortWindow") != null) {
			GameObject.Find ("SortWindow").transform.localPosition = new Vector3(-3000f, 0f, -400f);
		}
		modeType = ModeTypeEnum.Team;


		GameObject.Find ("SelectUnitWindow").transform.localPosition = new Vector3 (-1600f, 0f, -500f);

		Transform selectObj = selectWindow.transform.FindChild ("Title");
		// The shared list's return button goes back to the top menu.
		selectObj.FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTop";		
		selectObj.FindChild ("Label").GetComponent<UILabel> ().text = "グループ編成";


		//	画面アニメーション
		iTween.MoveTo (nowMenuWindow, iTween.Hash ("x", -800, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic));
		isMenuList = false;
		teamWindow.transform.localPosition = new Vector3 (800f, 0f, 0f);
		iTween.MoveTo (teamWindow, iTween.Hash ("x", 0, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic));
		nowMenuWindow = teamWindow;

		//	panel更新をおかないと、スクロールウィンドウの表示具合がおかしい
		StartCoroutine("repositionClipping");

		//	音声
		if (PlayerPrefs.GetInt (PlayerPrefsManager.STORY) == 3200) {
			GameObject.Find("SceneManager").SendMessage("startTutorial");
		}

	}

	//パワーアップ画面
	private void PushPowerUp(GameObject selectObj)
	{
		// Every entry into this flow sets Comp mode, whatever the caller.
		modeType = ModeTypeEnum.Comp;
		GameObject.Find ("SelectButtonWindow").transform.localPosition = new Vector3(1000f, -285f, -100f);
		if (GameObject.Find ("SortWindow") != null) {
			GameObject.Find ("SortWindow").transform.localPosition = new Vector3(-3000f, 0f, -400f);
		}


		// A null object or the list's own return button skips the list setup and only slides the
		// window.
		if (selectObj && selectObj.name != "Button_return") {

			Debug.Log ("PushPowerUP selectObj:"+selectObj.name);
			//	Trophyを選んでいたら一旦配列からはずす
			if (selectObj.GetComponent<IdolStatus>()!=null) {
				UserIdol userIdol = selectObj.GetComponent<IdolStatus>().userIdol;
				if (userIdol != null) {
					Debug.Log ("remove:" + userIdol.id);
					selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Remove ((long)userIdol.id);
				}
			}

			//	共通部分
			Transform selectObj2 = selectWindow.transform.FindChild ("Title");
			selectObj2.FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTop";

			//	ベースアイドル選択から飛んできた場合は
			if (selectObj.transform.parent.gameObject.name == "2_Menu_Traning" || selectObj.name == "Button_selectBase") {
				selectWindow.transform.FindChild ("Title").FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTop";
				selectWindow.GetComponent<MemberListManager>().isSelectBase = true;
				selectObj2.FindChild ("Label").GetComponent<UILabel> ().text = "ベース選択";
			//	within power up window
			} else {
				selectWindow.transform.FindChild ("Title").FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "selectBaseIdol";
				selectWindow.GetComponent<MemberListManager>().isSelectBase = false;
				selectObj2.FindChild ("Label").GetComponent<UILabel> ().text = "パートナー選択";
				GameObject.Find ("SelectButtonWindow").transform.localPosition = new Vector3(0f, -285f, -100f);
				GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_enter").GetComponent<UIButton>().isEnabled = true;
				GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_resetList").GetComponent<UIButton>().isEnabled = true;
			}

			// Only the "Menu_power" entry sends false to setRemoveValue; every other caller sends
			// true.
			if (selectObj.name == "Menu_power") {
				selectWindow.SendMessage ("setRemoveValue", false);
			}else {
				selectWindow.SendMessage ("setRemoveValue", true);
			}

			// Tapping an item in the list will call selectBaseIdol.
			selectWindow.SendMessage ("setIdolItem", "selectBaseIdol");

			// Remembers which object opened the list.
			GameObject.Find ("MemberList").GetComponent<MemberListManager>().selectUserItem = selectObj;
		}

		//	画面アニメーション
		SceneManager.slideWindow (nowMenuWindow, selectWindow);
		isMenuList = false;
		nowMenuWindow = selectWindow;
		nowTeamPosition =  selectObj.GetComponent<teamPosition>();

		//	panel更新をおかないと、スクロールウィンドウの表示具合がおかしい
		StartCoroutine("repositionClipping");

		// The power-up hint is shown once, after which its preference flag stays at 1.
		if (PlayerPrefs.GetInt (PlayerPrefsManager.OFFICE_POWERUP_MESSAGE) == 0) {
			GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic [3700]);
			PlayerPrefs.SetInt (PlayerPrefsManager.OFFICE_POWERUP_MESSAGE, 1);
		}
	}

	//強化する素材の選択
	private void PushUpGrade(GameObject selectObj)
	{
		// Sets UpGrade mode and empties the MemberList selection before configuring the list.
		modeType = ModeTypeEnum.UpGrade;
		GameObject.Find ("MemberList").GetComponent<MemberListManager>().selectUserIdolList = new List<long> ();
		if (selectObj && selectObj.name != "Button_return") {

			//	Trophyを選んでいたら一旦配列からはずす
			if (selectObj.GetComponent<IdolStatus>()!=null) {
				UserIdol userIdol = selectObj.GetComponent<IdolStatus>().userIdol;
				if (userIdol != null) {
					Debug.Log ("remove:" + userIdol.id);
					selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Remove ((long)userIdol.id);
				}
			}

			Transform selectObj2 = selectWindow.transform.FindChild ("Title");
			selectObj2.FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTop";
			selectWindow.transform.FindChild ("Title").FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTop";
			selectWindow.GetComponent<MemberListManager>().isSelectBase = true;

			selectObj2.FindChild ("Label").GetComponent<UILabel> ().text = "進化アイドル選択";


			selectWindow.GetComponent<MemberListManager>().selectUserIdolList = new List<long>();
			// Clears both the partner selection and the partner grid, so that the upgrade flow
			// starts from an empty list that selectBaseIdol fills.
			removeAllPartnerIdol ();
			GameObject.Find ("MemberList").GetComponent<MemberListManager>().setRemove = false;

			// Tapping an item calls selectBaseIdol, which in UpGrade mode builds the upgrade panel
			// for that idol.
			selectWindow.SendMessage ("setIdolItem", "selectBaseIdol");
			GameObject.Find ("MemberList").GetComponent<MemberListManager>().selectUserItem = selectObj;
		}

		//	画面アニメーション
		iTween.MoveTo (nowMenuWindow, iTween.Hash ("x", -800, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic));
		selectWindow.transform.localPosition = new Vector3 (800f, 0f, 0f);
		isMenuList = false;
		iTween.MoveTo (selectWindow, iTween.Hash ("x", 0, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic));
		nowMenuWindow = selectWindow;
		nowTeamPosition =  selectObj.GetComponent<teamPosition>();

		//	panel更新をおかないと、スクロールウィンドウの表示具合がおかしい
		StartCoroutine("repositionClipping");

		if (PlayerPrefs.GetInt (PlayerPrefsManager.OFFICE_GRADEUP_MESSAGE) == 0) {
			GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic [3900]);
			PlayerPrefs.SetInt (PlayerPrefsManager.OFFICE_GRADEUP_MESSAGE, 1);
		}

	}

	//	アイドル移籍
	private void PushSell(GameObject selectObj)
	{

		//	選択ボタンを定位置に戻す
		GameObject.Find ("SelectButtonWindow").transform.localPosition = new Vector3(0f, -285f, -100f);
		// The enter and reset buttons are shown and enabled right away in sell mode, because the
		// sale is confirmed through PushEnterButton.
		GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_enter").GetComponent<UIButton>().isEnabled = true;
		GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_resetList").GetComponent<UIButton>().isEnabled = true;

		// listInit runs before the mode switch and before the list is rebuilt with "noSelect" as
		// the tap function name.
		selectWindow.GetComponent<MemberListManager>().listInit();
		modeType = ModeTypeEnum.Sell;
		Transform selectObj2 = selectWindow.transform.FindChild ("Title");
		selectObj2.FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTop";
		selectWindow.transform.FindChild ("Title").FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTop";
		selectObj2.FindChild ("Label").GetComponent<UILabel> ().text = "アイドル移籍";


		selectWindow.SendMessage ("setIdolItem", "noSelect");

		//	画面アニメーション
		SceneManager.slideWindow (nowMenuWindow, selectWindow);
		isMenuList = false;
		nowMenuWindow = selectWindow;

		//	panel更新をおかないと、スクロールウィンドウの表示具合がおかしい
		StartCoroutine("repositionClipping");

		if (PlayerPrefs.GetInt (PlayerPrefsManager.OFFICE_SELL_MESSAGE) == 0) {
			GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic [4200]);
			PlayerPrefs.SetInt (PlayerPrefsManager.OFFICE_SELL_MESSAGE, 1);
		}
	}


	//	アイドル所属確認
	private void PushIdolView(GameObject selectObj)
	{
		//	Trophyを選んでいたら一旦配列からはずす
		selectWindow.GetComponent<MemberListManager>().selectUserIdolList = new List<long> ();

		modeType = ModeTypeEnum.View;
		Transform selectObj2 = selectWindow.transform.FindChild ("Title");
		selectObj2.FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTop";
		selectWindow.transform.FindChild ("Title").FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTop";
		selectObj2.FindChild ("Label").GetComponent<UILabel> ().text = "所属確認";

		// Items in this list call "selectFavorite" when tapped.
		selectWindow.SendMessage ("setIdolItem", "selectFavorite");

		//	画面アニメーション
		SceneManager.slideWindow (nowMenuWindow, selectWindow);
		isMenuList = false;
		nowMenuWindow = selectWindow;

		//	panel更新をおかないと、スクロールウィンドウの表示具合がおかしい
		StartCoroutine("repositionClipping");

		if (PlayerPrefs.GetInt (PlayerPrefsManager.OFFICE_MEMBER_MESSAGE) == 0) {
			GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic [4100]);
			PlayerPrefs.SetInt (PlayerPrefsManager.OFFICE_MEMBER_MESSAGE, 1);
		}
	}

	//ランキング画面への遷移
	private void SelectRanking()
	{
		// Slides the ranking status panel in from x -800.
		GameObject backGround = GameObject.Find ("RankingStatusWindow");
		backGround.transform.localPosition = new Vector3 (-800f, 0f, 0f);
		iTween.MoveTo (backGround, iTween.Hash ("x", 0, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
	}

	//	ボックス画面へ
	private void PushBoxList()
	{
		// Looks the box window up by its scene name, "UserBox".
		GameObject boxListWindow = GameObject.Find ("UserBox");
		isMenuList = false;
		SceneManager.slideWindow (nowMenuWindow, boxListWindow);
		nowMenuWindow = boxListWindow;

		boxListWindow.SendMessage ("pushUserBoxList");
		// Points the box's return button at this object so that its functionName is resolved here.
		boxListWindow.transform.FindChild ("Title").FindChild ("Button_return").gameObject.GetComponent<UIButtonMessage> ().target = this.gameObject;

		if (PlayerPrefs.GetInt (PlayerPrefsManager.USERBOX_MESSAGE) == 0) {
			GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic [4300]);
			PlayerPrefs.SetInt (PlayerPrefsManager.USERBOX_MESSAGE, 1);
		}


	}

	//ランキング⇒投票に遷移する
	private void SelectVote()
	{
		GameObject backGround = GameObject.Find ("RankingStatusWindow");
		GameObject backVote = GameObject.Find ("RankingVoteWindow");
		// The vote panel enters from x -800 while the status panel leaves to x 800; ReturnVote
		// reverses both moves.
		backVote.transform.localPosition = new Vector3 (-800f, 0f, 0f);
		iTween.MoveTo (backGround, iTween.Hash ("x", 800, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
		iTween.MoveTo (backVote, iTween.Hash ("x", 0, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
	}

	//ランキングに戻る
	private void ReturnRanking()
	{
		GameObject backGround = GameObject.Find ("RankingStatusWindow");
		iTween.MoveTo (backGround, iTween.Hash ("x", -800, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
	}

	//投票から戻る
	private void ReturnVote()
	{
		GameObject backGround = GameObject.Find ("RankingStatusWindow");
		GameObject backVote = GameObject.Find ("RankingVoteWindow");
		iTween.MoveTo (backGround, iTween.Hash ("x", 0, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
		iTween.MoveTo (backVote, iTween.Hash ("x", -800, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
	}


	//メンバー編成に行く前にメンバーリストを読んでおく
	private void PushMemberSelect(GameObject positionObj)
	{
		// isSelectMenu blocks a second slot tap while a selection is already open. PushTop clears
		// it again.
		if (!isSelectMenu) {
			isSelectMenu = true;
			nowTeamPosition = positionObj.GetComponent<teamPosition> ();

			//	メンバー一覧画面読み込み
			if (positionObj.GetComponent<teamPosition> ().member_id == 0 || positionObj.GetComponent<UISprite> ().spriteName == "no") {
				GameObject.Find ("MemberList").GetComponent<MemberListManager> ().setRemove = false;
				Debug.Log ("false");

				if(positionObj.GetComponent<teamPosition> ().member_id == 0) {
					UserIdol userIdol = positionObj.GetComponent<IdolStatus>().userIdol;
					Debug.Log ("id:"+userIdol.idolId);
					Idol idol = DataManager.getIdolData (userIdol.idolId);
					Debug.Log ("cost:"+idol.teamCost);
					teamCostDic[DataManager.myUser.selectTeamNo-1] -= idol.teamCost;
				}
			} else {
				GameObject.Find ("MemberList").GetComponent<MemberListManager> ().setRemove = true;
				Debug.Log ("true");

				UserIdol userIdol = positionObj.GetComponent<IdolStatus>().userIdol;
				Debug.Log ("id:"+userIdol.idolId);
				Idol idol = DataManager.getIdolData (userIdol.idolId);
				Debug.Log ("cost:"+idol.teamCost);
				teamCostDic[DataManager.myUser.selectTeamNo-1] -= idol.teamCost;
			}

			//	ローカルのlistから削除すると、検索がくるってしまい削除できないアイドルが出てしまうので、やらない。

			Transform selectObj = selectWindow.transform.FindChild ("Title");
			// Returning from the list goes back through PushTeam, which redraws the team and
			// recomputes its cost.
			selectObj.FindChild ("Button_return").GetComponent<UIButtonMessage> ().functionName = "PushTeam";


			// Tapping an item in the list calls selectTeamIdol.
			selectWindow.SendMessage ("setIdolItem", "selectTeamIdol");

			GameObject.Find ("MemberList").GetComponent<MemberListManager> ().selectUserItem = positionObj;
			selectWindow.GetComponent<MemberListManager>().isSelectBase = false;

			iTween.MoveTo (nowMenuWindow, iTween.Hash ("x", -800, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic));
			selectWindow.transform.localPosition = new Vector3 (800f, 0f, 0f);
			isMenuList = false;

			// Shows the sort window at (-800, -1000) for this list.
			GameObject.Find ("SortWindow").transform.localPosition = new Vector3(-800f, -1000f, -400f);

			iTween.MoveTo (selectWindow, iTween.Hash ("x", 0, "time", 0.2f, "islocal", true,"easetype",iTween.EaseType.easeOutCubic));
			nowMenuWindow = selectWindow;

			// At story value 3300 the tutorial arrow points at the list.
			if (PlayerPrefs.GetInt (PlayerPrefsManager.STORY) == 3300) {
				GameObject.Find("SceneManager").GetComponent<TutorialManager>().setArrow(-190,195,0);
			}
		}
	}


	// Teamのアイドルを選択した時の処理
	private void selectTeamIdol(GameObject selectObj)
	{

		//	きめられたボジで、いれかえる
		GameObject item =  GameObject.Find ("TeamItem" + nowTeamPosition.team_id.ToString ());
		// nowTeamPosition, set by PushMemberSelect, chooses the team item and slot to overwrite.
		Transform member = item.transform.FindChild ("Member"+nowTeamPosition.member_id);


		//	すでに所属状態がある時は、削除する。
		UserIdol oldUserIdol = null;
		UserIdol userIdol = member.GetComponentInChildren<IdolStatus>().userIdol;
		// A non-zero id means the slot had an occupant. It is removed from the selected team's id
		// list and marked as no longer selected in DataManager.
		if (userIdol.id != 0) {
			Debug.Log ("oldIdol.id:" + userIdol.id +" teamcount1:"+ selectWindow.GetComponent<MemberListManager>().selectUserIdolTeamList [DataManager.myUser.selectTeamNo].Count);
			foreach (long id in selectWindow.GetComponent<MemberListManager>().selectUserIdolTeamList [DataManager.myUser.selectTeamNo]) {
				Debug.Log ("team.id:" + id);
			}

			selectWindow.GetComponent<MemberListManager>().selectUserIdolTeamList [DataManager.myUser.selectTeamNo].Remove (userIdol.id);
			Debug.Log ("oldIdol.id:" + userIdol.id +" teamcount2:"+ selectWindow.GetComponent<MemberListManager>().selectUserIdolTeamList [DataManager.myUser.selectTeamNo].Count);

			oldUserIdol = DataManager.getUseridolData (userIdol.id);
			oldUserIdol.selected = false;
			DataManager.setUseridolData (userIdol.id, oldUserIdol);
		}

		
		UserIdol newUserIdol = selectObj.GetComponent<IdolStatus>().userIdol;
		Idol idol = DataManager.getIdolData (newUserIdol.idolId);
		Debug.Log ("userIdol.id:" + newUserIdol.id);


		//	画像を当てはめる
		setIdolStatus (member, newUserIdol,nowTeamPosition.team_id);
		Debug.Log ("now select:" + nowTeamPosition.team_id);
		// member_id values 0–3 map to the userIdol1–userIdol4 fields. Any other value changes
		// nothing in DataManager.
		if (nowTeamPosition.member_id == 0) {
			DataManager.userTeamList [nowTeamPosition.team_id].userIdol1 = newUserIdol;
			DataManager.userTeamList [nowTeamPosition.team_id].userIdolId1 = newUserIdol.id;
			Debug.Log ("set DM usr1");
		} else 	if (nowTeamPosition.member_id == 1) {
			DataManager.userTeamList [nowTeamPosition.team_id].userIdol2 = newUserIdol;
			DataManager.userTeamList [nowTeamPosition.team_id].userIdolId2 = newUserIdol.id;
			Debug.Log ("set DM usr2");
		} else 	if (nowTeamPosition.member_id == 2) {
			DataManager.userTeamList [nowTeamPosition.team_id].userIdol3 = newUserIdol;
			DataManager.userTeamList [nowTeamPosition.team_id].userIdolId3 = newUserIdol.id;
			Debug.Log ("set DM usr3");
		} else 	if (nowTeamPosition.member_id == 3) {
			DataManager.userTeamList [nowTeamPosition.team_id].userIdol4 = newUserIdol;
			DataManager.userTeamList [nowTeamPosition.team_id].userIdolId4 = newUserIdol.id;
			Debug.Log ("set DM usr4");
		}

		// The selected flag is what setUpgradeUserIdolPanel reads to mark an upgrade material as
		// currently in a group.
		newUserIdol.selected = true;
		DataManager.setUseridolData (newUserIdol.id, newUserIdol);
		// The cost is recomputed before PushTeam, which redraws every team and slides the team
		// window back in.
		setTeamParameter (DataManager.myUser.selectTeamNo-1);
		PushTeam ();

		// At story value 3300 the return buttons disabled in onCompleteTeamlist are re-enabled.
		if (PlayerPrefs.GetInt (PlayerPrefsManager.STORY) == 3300) {
			GameObject.Find("SceneManager").SendMessage("startTutorial");
			GameObject.Find ("Team").transform.FindChild ("Title").transform.FindChild ("Button_return").GetComponent<UIButton> ().isEnabled = true;
			GameObject.Find ("MemberList").transform.FindChild ("Title").transform.FindChild ("Button_return").GetComponent<UIButton> ().isEnabled = true;
		}

	}

	// チームアビリティの計算
	private void setTeamParameter(int teamNo)
	{
		// Sums up to four members, reading each one's stats from idolLvList[lv - 1], so lv must be
		// between 1 and the list length. Attack goes into one of six appeal totals by element (0
		// power, 1 cool, 2 pure, 3 star, 4 mysterious, 5 lovely). Members with any other element
		// add no appeal but still add cost, HP and mental. Example: members with element 1 and
		// attack 120 and element 5 and attack 80, with HP 300 and 250, give cool 120, lovely 80
		// and total HP 550.
		UserTeam userTeam = DataManager.userTeamList [teamNo];
		UserIdol userIdol = null;
		Idol idol = null;
		int power = 0;
		int cool = 0;
		int pure = 0;
		int mysterious = 0;
		int lovely = 0;
		int star = 0;
		int mental = 0;
		int cost = 0;
		int maxHp = 0;


		//  member1
		if(userTeam.userIdolId1 != 0) {
			userIdol = DataManager.getUseridolData (userTeam.userIdolId1);
			idol = DataManager.getIdolData (userIdol.idolId);
			cost += idol.teamCost;
			maxHp += (int)idol.idolLvList[userIdol.lv-1].hp;

			if(idol.element == 1) {
				cool += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 5) {
				lovely += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 4) {
				mysterious += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 0) {
				power += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 2) {
				pure += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 3) {
				star += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			mental += (int)idol.idolLvList[userIdol.lv - 1].defence;



			// Only the first slot writes the center skill labels. When that slot is empty the
			// labels keep whatever text they had.
			Transform teamSkillcol = GameObject.Find ("TeamItem" + teamNo.ToString ()).transform.FindChild ("TeamSkill");


			if(idol.teamSkillId == 0) {
				teamSkillcol.FindChild ("Label_name").GetComponent<UILabel> ().text = "センタースキル\u3000無し";
				teamSkillcol.FindChild ("Label_summary").GetComponent<UILabel> ().text = string.Empty;
			} else {
				teamSkillcol.FindChild ("Label_name").GetComponent<UILabel> ().text = "センタースキル\u3000" + idol.teamSkillName;
				teamSkillcol.FindChild ("Label_summary").GetComponent<UILabel> ().text = string.Empty + idol.teamSkill.summary;
			}

		} 

		//  member2
		if(userTeam.userIdolId2 != 0) {
			userIdol = DataManager.getUseridolData (userTeam.userIdolId2);
			idol = DataManager.getIdolData (userIdol.idolId);
			cost += idol.teamCost;
			maxHp += (int)idol.idolLvList[userIdol.lv-1].hp;
			if(idol.element == 1) {
				cool += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 5) {
				lovely += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 4) {
				mysterious += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 0) {
				power += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 2) {
				pure += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 3) {
				star += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			mental += (int)idol.idolLvList[userIdol.lv - 1].defence;
		}


		//  member3
		if(userTeam.userIdolId3 != 0) {
			userIdol = DataManager.getUseridolData (userTeam.userIdolId3);
			idol = DataManager.getIdolData (userIdol.idolId);
			cost += idol.teamCost;
			maxHp += (int)idol.idolLvList[userIdol.lv-1].hp;
			if(idol.element == 1) {
				cool += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 5) {
				lovely += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 4) {
				mysterious += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 0) {
				power += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 2) {
				pure += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 3) {
				star += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			mental += (int)idol.idolLvList[userIdol.lv - 1].defence;
		}


		//  member4 
		if(userTeam.userIdolId4 != 0) {
			userIdol = DataManager.getUseridolData (userTeam.userIdolId4);
			idol = DataManager.getIdolData (userIdol.idolId);
			cost += idol.teamCost;
			maxHp += (int)idol.idolLvList[userIdol.lv-1].hp;
			if(idol.element == 1) {
				cool += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 5) {
				lovely += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 4) {
				mysterious += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 0) {
				power += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 2) {
				pure += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			if(idol.element == 3) {
				star += (int)idol.idolLvList[userIdol.lv - 1].attack;
			}
			mental += (int)idol.idolLvList[userIdol.lv - 1].defence;
		}

		Transform teamData = GameObject.Find ("TeamItem" + teamNo.ToString ()).transform.FindChild ("TeamData");

		teamData.FindChild ("Label_appeal_cool").GetComponent<UILabel>().text = cool.ToString();
		teamData.FindChild ("Label_appeal_lovely").GetComponent<UILabel>().text = lovely.ToString();
		teamData.FindChild ("Label_appeal_mysterious").GetComponent<UILabel>().text = mysterious.ToString();
		teamData.FindChild ("Label_appeal_pure").GetComponent<UILabel>().text = pure.ToString();
		teamData.FindChild ("Label_appeal_star").GetComponent<UILabel>().text = star.ToString();
		teamData.FindChild ("Label_appeal_power").GetComponent<UILabel>().text = power.ToString();
		teamData.FindChild ("Label_mental").GetComponent<UILabel>().text = "メンタル "+ mental.ToString();
		teamData.FindChild ("Label_hp").GetComponent<UILabel>().text = "合計HP "+ maxHp.ToString();
		// The total is displayed against myUser.maxTeamCost; nothing here rejects a team that
		// exceeds it.
		teamData.FindChild ("Label_cost").GetComponent<UILabel>().text = "合計コスト "+ cost + " / " +DataManager.myUser.maxTeamCost;

		Debug.Log ("team:" + teamNo);
		Debug.Log ("cost:" + cost);
		Debug.Log ("teamcount3:"+ selectWindow.GetComponent<MemberListManager>().selectUserIdolTeamList [DataManager.myUser.selectTeamNo].Count);

		// Cached so that PushMemberSelect can subtract from the current total of this team.
		teamCostDic [teamNo] = cost;

	}


	// Teamのアイドルを削除した時の処理
	private void removeTeamIdol(GameObject selectObj)
	{

		//	きめられたボジで、いれかえる
		GameObject item =  GameObject.Find ("TeamItem" + nowTeamPosition.team_id.ToString ());
		// nowTeamPosition picks the slot to clear.
		Transform member = item.transform.FindChild ("Member"+nowTeamPosition.member_id);

		// A slot already showing sprite "no" is empty, so only the redraw through PushTeam
		// happens.
		if(member.GetComponentInChildren<UISprite>().spriteName != "no") {
			removeStatusWindow (member);
			UserTeam userTeam = DataManager.userTeamList [nowTeamPosition.team_id];
			if (nowTeamPosition.member_id == 0) {
				// Only the id field is zeroed, and setUserTeamList treats an id of 0 as an empty
				// slot on the next redraw.
				DataManager.userTeamList [nowTeamPosition.team_id].userIdolId1 = 0;
			} else if (nowTeamPosition.member_id == 1) {
				DataManager.userTeamList [nowTeamPosition.team_id].userIdolId2 = 0;
			} else if (nowTeamPosition.member_id == 2) {
				DataManager.userTeamList [nowTeamPosition.team_id].userIdolId3 = 0;
			} else if (nowTeamPosition.member_id == 3) {
				DataManager.userTeamList [nowTeamPosition.team_id].userIdolId4 = 0;
			}

			UserIdol userIdol = selectObj.GetComponent<IdolStatus>().userIdol;

			// Copies list_id from the slot onto the tapped object.
			selectObj.GetComponent<teamPosition>().list_id = member.FindChild("Back").GetComponentInChildren<teamPosition>().list_id;
			Debug.Log ("delete No.:" + selectObj.GetComponent<teamPosition> ().list_id);
			Debug.Log ("idol id:" + userIdol.lv);


			// The removed idol is marked as unselected, so the upgrade screen no longer flags it
			// as being in a group.
			DataManager.getUseridolData (userIdol.id).selected = false;

			Debug.Log ("remove:" + nowTeamPosition.team_id + ":" + nowTeamPosition.member_id);
			// The 0-based team_id is stored under the 1-based key team_id + 1.
			selectWindow.GetComponent<MemberListManager>().selectUserIdolTeamList [nowTeamPosition.team_id + 1].Remove (userIdol.id);

			setTeamParameter (DataManager.myUser.selectTeamNo - 1);
		}
		PushTeam ();
	}

	private void removeStatusWindow(Transform member)
	{
		// Blanks a slot: sprite "no", frame "frame_noselect" and rarity "star0" at scale 1, with
		// all stat labels hidden. Sprite "no" is the marker that PushMemberSelect and
		// removeTeamIdol read as an empty slot.
		member.FindChild ("Back").FindChild ("Chara_status").GetComponent<UISprite>().spriteName = "no";
		member.FindChild ("Back").FindChild ("Sprite_frame").GetComponent<UISprite>().spriteName = "frame_noselect";
		member.FindChild ("Back").FindChild ("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star0";
		member.FindChild ("Back").FindChild ("Sprite_rare").transform.localScale = new Vector3(1f, 1f, 1f);

		member.FindChild ("Label_cost_header").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_cost").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_skillLv_header").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_skillLv").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_lv_header").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_lv").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_hp_header").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_hp").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_appeal").GetComponent<UILabel>().enabled = false;
		member.FindChild ("sprite_appeal").GetComponent<UISprite>().enabled = false;
		member.FindChild ("Label_mental").GetComponent<UILabel>().enabled = false;
		member.FindChild ("sprite_mental").GetComponent<UISprite>().enabled = false;


	}

	//	power up から　アイドル一覧を削除するとき（ベースはremoveしない）
	private void removePartnerIdol(GameObject selectObj)
	{
		// Clears the slot of member_powerUp at nowTeamPosition.member_id. The base slot is left
		// alone.
		GameObject power = GameObject.Find ("member_powerUp");
		Transform member = power.transform.FindChild ("Member"+nowTeamPosition.member_id);

		member.FindChild ("Back").FindChild ("Chara_status").GetComponent<UISprite>().spriteName = "no";
		member.FindChild ("Back").FindChild ("Sprite_frame").GetComponent<UISprite>().spriteName = "frame_noselect";
		member.FindChild ("Back").FindChild ("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star0";
		member.FindChild ("Back").FindChild ("Sprite_rare").transform.localScale = new Vector3(1f, 1f, 1f);
		member.FindChild ("Label_cost").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_lv").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_hp").GetComponent<UILabel>().enabled = false;
		member.FindChild ("Label_appeal").GetComponent<UILabel>().enabled = false;
		member.FindChild ("sprite_appeal").GetComponent<UISprite>().enabled = false;
		member.FindChild ("Label_mental").GetComponent<UILabel>().enabled = false;
		member.FindChild ("sprite_mental").GetComponent<UISprite>().enabled = false;

		// If the slot held an idol, its id leaves the partner selection and the slot's reference
		// is cleared, so a second tap finds nothing to remove.
		if (member.transform.FindChild ("Back").gameObject.GetComponentInChildren<IdolStatus>().userIdol != null) {
			long userIdolId = member.transform.FindChild ("Back").gameObject.GetComponentInChildren<IdolStatus>().userIdol.id;
			Debug.Log ("remove:" + userIdolId);
			selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Remove ((long)userIdolId);

			member.transform.FindChild ("Back").gameObject.GetComponentInChildren<IdolStatus>().userIdol = null;

		}

		// selectBaseIdol then slides back to the power-up window in the current mode.
		selectBaseIdol (selectObj);

	}

	//	全突き合わせクリア
	private void removeAllPartnerIdol()
	{
		// Destroy takes effect at the end of the frame, so these children are still present until
		// then.
		GameObject uiGrid = powerUpWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
		foreach (Transform child in uiGrid.transform) {
			Destroy (child.gameObject);
		}
	}

	private void removeAllUpGrade()
	{
		GameObject power = GameObject.Find ("member_upGrade");
		Transform member = null;
		// Hides the material buttons of Member1 to Member5; Member0 and MemberUpGrade are left as
		// they are.
		for (int i = 1; i < 6; i++) {
			member = power.transform.FindChild ("Member"+i.ToString ()).FindChild ("Button");
			member.gameObject.SetActive (false);
		}
	}

	//Teamリストの取得完了後処理
	private void onCompleteSetTeamlist(idol.response.team.TeamResponse res)
	{
		// A noCost failure still proceeds to readyMenuTweenIn after the notice; only other
		// failures stop with the communication-error notice.
		if (res.success) {
			GameObject.Find ("SceneManager").SendMessage ("readyMenuTweenIn");
		} else {
			if(res.noCost) {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("コストオーバーしているグループがいるので\nライブに出演することができません");
				GameObject.Find ("SceneManager").SendMessage ("readyMenuTweenIn");
			} else {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("通信エラーです");
			}
		}
	}

	// Compositionアイドル選択完了後の処理
	private void updateCompBaseIdol(UserIdol userIdol)
	{
		Idol idol = DataManager.getIdolData (userIdol.idolId);
		Debug.Log("lv:"+userIdol.lv);

		Transform member = GameObject.Find ("member_powerUp").transform.FindChild ("Member0");
		// The base id has to be stored before updateGetEx, which reads selectBaseUserIdolId to
		// find the base idol.
		selectWindow.GetComponent<MemberListManager>().selectBaseUserIdolId = userIdol.id;
		Debug.Log ("id:" + userIdol.id);

		updateGetEx ();
		// Team index 0 is passed, so this call also adds the base id to the list under key 1.
		setIdolStatus (member, userIdol, 0);
		if (modeType == ModeTypeEnum.Comp) {


			member.FindChild ("Label_exp").GetComponent<UILabel> ().text = "現在の経験値 "+userIdol.ex;
			// Projected fill after composition. With ex 40, getExp 100 and nextEx 200 it is (40 +
			// 100) / 200 = 0.7, and it can exceed 1.
			GameObject.Find ("Slider_getExp").GetComponent<UISlider> ().sliderValue = (float)(userIdol.ex+getExp)/ (float)idol.idolLvList [userIdol.lv - 1].nextEx;

			// A level equal to or above the number of level entries means maximum level, so the
			// bar is shown full.
			if (idol.idolLvList.Count <= userIdol.lv) {
				member.FindChild ("Label_nextExp").GetComponent<UILabel> ().text = "LV MAX";
				member.FindChild ("Slider_exp").GetComponent<UISlider> ().sliderValue = 1f;
			} else {
				//	次のレベルに必要な経験値
				member.FindChild ("Label_nextExp").GetComponent<UILabel> ().text = "次のレベルまで " + (idol.idolLvList [userIdol.lv - 1].nextEx - userIdol.ex).ToString ();
				//	現在の経験値
				member.FindChild ("Slider_exp").GetComponent<UISlider> ().sliderValue = (float)userIdol.ex / (float)idol.idolLvList [userIdol.lv - 1].nextEx;
			}

			// With COMP_COST 100, base level 10 and 2 partners this gives 100 × 10 × 2 = 2000
			// coins.
			int coinCost = COMP_COST * userIdol.lv * selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Count;
			GameObject.Find ("PowerUp").transform.FindChild ("member_powerUp").FindChild ("Label_coin").GetComponent<UILabel> ().text = "必要なコイン "+coinCost.ToString();
		}
	}

	private void selectBaseIdol(GameObject obj)
	{

		// The sort window is parked off screen whenever the base or the partners have been chosen.
		if (GameObject.Find ("SortWindow") != null) {
			GameObject.Find ("SortWindow").transform.localPosition = new Vector3(-3000f, 0f, -400f);
		}


		if (modeType == ModeTypeEnum.Comp) {
			GameObject.Find ("SelectButtonWindow").transform.localPosition = new Vector3(1000f, -285f, -100f);
			// The return button and a null object both just slide back; an idolId of 0 leaves the
			// base unchanged.
			if (obj != null && obj.name != "Button_return") {
				Debug.Log ("obj:"+obj.name);
				UserIdol userIdol = obj.GetComponent<IdolStatus>().userIdol;
				if (userIdol.idolId != 0) {
					updateCompBaseIdol (userIdol);
				}
			}

			SceneManager.slideWindow (nowMenuWindow, powerUpWindow);
			isMenuList = false;
			nowMenuWindow = powerUpWindow;

		} else if (modeType == ModeTypeEnum.UpGrade) {
			//	filmSpecial check
			isMemberUpGarde = false;

			//	リストのバックアップを取る
			List<UserIdol> userBackUp = new List<UserIdol>();
			foreach (UserIdol backUpUserIdol in DataManager.userIdolList) {
				userBackUp.Add(backUpUserIdol);
			}




			//	素材で選んだアイドル
			UserIdol motoUserIdol = obj.GetComponent<IdolStatus>().userIdol;
			Idol motoIdol = DataManager.getIdolData (motoUserIdol.idolId);

			// The selection sent to the server is ordered as follows: [0] the base user idol id,
			// [1] the id of the upgrade entry, then one user idol id per owned material.
			// completeUpGradeFriend relies on the base being at index 0.
			selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Add (motoUserIdol.id);

			Debug.Log ("★upgrade Id:"+motoIdol.idolUpgradeList[0].id);
			Debug.Log ("★LIST Id0:"+selectWindow.GetComponent<MemberListManager>().selectUserIdolList[0]);
			selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Add ((long)motoIdol.idolUpgradeList[0].id);


			// necessaryCount becomes the highest numbered non-zero target. For example, targets
			// 1–3 set and targets 4–5 zero give 3.
			int necessaryCount = 0;


			// Reset here because each owned material found by setUpgradeUserIdolPanel adds 1.
			myCount = 0;

			if (motoIdol.idolUpgradeList [0].targetIdolId1 != 0) {
				necessaryCount = 1;
			}
			if (motoIdol.idolUpgradeList [0].targetIdolId2 != 0) {
				necessaryCount = 2;
			}
			if (motoIdol.idolUpgradeList [0].targetIdolId3 != 0) {
				necessaryCount = 3;
			}
			if (motoIdol.idolUpgradeList [0].targetIdolId4 != 0) {
				necessaryCount = 4;
			}
			if (motoIdol.idolUpgradeList [0].targetIdolId5 != 0) {
				necessaryCount = 5;
			}
			Debug.Log ("necessaryCount :" + necessaryCount);


			Transform member = GameObject.Find ("member_upGrade").transform.FindChild ("Member0");
			GameObject.Find ("SelectUnitWindow").GetComponent<SetSelectUnitWindow> ().setIdolStatusWindow (motoUserIdol, member.gameObject);

			member.FindChild ("Back").FindChild ("Chara_status").GetComponent<IdolStatus>().userIdol = motoUserIdol;


			// The preview of the upgraded form is a fresh UserIdol at level 1 and skill level 1,
			// used for display only.
			Idol upDateIdol = DataManager.getIdolData (motoIdol.idolUpgradeList [0].toIdolId);
			member = GameObject.Find ("member_upGrade").transform.FindChild ("MemberUpGrade");

			// The upgrade price comes from the upgrade entry itself, not from COMP_COST.
			int coinCost = motoIdol.idolUpgradeList[0].coinPrice;
			GameObject.Find ("UpGrade").transform.FindChild ("Label_coin").GetComponent<UILabel> ().text = "必要なコイン "+coinCost.ToString();

			UserIdol userIdol = new UserIdol ();
			userIdol.lv = 1;
			userIdol.skillLv = 1;
			userIdol.idolId = upDateIdol.id;

			member.FindChild ("Back").FindChild ("Chara_status").GetComponent<IdolStatus>().userIdol = userIdol;

			GameObject.Find ("SelectUnitWindow").GetComponent<SetSelectUnitWindow> ().setIdolStatusWindow (userIdol, member.gameObject);

			//	特訓に必要なアイドル
			member = GameObject.Find ("member_upGrade").transform.FindChild ("Member1");
			if (motoIdol.idolUpgradeList [0].targetIdolId1 != 0) {
				Idol idolSet = DataManager.getIdolData (motoIdol.idolUpgradeList [0].targetIdolId1);
				setUpgradeUserIdolPanel (member, idolSet);
			}else {
				unSetUpgradeUserIdolPanel (member);
			}

			member = GameObject.Find ("member_upGrade").transform.FindChild ("Member2");
			if (motoIdol.idolUpgradeList [0].targetIdolId2 != 0) {
				Idol idolSet = DataManager.getIdolData (motoIdol.idolUpgradeList [0].targetIdolId2);
				setUpgradeUserIdolPanel (member, idolSet);
			}else {
				unSetUpgradeUserIdolPanel (member);
			}

			member = GameObject.Find ("member_upGrade").transform.FindChild ("Member3");
			if (motoIdol.idolUpgradeList [0].targetIdolId3 != 0) {
				Idol idolSet = DataManager.getIdolData (motoIdol.idolUpgradeList [0].targetIdolId3);
				setUpgradeUserIdolPanel (member, idolSet);
			}else {
				unSetUpgradeUserIdolPanel (member);
			}

			member = GameObject.Find ("member_upGrade").transform.FindChild ("Member4");
			if (motoIdol.idolUpgradeList [0].targetIdolId4 != 0) {
				Idol idolSet = DataManager.getIdolData (motoIdol.idolUpgradeList [0].targetIdolId4);
				setUpgradeUserIdolPanel (member, idolSet);
			}else {
				unSetUpgradeUserIdolPanel (member);
			}

			member = GameObject.Find ("member_upGrade").transform.FindChild ("Member5");
			if (motoIdol.idolUpgradeList [0].targetIdolId5 != 0) {
				Idol idolSet = DataManager.getIdolData (motoIdol.idolUpgradeList [0].targetIdolId5);
				setUpgradeUserIdolPanel (member, idolSet);
			}else {
				unSetUpgradeUserIdolPanel (member);
			}


			GameObject button = GameObject.Find ("member_upGrade").transform.FindChild ("Button").gameObject;
			// The checks run in a fixed order and the first failing one sets the caption: missing
			// materials, idol level below reqLv, player level below reqPlayerLv, then a material
			// that is in a group. For example, myCount 2 against 3 needed disables the button with
			// the shortage text, whatever the levels are.
			if (necessaryCount != myCount) {
				button.GetComponent<UIButton> ().isEnabled = false;
				button.transform.FindChild ("Label2").GetComponent<UILabel>().enabled = true;
				button.transform.FindChild ("Label2").GetComponent<UILabel>().text = "進化特訓に必要なアイドルが不足しています";
			} else if(motoUserIdol.lv < motoIdol.idolUpgradeList [0].reqLv) {
				button.GetComponent<UIButton> ().isEnabled = false;
				button.transform.FindChild ("Label2").GetComponent<UILabel>().enabled = true;
				button.transform.FindChild ("Label2").GetComponent<UILabel>().text = "アイドルのLvが不足しています";
			} else if(DataManager.myUser.lv < motoIdol.idolUpgradeList [0].reqPlayerLv) {
				button.GetComponent<UIButton> ().isEnabled = false;
				button.transform.FindChild ("Label2").GetComponent<UILabel>().enabled = true;
				button.transform.FindChild ("Label2").GetComponent<UILabel>().text = "プレイヤーLvが不足しています";
			} else if(isMemberUpGarde) {
				button.GetComponent<UIButton> ().isEnabled = false;
				button.transform.FindChild ("Label2").GetComponent<UILabel>().enabled = true;
				button.transform.FindChild ("Label2").GetComponent<UILabel>().text = "素材がグループ選択中です";
			} else {
				button.GetComponent<UIButton> ().isEnabled = true;
				button.transform.FindChild ("Label2").GetComponent<UILabel>().enabled = false;
			}

			Debug.Log ("backupList:" + userBackUp.Count);
			Debug.Log ("DataManagerList:" + DataManager.userIdolList.Count);
			// Puts back the idol list that setUpgradeUserIdolPanel reduced.
			DataManager.userIdolList = userBackUp;
			SceneManager.slideWindow (nowMenuWindow, upGradeWindow);
			isMenuList = false;
			nowMenuWindow = upGradeWindow;

		}



	}

	private void setUpgradeUserIdolPanel(Transform member2,Idol idolSet)
	{
		member2.FindChild ("Button").gameObject.SetActive (true);
		Transform member = member2.FindChild ("Button");

		member.FindChild ("Sprite_chara").GetComponentInChildren<UISprite> ().atlas = atlasmanager.setAtlas (idolSet.atlasNo);
		// The icon name is the idol id padded to 8 digits, so id 1234 gives "icon_00001234".
		member.FindChild ("Sprite_chara").GetComponent<UISprite>().spriteName = "icon_"+idolSet.id.ToString().PadLeft(8,'0');
		member.FindChild ("Sprite_frame").GetComponent<UISprite> ().spriteName = atlasmanager.serElementFrameName(idolSet.getElementLabel());
		member.FindChild ("Sprite_frame_back").GetComponent<UISprite> ().spriteName = atlasmanager.serElementFrameName(idolSet.getElementLabel())+"_back";
		member.FindChild ("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star"+idolSet.rare.ToString();
		// The rarity bar width is rare × 20, so rare 3 gives 60 × 20.
		member.FindChild ("Sprite_rare").transform.localScale = new Vector3(idolSet.rare*20f, 20f, 1f);



		UserIdol motoUserIdol = DataManager.getUseridolDataFromIdolId ((long)idolSet.id);

		// An owned match counts towards myCount, adds its id to the selection and opens its detail
		// view when tapped. An unowned target is drawn grey, and its cleared target makes taps do
		// nothing.
		if (motoUserIdol != null) {
			myCount ++;
			member.FindChild ("Sprite_chara").GetComponent<UISprite> ().color = Color.white;
			selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Add (motoUserIdol.id);
			Debug.Log ("★LIST Id1:"+motoUserIdol.id);
			member.FindChild ("Label_lv").GetComponent<UILabel>().text = "LV " + motoUserIdol.lv.ToString();
			member2.GetComponent<IdolStatus>().userIdol = motoUserIdol;

			// A material that is selected in a group gets the team icon and sets isMemberUpGarde,
			// which disables the upgrade button.
			if(motoUserIdol.selected) {
				member.FindChild ("Sprite_new").GetComponent<UISprite>().enabled = true;
				member.FindChild ("Sprite_new").GetComponent<UISprite>().spriteName = "icon_team";
				member.FindChild ("Sprite_new").GetComponent<UISprite>().MakePixelPerfect();
				isMemberUpGarde = true;
				GameObject button = GameObject.Find ("member_upGrade").transform.FindChild ("Button").gameObject;
			} else {
				member.FindChild ("Sprite_new").GetComponent<UISprite>().enabled = false;
			}
			// Removed from DataManager.userIdolList until selectBaseIdol restores the backup.
			DataManager.userIdolList.Remove (motoUserIdol);
			member2.GetComponent<UIButtonMessage> ().target = this.gameObject;
			member2.GetComponent<UIButtonMessage> ().functionName = "selectIdolItem";
		} else {
			member.FindChild ("Sprite_new").GetComponent<UISprite>().enabled = false;
			member.FindChild ("Sprite_chara").GetComponent<UISprite> ().color = Color.gray;
			member.FindChild ("Label_lv").GetComponent<UILabel> ().text = string.Empty;
			member2.GetComponent<UIButtonMessage> ().target = null;
		}


	}

	private void unSetUpgradeUserIdolPanel(Transform member2)
	{
		member2.FindChild ("Button").gameObject.SetActive (false);
	}

		


	//	アイドル強化ボタン
	public void pushIdolComp()
	{

		// Reads the base idol once and keeps it in beforeCompIdol for getExpAnimation.
		beforeCompIdol = DataManager.getUseridolData (selectWindow.GetComponent<MemberListManager>().selectBaseUserIdolId);
		Idol idol = DataManager.getIdolData (beforeCompIdol.idolId);
		Debug.Log ("LV:"+beforeCompIdol.lv+" vs "+idol.idolLvList.Count);
		// Stops only when nothing can grow any more: maximum level together with either no skill
		// or the maximum skill level. For example, level 50 of 50 with skill level 3 of 5 goes on
		// to the check.
		if(beforeCompIdol.lv == idol.idolLvList.Count) {
			Debug.Log ("idol:"+beforeCompIdol.idolId);
			if(idol.skill != null) {
				if(beforeCompIdol.skillLv == idol.skill.skillLvList.Count) {
					Debug.Log ("SKILL LV:"+beforeCompIdol.skillLv+" vs "+idol.skill.skillLvList.Count);
					GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("これ以上特訓できません");
				} else {
					pushIdolCompCheck();
				}
			} else {
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("これ以上特訓できません");
			}
		} else {
			pushIdolCompCheck();
		}
	}
	//	アイドル強化ボタン
	public void pushIdolCompCheck()
	{
		// At least one partner is required.
		if (selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Count > 0) {

			//	チュートリアル用
			if (PlayerPrefs.GetInt (PlayerPrefsManager.OFFICE_POWERUP_MESSAGE2) == 0) {
				GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic [3800]);
				PlayerPrefs.SetInt (PlayerPrefsManager.OFFICE_POWERUP_MESSAGE2, 1);
			} else {
				List<long> compUserIdList = new List<long> ();

				Debug.Log ("selectBaseUserIdolId:" + selectWindow.GetComponent<MemberListManager> ().selectBaseUserIdolId);
				// The request list holds the base id first, followed by every partner id in
				// selection order.
				compUserIdList.Add (selectWindow.GetComponent<MemberListManager> ().selectBaseUserIdolId);

				foreach (long id in selectWindow.GetComponent<MemberListManager> ().selectUserIdolList) {
					compUserIdList.Add (id);
				}

				//	じっこう
				SendMessage ("connectIdolComp", compUserIdList);
			}
		} else {
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("パートナーを選んでください");
		}
	}

	//	アイドル強化完了処理
	private void onCompleteIdolComp(idol.response.idol.IdolResponse res)
	{
		Debug.Log ("onCompleteIdolComp");
		// Reads the base before branching, so it is looked up whether the request succeeded or
		// not.
		UserIdol userIdol = DataManager.getUseridolData (selectWindow.GetComponent<MemberListManager> ().selectBaseUserIdolId);
		Debug.Log ("userIdol:"+userIdol.id);

		if (res.success) {
			//	power up list back
			powerUpWindow.transform.localPosition = powerUpWindow.transform.localPosition + new Vector3(-800f, 0f, 0f);
			removeAllPartnerIdol ();


			//	get result 設定
			GameObject.Find("GetLabel").GetComponent<UISprite>().spriteName = "success_"+res.resultType;
			GameObject.Find("GetLabel").GetComponent<UISprite>().MakePixelPerfect();


			// The server's plusEx replaces the local estimate from updateGetEx, and
			// getExpAnimation spends this value.
			getExp = res.plusEx;
			Debug.Log ("getExp2:"+getExp);

			GameObject uiGrid = powerUpWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
			foreach (Transform child in uiGrid.transform) {
				Destroy (child.gameObject);
			}

			// Kept for getExpAnimation and endPoweup, which run after this callback has returned.
			idolresponse = res;
			GameObject.Find ("Header").transform.FindChild ("Label_coin").GetComponent<UILabel>().text = DataManager.myUser.coin.ToString();
			GameObject.Find ("PowerUp").transform.FindChild ("member_powerUp").FindChild ("Label_coin").GetComponent<UILabel> ().text = "必要なコイン 0";
			GameObject.Find ("PowerUp").transform.FindChild ("member_powerUp").FindChild ("Member0").FindChild ("Label_getExp").GetComponent<UILabel> ().text = "得られるEXP 0";

			UserIdol beforeItem = userIdol;
			selectWindow.GetComponent<MemberListManager>().selectUserIdolList = new List<long>();

			// When the server reports a level-up, loadVoice fetches a voice before the animation
			// starts; otherwise the animation starts at once.
			if (res.levelUpUserIdol != null) {
				loadVoice (DataManager.getIdolData (res.levelUpUserIdol.idolId).idolVoiceList, beforeItem);


			} else {
				powerUpAnimation(beforeItem,null);
			}

		} else {
			if(res.noCoin) {
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("コインが足りません");
			} else {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("強化特訓できませんでした");
			}
		}
	}

	public void resultCompAnimation()
	{
		// In Comp mode the base slot moves 800 to the right, relative to its current x, before the
		// exp counting starts. In UpGrade mode the upgraded idol's detail view opens and is told
		// to return to the upgrade window.
		if (modeType == ModeTypeEnum.Comp) {
			powerUpWindow.transform.FindChild ("member_powerUp").FindChild ("Member0").transform.localPosition = powerUpWindow.transform.FindChild ("member_powerUp").FindChild ("Member0").transform.localPosition + new Vector3 (800f, 0, 0f);
			StartCoroutine ("getExpAnimation");
		} else if (modeType == ModeTypeEnum.UpGrade) {
			SceneManager.viewIdolData (upGradeIdol);
			GameObject.Find ("IdolDataWindow").GetComponent<IdolStatusManager> ().isBackGradeUpWindow = true;
		}
	}

	public void backLevelUp()
	{
		// isLevelUp makes this run once per endPoweup. It moves the base slot 800 to the left,
		// undoing the shift from resultCompAnimation.
		if (isLevelUp) {
			isLevelUp = false;
			powerUpWindow.transform.FindChild ("member_powerUp").FindChild ("Member0").transform.localPosition = powerUpWindow.transform.FindChild ("member_powerUp").FindChild ("Member0").transform.localPosition + new Vector3 (-800f, 0, 0f);
			SceneManager.slideBackWindow (null, powerUpWindow);
		}
	}

	public void endPoweup()
	{
		//	元に戻す
		GameObject.Find ("Slider_getExp").GetComponent<UISlider>().sliderValue = 0f;
		getExp = 0;

		// The base is re-read from DataManager unless the server returned a levelled-up idol,
		// which then becomes the new base.
		UserIdol userIdol = DataManager.getUseridolData (selectWindow.GetComponent<MemberListManager>().selectBaseUserIdolId);
		if (idolresponse.levelUpUserIdol == null) {
			Debug.Log ("no lv up");
		} else {
			Debug.Log ("lv up");
			userIdol = idolresponse.levelUpUserIdol;
			selectWindow.GetComponent<MemberListManager>().selectBaseUserIdolId = userIdol.id;
		}
		Idol idol = DataManager.getIdolData (userIdol.idolId);

		// At maximum level the exp is forced to 0, so the bar and labels show a full level.
		if (idol.idolLvList.Count <= userIdol.lv) {
			userIdol.ex = 0;
		}

		updateCompBaseIdol (userIdol);

		Transform member = GameObject.Find ("member_powerUp").transform.FindChild ("Member0");
		
		// Copies the stored log onto the idol object shown in the base slot.
		member.FindChild ("Back").FindChild ("Chara_status").GetComponent<IdolStatus> ().userIdol.userLogIdol = DataManager.getUseridolData (userIdol.id).userLogIdol;
		Debug.Log ("Log Update:" + member.FindChild ("Back").FindChild ("Chara_status").GetComponent<IdolStatus> ().userIdol.userLogIdol.bestLv);
		Debug.Log ("target userIdol:" + userIdol.id);
		Debug.Log ("target userIdol LV " + userIdol.lv);
		Debug.Log ("target userIdol EX " + userIdol.ex);


		selectWindow.GetComponent<MemberListManager>().selectBaseUserIdolId = userIdol.id;

		// Arms backLevelUp.
		isLevelUp = true;

	}

	private IEnumerator getExpAnimation()
	{

		// Animates on beforeCompIdol itself, so its lv and ex change as the bars move.
		UserIdol userIdol = beforeCompIdol;
		Idol idol = DataManager.getIdolData (userIdol.idolId);


		// Taps on the base are disabled until the animation finishes.
		powerUpWindow.transform.FindChild ("member_powerUp").FindChild ("Member0").FindChild ("Back").FindChild ("Chara_status").GetComponent<UIButtonMessage> ().enabled = false;

		UILabel LvLabel = powerUpWindow.transform.FindChild ("member_powerUp").FindChild ("Member0").FindChild ("Label_lv").GetComponent<UILabel> ();

		UILabel Label_nextLv = GameObject.Find ("Label_nextExp").GetComponent<UILabel> ();

		UILabel Label_exp = GameObject.Find ("member_powerUp").transform.FindChild ("Member0").transform.FindChild ("Label_exp").GetComponent<UILabel> ();

		UISlider slider = GameObject.Find ("Slider_exp").GetComponent<UISlider> ();
		GameObject.Find ("Slider_getExp").GetComponent<UISlider> ().sliderValue = 0f;

		LvLabel.text = userIdol.lv.ToString() + "/" + idol.idolLvList.Count;

		// Chooses a step count so that one step is not larger than a whole level. countValue
		// doubles while getExp / countValue is greater than nextEx. Example: getExp 30000 and
		// nextEx 200 give 600 > 200, so 100, then 300 > 200, so 200, then 150, where it stops at
		// 200 steps. At maximum level no doubling happens and 50 is kept.
		int countValue = 50;

		if (idol.idolLvList.Count > userIdol.lv) {
			for (int i = 0; i < 100; i++) {
				if (getExp / countValue > idol.idolLvList [userIdol.lv - 1].nextEx) {
					countValue *= 2;
					Debug.Log ("** lv count *2:" + countValue);
				}
			}
		}
		int countExp = 0;

		// Integer division drops the remainder, so it is added up front. Example: getExp 120 over
		// 50 steps adds 20 first and then 50 × 2 = 100, which totals 120.
		int amari = getExp % countValue;
		if (amari != 0) {
			countExp += amari;
			userIdol.ex += amari;
		}
		for (int i = 0; i < countValue; i++) {
				
			countExp += getExp / countValue;
			userIdol.ex += getExp / countValue;

			if (idol.idolLvList.Count <= userIdol.lv) {
				Label_nextLv.text = "LV MAX";
				Label_exp.text = "現在の経験値 0";
				userIdol.ex = 0;
				slider.sliderValue = 1;
			} else {

				Label_nextLv.text = "次のレベルまで " + (idol.idolLvList [userIdol.lv - 1].nextEx - userIdol.ex).ToString ();
				Label_exp.text = "現在の経験値 " + userIdol.ex;
				slider.sliderValue = (float)userIdol.ex / (float)idol.idolLvList [userIdol.lv - 1].nextEx;
			}

			// A full bar before maximum level raises lv by 1 and restarts ex at 0, so the surplus
			// of that step is not carried into the next level.
			if (slider.sliderValue >= 1 && idol.idolLvList.Count > userIdol.lv) {
				userIdol.lv++;
				LvLabel.text = userIdol.lv.ToString () + "/" + idol.idolLvList.Count;

				countExp = 0;
				userIdol.ex = 0;
				slider.sliderValue = 0f;


				if (idol.idolLvList.Count <= userIdol.lv) {
					Label_nextLv.text = "LV MAX";
					break;
				} else {
					Label_nextLv.text = "次のレベルまで " + (idol.idolLvList [userIdol.lv - 1].nextEx - countExp).ToString ();

					//	ボイス
					VoiceManager vm = GameObject.Find ("LoadingWindow").GetComponent<VoiceManager>();

					GameObject.Find ("LevelUpEffect_office").GetComponent<EffectManager>().PlayAnimation (0);
					// isStart makes the cached voice play only on the first level-up; the sound
					// effect plays on every level-up.
					if( vm != null && !vm.isStart) {
						vm.isStart = true;
						NGUITools.PlaySound (vm.voiceClip,DataManager.VOICE_VOLUME);
					}

					NGUITools.PlaySound (levelUpSE, DataManager.SE_VOLUME);
				}
			}

			// About 0.01 seconds per step, so 50 steps take roughly half a second or more.
			yield return new WaitForSeconds (0.01f);
		}

		if (idolresponse.levelUpUserIdol != null) {
			// スキルレベルアップ演出
			int skillLvUpCount = idolresponse.levelUpUserIdol.skillLv - userIdol.skillLv;

			Debug.Log ("Skill lv up:" + skillLvUpCount);

			for(int i = 0; i < skillLvUpCount; i++) {
				//	レベルアップエフェクト
				NGUITools.PlaySound (levelUpSE, DataManager.SE_VOLUME);
				GameObject.Find ("SkillLevelUpEffect_office").GetComponent<EffectManager>().PlayAnimation (0);
				yield return new WaitForSeconds (0.3f);
			}
		}

		// Taps on the base work again before endPoweup refreshes the base slot.
		powerUpWindow.transform.FindChild ("member_powerUp").FindChild ("Member0").FindChild ("Back").FindChild ("Chara_status").GetComponent<UIButtonMessage> ().enabled = true;
		endPoweup ();
	}



	//	アイドル強化ボタン
	public void pushIdolGradeUp()
	{

		//	チュートリアル用
		if (PlayerPrefs.GetInt (PlayerPrefsManager.OFFICE_GRADEUP_MESSAGE2) == 0) {
			GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic [4000]);
			PlayerPrefs.SetInt (PlayerPrefsManager.OFFICE_GRADEUP_MESSAGE2, 1);
		} else {
			Debug.Log ("selectUserIdolList:" + selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Count);

			foreach (long id in selectWindow.GetComponent<MemberListManager>().selectUserIdolList) {
				Debug.Log ("id:"+id);
			}
			// Sends the selection built in selectBaseIdol (base, upgrade entry, materials) to
			// connectIdolUpGrade on this GameObject.
			SendMessage ("connectIdolUpGrade",selectWindow.GetComponent<MemberListManager>().selectUserIdolList);
		}
	}

	//　進化特訓完了処理
	private void completeUpGradeFriend(idol.response.idol.IdolResponse res)
	{
		Debug.Log ("onCompleteIdolUpGrade");
		Debug.Log ("userIdolId:"+selectWindow.GetComponent<MemberListManager>().selectUserIdolList[0]);
		if (res.success) {


			GameObject button = GameObject.Find ("member_upGrade").transform.FindChild ("Button").gameObject;
			button.GetComponent<UIButton>().isEnabled = false;

			//	get result 設定
			GameObject.Find("GetLabel").GetComponent<UISprite>().spriteName = "bt";
			GameObject.Find("GetLabel").GetComponent<UISprite>().MakePixelPerfect();


			// Hides the material buttons after a successful upgrade.
			removeAllUpGrade ();

			GameObject.Find ("Header").transform.FindChild ("Label_coin").GetComponent<UILabel>().text = DataManager.myUser.coin.ToString();


			Debug.Log ("grade up");

			//	リスト入れ替え
			upGradeIdol = res.upgradeUserIdol;


			Transform member = GameObject.Find ("member_upGrade").transform.FindChild("Member0");
			UserIdol userIdol = member.FindChild("Back").FindChild("Chara_status").GetComponent<IdolStatus>().userIdol;

			// The animation receives the pre-upgrade idol stored on Member0 and the upgraded one.
			powerUpAnimation(userIdol,upGradeIdol);

			// Updates the group slots with the upgrade result. For each selected id, every team is
			// scanned slot by slot. A match at index 0, the base, gets the upgraded object while
			// its id field is left as it is; a match at any later index clears the slot. Example:
			// base 500 in team 2 slot 1 is swapped, and material 700 in team 1 slot 3 becomes
			// empty.
			int itemCount = 0;
			int teamNo = 0;
			foreach(long item in selectWindow.GetComponent<MemberListManager>().selectUserIdolList) {
					foreach (UserTeam userTeam in DataManager.userTeamList) {
						Debug.Log(itemCount+"番目");
						Debug.Log ("userTeam.userIdolId1:" + userTeam.userIdolId1 +" vs  item:"+item + " team:" + teamNo);
						if (userTeam.userIdolId1 == item) {
							if(itemCount == 0) {
								DataManager.userTeamList[teamNo].userIdol1 = upGradeIdol;
								Debug.Log("replace");
							} else {
								Debug.Log("remove:"+DataManager.userTeamList[teamNo].userIdol1);
								DataManager.userTeamList[teamNo].userIdol1 = null;
								DataManager.userTeamList[teamNo].userIdolId1 = 0;

							}
						}
						
						Debug.Log ("userTeam.userIdolId2:" + userTeam.userIdolId2 +" vs  item:"+item + " team:" + teamNo);
						if (userTeam.userIdolId2 == item) {
							if(itemCount == 0) {
								DataManager.userTeamList[teamNo].userIdol2 = upGradeIdol;
								Debug.Log("replace");
							} else {
								Debug.Log("remove:"+DataManager.userTeamList[teamNo].userIdol2);
								DataManager.userTeamList[teamNo].userIdol2 = null;
								DataManager.userTeamList[teamNo].userIdolId2 = 0;

							}
						}
						
						Debug.Log ("userTeam.userIdolId3:" + userTeam.userIdolId3 +" vs  item:"+item + " team:" + teamNo);
						if (userTeam.userIdolId3 == item) {
							if(itemCount == 0) {
								DataManager.userTeamList[teamNo].userIdol3 = upGradeIdol;
								Debug.Log("replace");
							} else {
								Debug.Log("remove:"+DataManager.userTeamList[teamNo].userIdol3);
								DataManager.userTeamList[teamNo].userIdol3 = null;
								DataManager.userTeamList[teamNo].userIdolId3 = 0;
							}
						}
						
						Debug.Log ("userTeam.userIdolId4:" + userTeam.userIdolId4 +" vs  item:"+item + " team:" + teamNo);
						if (userTeam.userIdolId4 == item) {
							if(itemCount == 0) {
								DataManager.userTeamList[teamNo].userIdol4 = upGradeIdol;
								Debug.Log("replace");
							} else {
								Debug.Log("remove:"+DataManager.userTeamList[teamNo].userIdol4);
								DataManager.userTeamList[teamNo].userIdol4 = null;
								DataManager.userTeamList[teamNo].userIdolId4 = 0;
							}
						}
						
						teamNo++;
					}
					
					itemCount ++;
					// The team counter restarts for the next selected id.
					teamNo = 0;
			}
			// Redraws every team from the edited list, then clears the selection.
			setUserTeamList ();

			selectWindow.GetComponent<MemberListManager>().selectUserIdolList = new List<long> ();

		} else {
			// Failure messages are picked in the order noLv, noCoin, noMaterial, then a generic
			// error.
			if (res.noLv) {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("進化特訓させるアイドルの\nレベルが足りません");
			} else if (res.noCoin) {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("コインが足りません");
			} else if (res.noMaterial) {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("素材が足りません");
			} else {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("エラーです");
			}
		}
	}




	public void returnStatus()
	{
		selectWindow.SendMessage ("setActiveAllIcon", true);
	}

	private void selectIdolItem(GameObject selectIdolObj)
	{
		SceneManager.viewIdolData(selectIdolObj.GetComponent<IdolStatus> ().userIdol);
	}


	// ソートボタン&ESSボタン

	private void PushSort()
	{

		GameObject sortWindow = GameObject.Find ("SortWindow");
		// The sort window counts as closed when its x is below -100, so it opens in that case and
		// closes otherwise. The list icons and the enter/reset buttons are disabled while it is
		// open.
		if (sortWindow.transform.localPosition.x < -100) {

			SceneManager.slideWindow(null,sortWindow);
			selectWindow.SendMessage ("setActiveAllIcon", false);

			GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_enter").GetComponent<UIButton>().isEnabled = false;
			GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_resetList").GetComponent<UIButton>().isEnabled = false;
		} else {
			SceneManager.slideWindow(sortWindow,null);
			selectWindow.SendMessage ("setActiveAllIcon", true);
			GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_enter").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_resetList").GetComponent<UIButton>().isEnabled = true;
		}
	}

	private void PushSortItem(GameObject obj)
	{
		// Applies the tapped sort type, closes the window and rebuilds the list with the current
		// selectFunctionName, so taps keep calling the same handler after sorting.
		selectWindow.GetComponent<MemberListManager>().nowSelectType = obj.GetComponent<TypeStatus>().sortType;

		SceneManager.slideWindow(GameObject.Find ("SortWindow"),null);
		selectWindow.SendMessage ("setActiveAllIcon", true);
		selectWindow.SendMessage ("setIdolItem", selectWindow.GetComponent<MemberListManager>().selectFunctionName);
		GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_enter").GetComponent<UIButton>().isEnabled = true;
		GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_resetList").GetComponent<UIButton>().isEnabled = true;
	}


	//	決定ボタンを押したときの処理　power up と sell
	private void PushEnterButton()
	{
		//	選択ボタンを定位置に戻す
		if (GameObject.Find ("SelectButtonWindow") != null) {
			// The select buttons are parked off screen in every mode, and Sell mode then brings
			// them back.
			GameObject.Find ("SelectButtonWindow").transform.localPosition = new Vector3(1000f, -285f, -100f);
		}

		//	パワーアップ
		if (modeType == ModeTypeEnum.Comp) {

			// Rebuilds the partner grid from the selection. Ids of 0 or less are skipped, and each
			// new item routes its taps to this object.
			GameObject uiGrid = powerUpWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
			foreach (Transform child in uiGrid.transform) {
				Destroy (child.gameObject);
			}

			UIGrid grid = uiGrid.GetComponent<UIGrid> ();
			// Set now and again one frame later in rePositonList, once the destroyed children are
			// really gone.
			grid.repositionNow = true;

			foreach (long id in selectWindow.GetComponent<MemberListManager>().selectUserIdolList) {
				if (id > 0) {
					UserIdol userIdol = DataManager.getUseridolData (id);
					Idol idol = DataManager.getIdolData (userIdol.idolId);
					GameObject item = (GameObject)Instantiate (idolItem);
					item.transform.parent = uiGrid.transform;
					item.transform.localPosition = new Vector3 (0f, 0f, 0f);
					item.transform.localScale = new Vector3 (1f, 1f, 1f);

					// Child 0 of the item prefab holds the sprites and labels; the icon name uses
					// the id padded to 8 digits, as elsewhere.
					item.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponentInChildren<UISprite> ().atlas = atlasmanager.setAtlas (idol.atlasNo);
					item.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().spriteName = "icon_" + idol.id.ToString().PadLeft(8, '0');
					item.transform.GetChild (0).FindChild ("Sprite_frame").gameObject.GetComponent<UISprite> ().spriteName = atlasmanager.serElementFrameName(idol.getElementLabel());
					item.transform.GetChild (0).FindChild ("Sprite_frame_back").gameObject.GetComponent<UISprite> ().spriteName = atlasmanager.serElementFrameName(idol.getElementLabel())+"_back";
					item.transform.GetChild (0).FindChild ("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star"+idol.rare.ToString();
					item.transform.GetChild (0).FindChild ("Sprite_rare").transform.localScale = new Vector3((float)(idol.rare*20), 20f, 1f);
					item.transform.GetChild (0).FindChild ("Label_lv").GetComponent<UILabel> ().text = "LV " + userIdol.lv.ToString () + "/" + idol.idolLvList.Count;
					item.GetComponent<IdolStatus> ().userIdol = userIdol;
					item.GetComponent<UIButtonMessage> ().target = this.gameObject;
				}
			}

			// The coroutine is started by name and receives the grid as its argument.
			StartCoroutine("rePositonList",uiGrid);
			// The exp and coin estimate is recomputed for the new selection before the power-up
			// window slides in.
			updateGetEx ();

			SceneManager.slideWindow (nowMenuWindow, powerUpWindow);
			isMenuList = false;
			nowMenuWindow = powerUpWindow;
			// 移籍
		} else if (modeType == ModeTypeEnum.Sell) {
			Debug.Log ("PushSell");
			//	選択ボタンを定位置に戻す
			GameObject.Find ("SelectButtonWindow").transform.localPosition = new Vector3(0f, -285f, -100f);
			GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_enter").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find ("SelectButtonWindow").transform.FindChild ("Button_resetList").GetComponent<UIButton>().isEnabled = true;

			// With at least one idol chosen, a yes/no dialog shows sellPrice and calls
			// selectSellItem or noSelectSellItem on this object.
			if (selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Count > 0) {
				int sellPrice = selectWindow.GetComponent<MemberListManager> ().sellPrice;
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviYesNoWindow ("移籍してよろしいでしょうか？\n\n合計 " + sellPrice + "コイン", this.gameObject, "selectSellItem", "noSelectSellItem");

			} else {
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("移籍するアイドルを\n選んでください");
			}
		}
	}


	private void updateGetEx()
	{

		// Sums the exp of every partner. A partner of the same element as the base gives
		// (int)(makeEx × COMP_SAME_ELEMENT_RATET), any other gives makeEx. Example: 150 of the
		// same element gives 225, plus another partner with 100, for 325.
		int coinCost = 0;
		getExp = 0;
		UserIdol motoIdol = DataManager.getUseridolData (selectWindow.GetComponent<MemberListManager>().selectBaseUserIdolId);
		Idol idol = DataManager.getIdolData (motoIdol.idolId);
		foreach (long id in selectWindow.GetComponent<MemberListManager>().selectUserIdolList) {
			if (id > 0) {
				UserIdol userIdol = DataManager.getUseridolData (id);
				Idol targetIdol = DataManager.getIdolData (userIdol.idolId);
				Debug.Log ("get exp:" + getExp);
				if (targetIdol.element == idol.element) {
					getExp += (int)(targetIdol.idolLvList [userIdol.lv - 1].makeEx * COMP_SAME_ELEMENT_RATET); 
				}else {
					getExp += targetIdol.idolLvList [userIdol.lv - 1].makeEx;
				}
			}
			// The coin cost counts every entry in the list, skipped ids included.
			coinCost = COMP_COST * motoIdol.lv * selectWindow.GetComponent<MemberListManager>().selectUserIdolList.Count;
			// The labels and the bar are written inside the loop, so an empty selection leaves
			// them showing their previous text.
			GameObject.Find ("PowerUp").transform.FindChild ("member_powerUp").FindChild ("Label_coin").GetComponent<UILabel> ().text = "必要なコイン "+coinCost.ToString();
			GameObject.Find ("PowerUp").transform.FindChild ("member_powerUp").FindChild ("Member0").FindChild ("Label_getExp").GetComponent<UILabel> ().text = "得られるEXP " + getExp.ToString ();
			GameObject.Find ("Slider_getExp").GetComponent<UISlider> ().sliderValue = (float)(motoIdol.ex+getExp)/ (float)idol.idolLvList [motoIdol.lv - 1].nextEx;
		}

	}

	private IEnumerator rePositonList(GameObject uigrid)
	{
		// Waits one frame so that Destroy has removed the old items. With sorted false the grid
		// keeps hierarchy order rather than sorting by name.
		yield return 0;
		uigrid.GetComponent<UIGrid>().sorted = false;
		uigrid.GetComponent<UIGrid>().repositionNow = true;
	}

	//選択リセットボタン
	private void PushResetList()
	{
		selectWindow.SendMessage ("resetAllSelect");
	}

	private void selectSellItem()
	{
		// The dialog is closed first, then the selected ids are sent to connectIdolSell on this
		// GameObject.
		GameObject.Find ("NaviManager").SendMessage ("closeWindow");
		//	じっこう
		SendMessage ("connectIdolSell", selectWindow.GetComponent<MemberListManager>().selectUserIdolList);				
	}

	private void noSelectSellItem()
	{
		GameObject.Find ("NaviManager").SendMessage ("closeWindow");
	}

	public void completeIdolSell(idol.response.idol.IdolResponse idolResponse)
	{
		Debug.Log ("PcompleteIdolSell");
		if (idolResponse.success) {
			GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("移籍しました");
			DataManager.myUser.coin -= selectWindow.GetComponent<MemberListManager>().sellPrice;

			// The coin animation runs on menuManager with the price from before the reset that
			// follows.
			menuManager.StartCoroutine ("sellCoinAnimation", selectWindow.GetComponent<MemberListManager>().sellPrice);
			selectWindow.GetComponent<MemberListManager>().selectUserIdolList = new List<long>();
			selectWindow.GetComponent<MemberListManager>().sellPrice = 0;
			GameObject.Find ("Label_SellCount").GetComponent<UILabel> ().text = "合計移籍金\n0";

			// The list is rebuilt with "selectBaseIdol" as the tap function name.
			selectWindow.SendMessage ("setIdolItem", "selectBaseIdol");

		} else {
			GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("通信エラーです");
		}
	}
	/// <summary>
	/// アニメーション
	/// </summary>
	/// <param name="userIdol">パワーアップの演出を受けた人</param>
	/// <param name="userIdol2">グレードアップの演出を受けた人</param>
	public void powerUpAnimation(UserIdol userIdol,UserIdol userIdol2)
	{
		Idol beforeIdol = DataManager.getIdolData (userIdol.idolId);


		// Hands the idols to the animation on "Movie". idol2 is only written for an upgrade, so a
		// composition leaves any earlier value there.
		GameObject.Find ("Movie").GetComponent<MenuOfficeAnimation> ().idol = beforeIdol;
		if (userIdol2 != null) {
			Idol newIdol = DataManager.getIdolData (userIdol2.idolId);
			GameObject.Find ("Movie").GetComponent<MenuOfficeAnimation> ().idol2 = newIdol;
		}
		GameObject.Find ("Movie").SendMessage ("startAnimation");
	}


	//音声のキャッシュ処理
	private void loadVoice(List<idol.entity.IdolVoice> idolVoiceList,UserIdol movieIdol)
	{
		//	前の音声オブジェクトを削除
		if (GameObject.Find ("LoadingWindow").GetComponent<VoiceManager> () != null) {
			// Any previous VoiceManager on the loading window is destroyed before a new voice is
			// chosen.
			Destroy (GameObject.Find ("LoadingWindow").GetComponent (typeof(VoiceManager)));
		}



		List<long> cacheIdList = new List<long> ();
		foreach (IdolVoice data in idolVoiceList) {
			// Only voices of type 6 are candidates.
			if (data.type == 6) {
				Debug.Log ("master voice:" + data.masterResourceId);
				cacheIdList.Add (data.masterResourceId);
			}
		}

		if (cacheIdList.Count != 0) {
			// Random.Range with integers excludes the upper bound, so with 3 ids the index is 0, 1
			// or 2.
			long beforeMasterId = UnityEngine.Random.Range (0, cacheIdList.Count);
			beforeMasterId = cacheIdList [(int)beforeMasterId];
			StartCoroutine (DownloadVoice (DataManager.AssetbundleBaseURL + DataManager.masterResourceMap [beforeMasterId].resourcePath, DataManager.masterResourceMap [beforeMasterId].masterVersion, movieIdol ));	
		} else {
			// Without a candidate voice the animation starts right away.
			powerUpAnimation (movieIdol, null);
		}
	}

	//endPowerupに行く前にボイスのキャッシュを完了させてからアニメーション実行
	private IEnumerator DownloadVoice(string url, int version,UserIdol movieIdol)
	{
		// Waits for the download coroutine to finish before reading the bundle.
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url, version);
		if (bundle) {
			// A loaded bundle becomes the voice clip that getExpAnimation plays on the first
			// level-up.
			VoiceManager voice = (VoiceManager)GameObject.Find ("LoadingWindow").AddComponent (typeof(VoiceManager));

			GameObject.Find ("LoadingWindow").GetComponent<VoiceManager> ().voiceClip = (AudioClip)bundle.mainAsset;
			AssetBundleManager.Unload (url, version, false);
		}

		// The animation starts whether or not the bundle loaded.
		powerUpAnimation(movieIdol,null);
	}

	// メニュー遷移のアニメーション
	public void tweenMenuOut()
	{
		 // Delegates to menuManager with the window that is current right now.
		 menuManager.tweenMenuOut (nowMenuWindow, isMenuList);

	}

	public void tweenMenuIn()
	{
		menuManager.tweenMenuIn (nowMenuWindow);
	}

}
