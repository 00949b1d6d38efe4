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
			Button ("NaviManager/fukidashi/Button", "NaviManager", "nextMessage");
			Button ("NaviManager/fukidashi_yes_no/Button_yes", null, null);
			Button ("NaviManager/fukidashi_yes_no/Button_no", null, null);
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
