// The host's part of the Unity player: the objects that each scene holds (there are no scene files
// here), created by name the way the managers look them up, and registered as the scenes' builders.
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static class Scenes
	{
		/// <summary>Creates (or finds) the object at a path "Root/Child/..." and adds the components to it.</summary>
		public static GameObject Make (string path, params Type[] components)
		{
			string[] parts = path.Split ('/');
			Transform t = UnityEngine.Object.FindObjectsOfType (typeof (Transform)).Cast<Transform> ()
				.FirstOrDefault (r => r.parent == null && r.name == parts [0]);
			if (t == null) t = new GameObject (parts [0]).transform;
			foreach (string part in parts.Skip (1)) {
				Transform child = t.Find (part);
				if (child == null) { child = new GameObject (part).transform; child.parent = t; }
				t = child;
			}
			foreach (Type c in components) if (t.gameObject.GetComponent (c) == null) t.gameObject.AddComponent (c);
			return t.gameObject;
		}

		static UILabel Label (string path) { return Make (path, typeof (UILabel)).GetComponent<UILabel> (); }
		static UISprite Sprite (string path) { return Make (path, typeof (UISprite)).GetComponent<UISprite> (); }

		static void Button (string path, string target, string functionName)
		{
			GameObject button = Make (path, typeof (UIButton), typeof (UIButtonMessage), typeof (BoxCollider));
			button.GetComponent<UIButtonMessage> ().target = target == null ? null : GameObject.Find (target);
			button.GetComponent<UIButtonMessage> ().functionName = functionName;
		}

		/// <summary>Launches the player: registers every scene's builder and builds the start scene.</summary>
		public static void Start ()
		{
			SceneManager.nowSceneName = SceneManager.START;
			Host.RegisterScene (SceneManager.TITLE, () => Make ("TitleScene/TitleManager", typeof (TitleManager), typeof (idol.util.ConnectManager)));
			Host.RegisterScene (SceneManager.MOVIE, () => Make ("MovieScene/MovieManager", typeof (MovieManager)));
			Host.RegisterScene (SceneManager.SETUP, () => Make ("SetupScene/SetupManager", typeof (SetupManager), typeof (idol.util.ConnectManager)));
			Host.RegisterScene (SceneManager.MAIN, MainScene);
			Host.RegisterScene (SceneManager.MENU_ETC, MenuEtcScene);
			Host.RegisterScene (SceneManager.GAME, GameScene);
			Host.Build (StartScene);
		}

		/// <summary>The start scene: the objects that live through every scene, and the start manager.</summary>
		public static void StartScene ()
		{
			Persistent ();
			Make ("StartScene/StartManager", typeof (StartManager));
		}

		/// <summary>The objects that live through every scene.</summary>
		public static void Persistent ()
		{
			Make ("CommonCamera", typeof (Camera), typeof (UICamera));
			Make ("SceneManager", typeof (SceneManager), typeof (AudioSource), typeof (TutorialManager), typeof (idol.util.ConnectManager));
			Make ("TutorialMessageManager", typeof (TutorialMessageManager));
			Sprite ("TutorialArrow");
			Make ("Noah", typeof (NoahManager));
			Make ("AtlasManager", typeof (AtlasManager)).GetComponent<AtlasManager> ().atlasList = new[] { Make ("AtlasManager/Atlas0", typeof (UIAtlas)).GetComponent<UIAtlas> () };
			Make ("LoadingWindow/Window/LoadingProgressBar", typeof (UISlider), typeof (LoadingManager));
			Sprite ("LoadingWindow/Window/LoadingProgressBar/Background");
			Sprite ("LoadingWindow/Window/LoadingProgressBar/Foreground");
			Label ("LoadingWindow/Window/LoadingProgressBar/Label_count");
			Make ("LoadingWindow/Window").SetActive (false);
			foreach (string bubble in new[] { "fukidashi", "fukidashi_multi", "fukidashi_yes_no" }) Label ("NaviManager/" + bubble + "/Label");
			Make ("NaviManager", typeof (NaviManager), typeof (idol.util.ConnectManager));
			Button ("NaviManager/Button_navi", "NaviManager", "nextMessage");
			Button ("NaviManager/fukidashi_yes_no/Button_yes", null, null);
			Button ("NaviManager/fukidashi_yes_no/Button_no", null, null);
			foreach (string bubble in new[] { "fukidashi", "fukidashi_multi", "fukidashi_yes_no" }) Make ("NaviManager/" + bubble).SetActive (false);
		}

		/// <summary>The main scene: the menu's header, buttons and footer, and its windows.</summary>
		public static void MainScene ()
		{
			Make ("MainScene/MenuManager", typeof (MenuManager), typeof (idol.util.ConnectManager));
			Make ("MainScene/Camera", typeof (Camera), typeof (UICamera));
			Make ("MainScene/MenuCamera", typeof (Camera));
			foreach (string label in new[] { "Label_name", "Label_coin", "Label_gold", "Label_ticket", "Label_lv", "Label_ap_value", "Label_ap", "Label_exp" })
				Label ("MainScene/Header/" + label);
			Make ("MainScene/Header/ApSlider", typeof (UISlider));
			Make ("MainScene/Header/ExpSlider", typeof (UISlider));
			string[] buttons = { "Button1_Stage:pushStage", "Button2_office:pushOffice", "Button3_shop:pushShop", "Button4_gacha:pushGacha", "Button5_friend:pushFriend", "Button6_etc:pushEtc", "Button7_home:pushHome" };
			foreach (string b in buttons) {
				string[] nameAndMessage = b.Split (':');
				Button ("MainScene/MainMenu/" + nameAndMessage [0], "MenuManager", nameAndMessage [1]);
				Sprite ("MainScene/MainMenu/" + nameAndMessage [0] + "/Background");
			}
			Label ("MainScene/MainMenu/Button4_gacha/Label_gachaCount");
			Sprite ("MainScene/MainMenu/Button4_gacha/sprite_gachaCount");
			Label ("MainScene/MainMenu/Button5_friend/Label_friendCount");
			Sprite ("MainScene/MainMenu/Button5_friend/sprite_friendCount");
			Sprite ("MainScene/MainMenu/Footer/background");
			Sprite ("MainScene/MainMenu/Footer/backticker");
			Make ("MainScene/MainMenu/Footer/Menu/Label_news", typeof (UILabel), typeof (NewsTicker));
			Make ("MainScene/IdolDataWindow", typeof (IdolStatusManager));
			Button ("MainScene/IdolDataWindow/Button_vote", null, null);
			Make ("MainScene/ModalWindow");
		}

		/// <summary>An idol card of a list: its button, and the sprites and labels of its face.</summary>
		static GameObject IdolItem (string path)
		{
			GameObject item = Make (path, typeof (IdolStatus), typeof (UIButtonMessage), typeof (teamPosition));
			foreach (string sprite in new[] { "Sprite_chara", "Sprite_frame", "Sprite_frame_back", "Sprite_rare" }) Sprite (path + "/Button/" + sprite);
			Label (path + "/Button/Label_lv");
			return item;
		}

		/// <summary>A reward tile: its icon and amount.</summary>
		static GameObject RewardItem (string path)
		{
			Sprite (path + "/sprite_item");
			Label (path + "/Label");
			return Make (path);
		}

		/// <summary>The game scene: the live's managers, its GUIs (OnPlayGUI first) and the stage.</summary>
		public static void GameScene ()
		{
			Make ("GameScene/Prefabs").SetActive (false);
			Make ("GameScene/MusicManager", typeof (MusicManager), typeof (idol.util.ConnectManager));
			Make ("GameScene/ScoringManager", typeof (ScoringManager));
			Make ("GameScene/EventManager", typeof (EventManager));
			Make ("GameScene/Camera", typeof (Camera), typeof (UICamera));
			Make ("GameScene/CharaArea");
			Make ("GameScene/CameraManager/Camera_front", typeof (Camera));
			Make ("GameScene/CameraManager", typeof (CameraManager));
			Make ("GameScene/ParticleManager/Bubbles", typeof (ParticleSystem));
			Make ("GameScene/ParticleManager", typeof (ParticleManager));
			Make ("GameScene/cutInSprite", typeof (UITexture), typeof (CutInManager));
			Label ("GameScene/Menu/Value_Score").text = "0";
			Button ("GameScene/Menu/StopButton", "MusicManager", "pushPauseButton");
			Button ("GameScene/NaviPause/Label_pause/Button_yes", "MusicManager", "pushPlayButton");
			Button ("GameScene/NaviPause/Label_pause/Button_no", null, null);
			Sprite ("GameScene/NaviPause/CountDownSprite").enabled = false;
			Make ("GameScene/NaviPause").transform.localPosition = new Vector3 (1000f, 0f, 0f);

			GameObject onPlay = Make ("GameScene/GUI/OnPlayGUI", typeof (OnPlayGUI));
			onPlay.GetComponent<OnPlayGUI> ().motionTime = Label ("GameScene/GUI/OnPlayGUI/Label_motion");
			ShowResultGUI result = Make ("GameScene/GUI/ShowResultGUI", typeof (ShowResultGUI)).GetComponent<ShowResultGUI> ();
			string labels = "GameScene/GUI/ShowResultGUI/resultWindow/Label/";
			result.scoreLabel = Label (labels + "result_score");
			result.maxComboLabel = Label (labels + "Label_maxCombo");
			result.excellentLabel = Label (labels + "Label_excellent");
			result.greatLabel = Label (labels + "Label_great");
			result.goodLabel = Label (labels + "Label_good");
			result.missLabel = Label (labels + "Label_miss");
			Label (labels + "Clear_label");
			Label (labels + "reserve");
			Sprite (labels + "Sprite_Rank");
			Make ("GameScene/GUI/ShowResultGUI/resultWindow/Menu/UIGrid", typeof (UIGrid));
			Button ("GameScene/GUI/ShowResultGUI/resultWindow/Button_next", "ShowResultGUI", "PushReturn");
			result.idolItem = IdolItem ("GameScene/Prefabs/idolItem");
			result.rewardItem = RewardItem ("GameScene/Prefabs/rewardItem");
			Make ("GameScene/GUI/ShowGameOverGUI", typeof (ShowGameOverGUI));
			Label ("GameScene/GUI/ShowGameOverGUI/Label_gameOver/message");
			Button ("GameScene/GUI/ShowGameOverGUI/Button_return", "ShowGameOverGUI", "PushReturn");
			Make ("GameScene/GUI/ShowPauseGUI");
			Label ("GameScene/GUI/ShowContinueGUI/Title_Continue");
			Label ("GameScene/GUI/ShowContinueGUI/WarningContinue");
			Button ("GameScene/GUI/ShowContinueGUI/Button_continue", "MusicManager", "pushContinueButton");
			Button ("GameScene/GUI/ShowContinueGUI/Button_giveup", "MusicManager", "pushPlayButton");
			Make ("GameScene/GUI/DevelopmentModeGUI", typeof (DevelopmentModeGUI));
			Label ("GameScene/GUI/DevelopmentModeGUI/Label_beat");
			string[] guis = { "OnPlayGUI", "ShowResultGUI", "ShowGameOverGUI", "ShowPauseGUI", "ShowContinueGUI", "DevelopmentModeGUI" };
			Make ("GameScene/PhaseManager", typeof (PhaseManager)).GetComponent<PhaseManager> ().guiList = guis.Select (g => GameObject.Find ("GameScene/GUI/" + g)).ToArray ();
			foreach (GameObject gui in Make ("GameScene/PhaseManager").GetComponent<PhaseManager> ().guiList) {
				gui.GetComponentsInChildren<UIButtonMessage> ().ToList ().ForEach (b => b.enabled = gui.name != "ShowResultGUI" && gui.name != "ShowGameOverGUI");
				gui.SetActive (false);
			}
		}

		/// <summary>A menu window: its title (whose tween-out tells MenuManager), scroll bar and list.</summary>
		static GameObject MenuWindow (string path)
		{
			OnCompleteTween relay = Make (path + "/Title", typeof (OnCompleteTween)).GetComponent<OnCompleteTween> ();
			relay.targetName = "MenuManager";
			relay.functionName = "onCompleteTweenOut";
			Make (path + "/ScrollBar");
			Make (path + "/Menu/UIGrid");
			return Make (path);
		}

		/// <summary>The settings menu.</summary>
		public static void MenuEtcScene ()
		{
			MenuEtcManager etc = Make ("MenuEtcScene/MenuEtcManager", typeof (MenuEtcManager), typeof (idol.util.ConnectManager)).GetComponent<MenuEtcManager> ();
			etc.topWindow = MenuWindow ("MenuEtcScene/TopWindow");
			Button ("MenuEtcScene/TopWindow/Menu/UIGrid/Button_option", "MenuEtcManager", "pushOption");
			Button ("MenuEtcScene/TopWindow/Menu/UIGrid/Button_cache", "MenuEtcManager", "resetEasySave");
			Button ("MenuEtcScene/TopWindow/Menu/UIGrid/Button_easySave", "MenuEtcManager", "resetSetup");
			etc.optionWindow = MenuWindow ("MenuEtcScene/OptionWindow");
			Label ("MenuEtcScene/OptionWindow/ID/Label_id");
			Label ("MenuEtcScene/OptionWindow/ID/Label_pass");
			etc.supportWindow = MenuWindow ("MenuEtcScene/SupportWindow");
			Label ("MenuEtcScene/SupportWindow/ID/Label_id");
			etc.policyWindow = MenuWindow ("MenuEtcScene/PolicyWindow");
			etc.transferWindow = MenuWindow ("MenuEtcScene/TransferWindow");
			Label ("MenuEtcScene/TransferWindow/Input_ID/Label");
			Label ("MenuEtcScene/TransferWindow/Input_PASS/Label");
			etc.MessageWindow = Make ("MenuEtcScene/MessageWindow");
			Label ("MenuEtcScene/MessageWindow/UIPanel_Window/Title");
			Label ("MenuEtcScene/MessageWindow/UIPanel_Window/MessageLabel");
		}
	}
}
