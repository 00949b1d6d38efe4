// The host's part of the Unity player: the objects that each scene holds (there are no scene files
// here), created by name the way the managers look them up, and registered as the scenes' builders.
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Creates the scenes' objects in code from slash-separated paths, and drives the player's
	/// frames for the host program. Every GameObject here comes from Make, which reuses any object
	/// or component already on a path, so the builders return to a path freely to add components,
	/// set fields or fetch the object. Button works differently: it resolves its target with
	/// GameObject.Find at the moment it runs, so the object a button names has to exist before the
	/// button is built. Start hands the scene builders to Host.RegisterScene and builds only the
	/// start scene. RunTappingTitle then runs frames through Host.RunUntil and clicks the title
	/// when it comes up. Card and row templates are built under a Prefabs object, stored in manager
	/// fields, and hidden along with that object.
	/// </summary>
	public static class Scenes
	{
		/// <summary>Creates (or finds) the object at a path "Root/Child/..." and adds the components to it.</summary>
		public static GameObject Make (string path, params Type[] components)
		{
			// The first name is looked up among root transforms, and each later name is walked
			// child by child. For "MainScene/Header/Label_name" the walk goes MainScene, then
			// Header, then Label_name, and creates whichever is missing.
			string[] parts = path.Split ('/');
			// Only transforms with no parent can match the first name. If two roots share that
			// name, the first one FindObjectsOfType returns is used.
			Transform t = UnityEngine.Object.FindObjectsOfType (typeof (Transform)).Cast<Transform> ()
				.FirstOrDefault (r => r.parent == null && r.name == parts [0]);
			// A missing root is created fresh. So the first Make of any path inside a scene also
			// creates that scene's root object, and no builder makes its root separately.
			if (t == null) t = new GameObject (parts [0]).transform;
			foreach (string part in parts.Skip (1)) {
				Transform child = t.Find (part);
				// A missing child is created and parented under the current transform. Repeated
				// calls on one path therefore reuse the objects along it rather than duplicate
				// them.
				if (child == null) { child = new GameObject (part).transform; child.parent = t; }
				t = child;
			}
			// A component type is added only if the object lacks one. A later Make on an existing
			// path can therefore add more components, or, with none given, just return the object.
			// The builders below rely on this to reach back into objects made earlier.
			foreach (Type c in components) if (t.gameObject.GetComponent (c) == null) t.gameObject.AddComponent (c);
			return t.gameObject;
		}

		/// <summary>
		/// Label and Sprite return the component rather than the object, so a caller can set text
		/// or enabled in the same statement.
		/// </summary>
		static UILabel Label (string path) { return Make (path, typeof (UILabel)).GetComponent<UILabel> (); }
		static UISprite Sprite (string path) { return Make (path, typeof (UISprite)).GetComponent<UISprite> (); }
		/// <summary>
		/// A clip is created with only its name set; no audio data is attached here.
		/// </summary>
		static AudioClip Clip (string name) { return new AudioClip { name = name }; }

		/// <summary>
		/// Gives the object at the path UIButton, UIButtonMessage and BoxCollider. Calling it again
		/// on a path that already has them only overwrites target and functionName. MenuFriendScene
		/// uses this to give names to the empty buttons that GuestItem builds.
		/// </summary>
		static void Button (string path, string target, string functionName)
		{
			GameObject button = Make (path, typeof (UIButton), typeof (UIButtonMessage), typeof (BoxCollider));
			// The target is looked up by name now, at build time, so it must already exist or the
			// button stores null. A null name stores null without any lookup. TitleScene, for
			// example, makes TitleManager on the line before its button.
			button.GetComponent<UIButtonMessage> ().target = target == null ? null : GameObject.Find (target);
			button.GetComponent<UIButtonMessage> ().functionName = functionName;
		}

		/// <summary>Launches the player: registers every scene's builder and builds the start scene.</summary>
		public static void Start ()
		{
			// The current scene name is set to the start scene before any builder runs.
			SceneManager.nowSceneName = SceneManager.START;
			// Each scene name from SceneManager is paired with the method that creates its
			// objects. MOVIE and SETUP are written inline, each as a single manager object.
			Host.RegisterScene (SceneManager.TITLE, TitleScene);
			Host.RegisterScene (SceneManager.MOVIE, () => Make ("MovieScene/MovieManager", typeof (MovieManager)));
			Host.RegisterScene (SceneManager.SETUP, () => Make ("SetupScene/SetupManager", typeof (SetupManager), typeof (idol.util.ConnectManager)));
			Host.RegisterScene (SceneManager.MAIN, MainScene);
			Host.RegisterScene (SceneManager.MENU_ETC, MenuEtcScene);
			Host.RegisterScene (SceneManager.GAME, GameScene);
			Host.RegisterScene (SceneManager.MENU_STAGE, MenuStageScene);
			Host.RegisterScene (SceneManager.STORY, StoryScene);
			Host.RegisterScene (SceneManager.MENU_FRIEND, MenuFriendScene);
			Host.RegisterScene (SceneManager.MENU_HOME, MenuHomeScene);
			Host.RegisterScene (SceneManager.MENU_SHOP, MenuShopScene);
			Host.RegisterScene (SceneManager.MENU_OFFICE, MenuOfficeScene);
			Host.RegisterScene (SceneManager.MENU_GACHA, MenuGachaScene);
			// Only the start scene is built now: the persistent objects plus StartManager.
			Host.Build (StartScene);
		}

		/// <summary>Runs frames as a player who taps the title once each time it has come up, until the
		/// condition holds.</summary>
		public static bool RunTappingTitle (Func<bool> condition, int maxFrames = 3000)
		{
			// These are captured across frames. shown is the title object found on the previous
			// frame, and tapped is the last title object that was clicked.
			GameObject shown = null, tapped = null;
			return Host.RunUntil (() => {
				GameObject title = GameObject.Find ("TitleScene/Button_start");
				// A title is clicked on the second consecutive frame it is found, and only once.
				// Trace: frame 1 finds it while shown is null, so there is no click. Frame 2 finds
				// the same object, which equals shown and is not tapped, so OnClick runs. If the
				// title scene is built again, the new object differs from tapped and gets clicked
				// once more.
				if (title != null && title == shown && title != tapped) {
					tapped = title;
					// The click is delivered by calling OnClick on the title's UIButtonMessage
					// directly.
					title.GetComponent<UIButtonMessage> ().OnClick ();
				}
				// This is updated every frame, and becomes null when no title is found. A new
				// title object must therefore be seen on two frames in a row before it can be
				// clicked.
				shown = title;
				// The condition is checked after any click made in the same frame. Its value is
				// what RunUntil receives, and maxFrames (3000 by default) is passed on unchanged.
				return condition ();
			}, maxFrames);
		}

		/// <summary>The title scene: its manager and the title, which is tapped to start.</summary>
		public static void TitleScene ()
		{
			Make ("TitleScene/TitleManager", typeof (TitleManager), typeof (idol.util.ConnectManager));
			// This is the object RunTappingTitle looks for by path; it sends pushTitle to the
			// TitleManager made just above.
			Button ("TitleScene/Button_start", "TitleManager", "pushTitle");
		}

		/// <summary>The start scene: the objects that live through every scene, and the start manager.</summary>
		public static void StartScene ()
		{
			// The objects that outlive scenes come first, then the start manager under its own
			// scene root.
			Persistent ();
			Make ("StartScene/StartManager", typeof (StartManager));
		}

		/// <summary>The character-generator scene: its camera, the download label and the generator's user.</summary>
		public static void CharacterScene ()
		{
			Make ("CharacterScene/CharaCamera", typeof (Camera));
			AddCharacter add = Make ("CharacterScene/AddCharacter", typeof (AddCharacter)).GetComponent<AddCharacter> ();
			// The generator's download field holds the label object, which carries both UILabel
			// and DownloadLabel.
			add.download = Make ("CharacterScene/Label_download", typeof (UILabel), typeof (DownloadLabel));
		}

		/// <summary>The objects that live through every scene.</summary>
		public static void Persistent ()
		{
			// Each object made here is a root with no parent, outside every scene's root object.
			Make ("CommonCamera", typeof (Camera), typeof (UICamera));
			// One object carries the scene manager, its audio source, the tutorial manager and a
			// connection manager. MainScene's friend-offer button targets it by the name
			// "SceneManager", so it must be built before MainScene.
			Make ("SceneManager", typeof (SceneManager), typeof (AudioSource), typeof (TutorialManager), typeof (idol.util.ConnectManager));
			Make ("TutorialMessageManager", typeof (TutorialMessageManager));
			Sprite ("TutorialArrow");
			Make ("Noah", typeof (NoahManager));
			// The atlas list holds exactly one atlas: the UIAtlas on the Atlas0 child of
			// AtlasManager.
			Make ("AtlasManager", typeof (AtlasManager)).GetComponent<AtlasManager> ().atlasList = new[] { Make ("AtlasManager/Atlas0", typeof (UIAtlas)).GetComponent<UIAtlas> () };
			// The progress bar object takes both the slider and the loading manager. Its
			// background, foreground and count label follow as children.
			Make ("LoadingWindow/Window/LoadingProgressBar", typeof (UISlider), typeof (LoadingManager));
			Sprite ("LoadingWindow/Window/LoadingProgressBar/Background");
			Sprite ("LoadingWindow/Window/LoadingProgressBar/Foreground");
			Label ("LoadingWindow/Window/LoadingProgressBar/Label_count");
			// The window is built visible and then deactivated. The progress bar and its children
			// stay under the hidden Window.
			Make ("LoadingWindow/Window").SetActive (false);
			// Making Button_navi also creates the NaviManager root. The button's lookup of
			// "NaviManager" therefore finds it, even though the manager component is added only
			// two lines later.
			Button ("NaviManager/Button_navi", "NaviManager", "nextMessage");
			// Each of the three speech bubbles gets one Label child.
			foreach (string bubble in new[] { "fukidashi", "fukidashi_multi", "fukidashi_yes_no" }) Label ("NaviManager/" + bubble + "/Label");
			// The manager and connection components go onto the object that already holds the
			// bubbles and the navi button. Its local position is set to x −1000, z −10.
			Make ("NaviManager", typeof (NaviManager), typeof (idol.util.ConnectManager)).transform.localPosition = new Vector3 (-1000f, 0f, -10f);
			Make ("GUI", typeof (idol.util.ConnectManager));
			// The yes and no buttons are given neither a target nor a function here.
			Button ("NaviManager/fukidashi_yes_no/Button_yes", null, null);
			Button ("NaviManager/fukidashi_yes_no/Button_no", null, null);
			// The bubbles are hidden only after their labels and the yes/no buttons under
			// fukidashi_yes_no exist.
			foreach (string bubble in new[] { "fukidashi", "fukidashi_multi", "fukidashi_yes_no" }) Make ("NaviManager/" + bubble).SetActive (false);
		}

		/// <summary>The main scene: the menu's header, buttons and footer, and its windows.</summary>
		public static void MainScene ()
		{
			// MenuManager is made first, because every MainScene button below that names
			// "MenuManager" looks it up at build time.
			MenuManager menu = Make ("MainScene/MenuManager", typeof (MenuManager), typeof (AudioSource), typeof (idol.util.ConnectManager)).GetComponent<MenuManager> ();
			menu.getSE = Clip ("se_get");
			menu.rankUpSE = Clip ("se_rankup");
			menu.idolItem = IdolItem ("MainScene/Prefabs/idolItem");
			menu.rewardItem = RewardItem ("MainScene/Prefabs/rewardItem");
			Make ("MainScene/Prefabs").SetActive (false);
			Make ("MainScene/ResultWindow/Menu/UIGrid", typeof (UIGrid));
			foreach (string label in new[] { "Label_idol", "Label_getcoin", "Label_exp", "Label_vote" }) Label ("MainScene/ResultWindow/Label/" + label);
			Button ("MainScene/ResultWindow/Button_next", "MenuManager", "pushResultWindow");
			// The second result window's guest card uses the same layout as the stage and friend
			// guest cards.
			GuestItem ("MainScene/ResultWindow2/guestItem");
			Label ("MainScene/ResultWindow2/Label/Label_fp");
			Label ("MainScene/ResultWindow2/Label/Label_myfp");
			Button ("MainScene/ResultWindow2/Button_friend", "MenuManager", "pushFriendButton");
			Button ("MainScene/ResultWindow2/Button_ok", "MenuManager", "pushResultOK");
			// This is a chained assignment. The Vector3 goes to ResultWindow2, and that same value
			// goes to ResultWindow, so both sit at x −800.
			Make ("MainScene/ResultWindow").transform.localPosition = Make ("MainScene/ResultWindow2").transform.localPosition = new Vector3 (-800f, 0f, 0f);
			// The effect child is hidden before its parent gets EffectManager; LevelUpEffect
			// itself stays active.
			Make ("MainScene/LevelUpEffect/Effect").SetActive (false);
			Make ("MainScene/LevelUpEffect", typeof (EffectManager));
			Make ("MainScene/LvUpWindow");
			Label ("MainScene/FriendOfferWindow/Message/Label_friendCode");
			GuestItem ("MainScene/FriendOfferWindow/friendItem");
			Label ("MainScene/FriendOfferWindow/friendItem/Button/Label_userId");
			// This targets the persistent SceneManager object from Persistent, not anything in
			// MainScene. StartScene therefore has to be built before this one.
			Button ("MainScene/FriendOfferWindow/Button_offer", "SceneManager", "setFriendOffer");
			Make ("MainScene/FriendOfferWindow").transform.localPosition = new Vector3 (-800f, 0f, 0f);
			// SetSelectUnitWindow sits on the window object itself, which the window's three
			// buttons look up as "SelectUnitWindow".
			SetSelectUnitWindow unit = Make ("MainScene/SelectUnitWindow", typeof (SetSelectUnitWindow)).GetComponent<SetSelectUnitWindow> ();
			Label ("MainScene/SelectUnitWindow/Label_title");
			IdolStatusWindow ("MainScene/SelectUnitWindow/IdolStatusWindow");
			Button ("MainScene/SelectUnitWindow/Button_select", "SelectUnitWindow", "PushSelect");
			Label ("MainScene/SelectUnitWindow/Button_select/Label");
			Button ("MainScene/SelectUnitWindow/Button_back", "SelectUnitWindow", "PushReturn");
			Button ("MainScene/SelectUnitWindow/Button_data", "SelectUnitWindow", "PushIdolData");
			Make ("MainScene/WebView/Info");
			// WebView carries both WebViewManager and WebViewObject; Info is an empty child.
			Make ("MainScene/WebView", typeof (WebViewManager), typeof (WebViewObject));
			Label ("MainScene/GetWindow/Window/Title");
			Sprite ("MainScene/GetWindow/Window/Sprite_chara");
			Button ("MainScene/GetWindow/Window/Button_ok", "GetWindow", "slideOutGetWindow");
			// MessageManager is added after the window's children. The OK button's lookup of
			// "GetWindow" already found this object, which the lines above created through their
			// paths.
			Make ("MainScene/GetWindow", typeof (MessageManager));
			Make ("MainScene/Camera", typeof (Camera), typeof (UICamera));
			Make ("MainScene/MenuCamera", typeof (Camera));
			// The host program polls these header labels. It waits for "Header/Label_name" to have
			// text, then prints every child of Header that has a UILabel; the two sliders have
			// none.
			foreach (string label in new[] { "Label_name", "Label_coin", "Label_gold", "Label_ticket", "Label_lv", "Label_ap_value", "Label_ap", "Label_exp" })
				Label ("MainScene/Header/" + label);
			Make ("MainScene/Header/ApSlider", typeof (UISlider));
			Make ("MainScene/Header/ExpSlider", typeof (UISlider));
			// Each entry is "button:function". For "Button4_gacha:pushGacha", the split gives the
			// button MainScene/MainMenu/Button4_gacha, which sends pushGacha to MenuManager, plus
			// a Background sprite under it.
			string[] buttons = { "Button1_Stage:pushStage", "Button2_office:pushOffice", "Button3_shop:pushShop", "Button4_gacha:pushGacha", "Button5_friend:pushFriend", "Button6_etc:pushEtc", "Button7_home:pushHome" };
			foreach (string b in buttons) {
				string[] nameAndMessage = b.Split (':');
				Button ("MainScene/MainMenu/" + nameAndMessage [0], "MenuManager", nameAndMessage [1]);
				Sprite ("MainScene/MainMenu/" + nameAndMessage [0] + "/Background");
			}
			// Count badges exist only on the gacha and friend buttons.
			Label ("MainScene/MainMenu/Button4_gacha/Label_gachaCount");
			Sprite ("MainScene/MainMenu/Button4_gacha/sprite_gachaCount");
			Label ("MainScene/MainMenu/Button5_friend/Label_friendCount");
			Sprite ("MainScene/MainMenu/Button5_friend/sprite_friendCount");
			Sprite ("MainScene/MainMenu/Footer/background");
			Sprite ("MainScene/MainMenu/Footer/backticker");
			// The news label also carries NewsTicker.
			Make ("MainScene/MainMenu/Footer/Menu/Label_news", typeof (UILabel), typeof (NewsTicker));
			IdolDataWindow ("MainScene/IdolDataWindow");
			Make ("MainScene/ModalWindow");
		}

		/// <summary>An idol card of a list: its button, and the sprites and labels of its face.</summary>
		static GameObject IdolItem (string path)
		{
			// The card root takes IdolStatus, UIButtonMessage and teamPosition. Its message gets
			// no target or function here, so callers that need a tappable card set functionName
			// themselves.
			GameObject item = Make (path, typeof (IdolStatus), typeof (UIButtonMessage), typeof (teamPosition));
			// The face parts sit under a Button child that has no components of its own.
			foreach (string sprite in new[] { "Sprite_chara", "Sprite_frame", "Sprite_frame_back", "Sprite_rare" }) Sprite (path + "/Button/" + sprite);
			Label (path + "/Button/Label_lv");
			// The root is returned so the caller can keep it as a template.
			return item;
		}

		/// <summary>Another player's card: the leader's face, the player's name and rank, and its buttons.</summary>
		static GameObject GuestItem (string path)
		{
			// Like IdolItem, but with PartnerStatus in place of teamPosition. It has sprites at
			// the root level as well as under Button.
			GameObject item = Make (path, typeof (IdolStatus), typeof (UIButtonMessage), typeof (PartnerStatus));
			foreach (string sprite in new[] { "Sprite", "Sprite_lv", "Sprite_rank" }) Sprite (path + "/" + sprite);
			foreach (string label in new[] { "Label_lastPlay", "Label_centerSkill", "Label_name", "Label_rank", "Label_lv" }) Label (path + "/Button/" + label);
			foreach (string sprite in new[] { "Sprite_chara", "Sprite_frame", "Sprite_frame_back", "Sprite_rare" }) Sprite (path + "/Button/" + sprite);
			// The accept, cancel and status buttons start with neither target nor function.
			// MenuFriendScene later names two of them by calling Button again on the same paths.
			foreach (string button in new[] { "Button_accept", "Button_cancel", "Button_status" }) Button (path + "/Button/" + button, null, null);
			return item;
		}

		/// <summary>The idol status window: status, skill and profile pages, voice, episodes.</summary>
		static void IdolDataWindow (string path)
		{
			// One object holds the status manager and a connection manager. The window's buttons
			// below look it up as "IdolDataWindow", the last name of the path.
			IdolStatusManager data = Make (path, typeof (IdolStatusManager), typeof (idol.util.ConnectManager)).GetComponent<IdolStatusManager> ();
			// uIPanel receives only the Transform of an empty UIPanel child.
			data.uIPanel = Make (path + "/UIPanel").transform;
			// The vote button has neither target nor function.
			Button (path + "/Button_vote", null, null);
			Button (path + "/Button_voice", "IdolDataWindow", "loadVoice");
			Sprite (path + "/Button_voice/Sprite");
			Button (path + "/Button_episode", "IdolDataWindow", "pushEpisode");
			Button (path + "/Button_back", "IdolDataWindow", "PushIdolDataBack");
			// CharaCard is a button and, from the next line, also a UITexture. Make keeps the
			// button components already on it.
			Button (path + "/CharaCard", "IdolDataWindow", "PushIdolDataWindow");
			Make (path + "/CharaCard", typeof (UITexture));
			Sprite (path + "/sprite_right");
			Sprite (path + "/sprite_left");
			Make (path + "/EpisodeWindow/Menu/UIGrid", typeof (UIGrid));
			Make (path + "/profileWindow", typeof (UIPanel));
			// This is the shared prefix for the three profile pages, whose names begin with 1_, 2_
			// and 3_.
			string pages = path + "/profileWindow/UIGrid/";
			foreach (string label in new[] { "Label_name", "Label_lv", "Label_appeal", "Label_mental", "Label_hp", "Label_cost", "Label_type", "Label_rare" }) Label (pages + "1_Status_window/" + label);
			Sprite (pages + "1_Status_window/Label_element");
			foreach (string label in new[] { "Label_skill", "Label_skillLv", "Label_skill_text", "Label_centerskill", "Label_centerskill_text" }) Label (pages + "2_Skill_window/" + label);
			foreach (string label in new[] { "Label_profile", "Label_age", "Label_hometown", "Label_bloodtype", "Label_office", "Label_birthday" }) Label (pages + "3_Profile_window/" + label);
			// The episode template's root takes LiveItem and a UIButtonMessage. Both inner buttons
			// send PushEpispdeItem without a target.
			GameObject episode = Make (path + "/Prefabs/episodeItem", typeof (LiveItem), typeof (UIButtonMessage));
			Label (path + "/Prefabs/episodeItem/Label_name");
			Button (path + "/Prefabs/episodeItem/Button", null, "PushEpispdeItem");
			Button (path + "/Prefabs/episodeItem/Button_select", null, "PushEpispdeItem");
			foreach (string label in new[] { "Label_cp", "Label_lv", "Label_play" }) Label (path + "/Prefabs/episodeItem/Button_select/" + label);
			// Label returns the UILabel created on the line above, so this disables that same
			// label.
			Label (path + "/Prefabs/episodeItem/Button_select/Label_play").enabled = false;
			Sprite (path + "/Prefabs/episodeItem/Button_select/sprite_label");
			data.epispdeItem = episode;
			// The templates are hidden after the manager already holds the episode reference.
			Make (path + "/Prefabs").SetActive (false);
			// The whole window is placed at y −1000 once all its children exist.
			Make (path).transform.localPosition = new Vector3 (0f, -1000f, 0f);
		}

		/// <summary>An idol's status panel: the card and its level, HP, appeal, mental, skill and cost.</summary>
		static GameObject IdolStatusWindow (string path)
		{
			// Chara_status gets both a sprite and IdolStatus. The office teams later add
			// teamPosition and button parts to this same object.
			Make (path + "/Back/Chara_status", typeof (UISprite), typeof (IdolStatus));
			foreach (string sprite in new[] { "Sprite_frame", "Sprite_frame_back", "Sprite_rare" }) Sprite (path + "/Back/" + sprite);
			// The value labels and their header labels sit directly under the window root, not
			// under Back.
			foreach (string label in new[] { "Label_appeal", "Label_cost", "Label_cost_header", "Label_hp", "Label_hp_header", "Label_lv", "Label_lv_header", "Label_mental", "Label_skillLv", "Label_skillLv_header" })
				Label (path + "/" + label);
			Sprite (path + "/sprite_appeal");
			Sprite (path + "/sprite_mental");
			// The returned root carries no components of its own.
			return Make (path);
		}

		/// <summary>A reward tile: its icon and amount.</summary>
		static GameObject RewardItem (string path)
		{
			// The icon and amount are made first; the returned root has no components.
			Sprite (path + "/sprite_item");
			Label (path + "/Label");
			return Make (path);
		}

		/// <summary>The game scene: the live's managers, its GUIs (OnPlayGUI first) and the stage.</summary>
		public static void GameScene ()
		{
			// Unlike the menu scenes, this one hides Prefabs first. The result GUI's card
			// templates are built inside it later, while it is already inactive.
			Make ("GameScene/Prefabs").SetActive (false);
			// MusicManager is made early because the stop, pause-yes, continue and give-up buttons
			// below look it up by name.
			Make ("GameScene/MusicManager", typeof (MusicManager), typeof (idol.util.ConnectManager));
			Make ("GameScene/ScoringManager", typeof (ScoringManager));
			Make ("GameScene/EventManager", typeof (EventManager));
			Make ("GameScene/Camera", typeof (Camera), typeof (UICamera));
			Make ("GameScene/CharaArea");
			Make ("GameScene/CameraManager/Camera_front", typeof (Camera));
			Make ("GameScene/CameraManager", typeof (CameraManager));
			Make ("GameScene/ParticleManager/Bubbles", typeof (ParticleSystem));
			// What the chart's staging directions act on, numbered as the chart names them.
			Make ("GameScene/ParticleManager/FireBlast0", typeof (ParticleSystem));
			Make ("GameScene/ParticleManager/FireWorks0", typeof (ParticleSystem));
			// Three lights, Light0 to Light2, each get a Light, a MeshRenderer and LightIntensity.
			// Each renderer gets a one-element array holding a new Material.
			for (int i = 0; i < 3; i++)
				Make ("GameScene/Lights/Light" + i, typeof (Light), typeof (MeshRenderer), typeof (LightIntensity)).GetComponent<MeshRenderer> ().sharedMaterials = new[] { new Material () };
			Make ("GameScene/StageItems/Item0").SetActive (false);
			// ParticleManager is added after Bubbles, FireBlast0 and FireWorks0 already exist
			// under it.
			Make ("GameScene/ParticleManager", typeof (ParticleManager));
			Make ("GameScene/cutInSprite", typeof (UITexture), typeof (CutInManager));
			// The score label starts with the text "0".
			Label ("GameScene/Menu/Value_Score").text = "0";
			Button ("GameScene/Menu/StopButton", "MusicManager", "pushPauseButton");
			Button ("GameScene/NaviPause/Label_pause/Button_yes", "MusicManager", "pushPlayButton");
			Button ("GameScene/NaviPause/Label_pause/Button_no", null, null);
			// The countdown sprite component is disabled; its object stays active.
			Sprite ("GameScene/NaviPause/CountDownSprite").enabled = false;
			// The pause panel is placed at x 1000.
			Make ("GameScene/NaviPause").transform.localPosition = new Vector3 (1000f, 0f, 0f);

			// motionTime holds the UILabel of the motion label, a child of OnPlayGUI.
			GameObject onPlay = Make ("GameScene/GUI/OnPlayGUI", typeof (OnPlayGUI));
			onPlay.GetComponent<OnPlayGUI> ().motionTime = Label ("GameScene/GUI/OnPlayGUI/Label_motion");
			// The result GUI keeps direct references to its six labels here, and to two clips and
			// two card templates further down.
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
			Button ("GameScene/GUI/ShowResultGUI/resultWindow/Button_next", "ShowResultGUI", "PushReturn");
			Make ("GameScene/GUI/ShowResultGUI/resultWindow/Menu/UIGrid", typeof (UIGrid));
			result.scoreSE = Clip ("se_score");
			result.clearSE = Clip ("se_clear");
			result.idolItem = IdolItem ("GameScene/Prefabs/idolItem");
			result.rewardItem = RewardItem ("GameScene/Prefabs/rewardItem");
			Make ("GameScene/GUI/ShowGameOverGUI", typeof (ShowGameOverGUI));
			Label ("GameScene/GUI/ShowGameOverGUI/Label_gameOver/message");
			Button ("GameScene/GUI/ShowGameOverGUI/Button_return", "ShowGameOverGUI", "PushReturn");
			// ShowPauseGUI is an empty object with no components.
			Make ("GameScene/GUI/ShowPauseGUI");
			Label ("GameScene/GUI/ShowContinueGUI/Title_Continue");
			Label ("GameScene/GUI/ShowContinueGUI/WarningContinue");
			Button ("GameScene/GUI/ShowContinueGUI/Button_continue", "MusicManager", "pushContinueButton");
			// Giving up sends pushPlayButton, the same function the pause panel's yes button
			// sends.
			Button ("GameScene/GUI/ShowContinueGUI/Button_giveup", "MusicManager", "pushPlayButton");
			Make ("GameScene/GUI/DevelopmentModeGUI", typeof (DevelopmentModeGUI));
			Label ("GameScene/GUI/DevelopmentModeGUI/Label_beat");
			// The order of this array fixes the order of guiList, with OnPlayGUI at index 0.
			string[] guis = { "OnPlayGUI", "ShowResultGUI", "ShowGameOverGUI", "ShowPauseGUI", "ShowContinueGUI", "DevelopmentModeGUI" };
			// Each GUI is found by path while all six are still active; the loop below deactivates
			// them, and the list keeps its references. A name that was not built above would leave
			// a null entry.
			Make ("GameScene/PhaseManager", typeof (PhaseManager)).GetComponent<PhaseManager> ().guiList = guis.Select (g => GameObject.Find ("GameScene/GUI/" + g)).ToArray ();
			// The PhaseManager object is fetched again through Make to read back the list just
			// assigned.
			foreach (GameObject gui in Make ("GameScene/PhaseManager").GetComponent<PhaseManager> ().guiList) {
				// Button messages stay enabled only inside ShowResultGUI and ShowGameOverGUI.
				// Every UIButtonMessage under OnPlayGUI, ShowPauseGUI, ShowContinueGUI and
				// DevelopmentModeGUI is disabled, so Button_continue, for example, starts with its
				// message off.
				gui.GetComponentsInChildren<UIButtonMessage> ().ToList ().ForEach (b => b.enabled = gui.name != "ShowResultGUI" && gui.name != "ShowGameOverGUI");
				gui.SetActive (false);
			}
		}

		/// <summary>A menu window: its title (whose tween-out tells MenuManager), scroll bar and list.</summary>
		static GameObject MenuWindow (string path)
		{
			// The Title child relays the end of its tween to MenuManager's onCompleteTweenOut. The
			// window root gets no relay here.
			Relay (Make (path + "/Title"), "MenuManager", "onCompleteTweenOut");
			// ScrollBar and Menu/UIGrid start empty. Callers add UIGrid, UIPanel or
			// UIDraggablePanel on the same paths where a window needs them.
			Make (path + "/ScrollBar");
			Make (path + "/Menu/UIGrid");
			return Make (path);
		}

		/// <summary>Relays an iTween "onComplete" on this object to the named object's function.</summary>
		static GameObject Relay (GameObject tweened, string targetName, string functionName)
		{
			// The component is added without checking for an existing one, unlike Make, so each
			// call on the same object adds another OnCompleteTween.
			OnCompleteTween relay = tweened.AddComponent<OnCompleteTween> ();
			relay.targetName = targetName;
			relay.functionName = functionName;
			return tweened;
		}

		/// <summary>The stage menu: stages, lives, a live's battles and rewards, guests and the final check.</summary>
		public static void MenuStageScene ()
		{
			// Make splits only on "/", so "UI Root (2D)", with its spaces and parentheses, is a
			// single object name.
			const string root = "MenuStageScene/UI Root (2D)/";
			// The manager comes first; all of this scene's targeted buttons look up
			// "MenuStageManager".
			MenuStageManager stage = Make ("MenuStageScene/MenuStageManager", typeof (MenuStageManager), typeof (idol.util.ConnectManager)).GetComponent<MenuStageManager> ();
			stage.topWindow = MenuWindow (root + "Stage");
			Make (root + "Stage/Menu/UIGrid", typeof (UIGrid));
			Button (root + "Stage/Title/Button_back", "MenuStageManager", "pushBack");
			Button (root + "Stage/Etc/Button_special", "MenuStageManager", "PushSpecial");
			Button (root + "Stage/Etc/Button_episode", "MenuStageManager", "PushEpisode");
			Button (root + "Stage/Etc/Button_edit", "MenuStageManager", "PushEditSelect");
			Label (root + "Stage/Etc/Button_edit/Label");
			stage.specialWindow = MenuWindow (root + "Special");
			Make (root + "Special/Menu/UIGrid", typeof (UIGrid));
			stage.episodeWindow = MenuWindow (root + "Episode");
			Make (root + "Episode/Menu/UIGrid", typeof (UIGrid));
			// The back buttons of Special, Episode and LiveStatus are made in one loop. LiveStatus
			// is created here through its button's path, and MenuWindow reuses it further down.
			foreach (string window in new[] { "Special", "Episode", "LiveStatus" }) Button (root + window + "/Title/Button_back", "MenuStageManager", "pushBack");
			stage.liveWindow = MenuWindow (root + "Live");
			Make (root + "Live/Menu", typeof (UIDraggablePanel));
			Make (root + "Live/Menu/UIGrid", typeof (UIGrid));
			Button (root + "Live/Title/Button_back", "MenuStageManager", "pushBack");
			// block carries only a BoxCollider.
			Make (root + "Live/Title/block", typeof (BoxCollider));
			stage.liveStatusWindow = MenuWindow (root + "LiveStatus");
			Label (root + "LiveStatus/Title/Label_liveTitle");
			Make (root + "LiveStatus/Menu_battle/UIGrid", typeof (UIGrid));
			Make (root + "LiveStatus/Menu_battle", typeof (UIPanel));
			Make (root + "LiveStatus/Menu/UIGrid", typeof (UIGrid));
			// The boss slot uses the same battle card layout as the battleItem template below.
			BattleItem (root + "LiveStatus/BossItem/BattleItem");
			foreach (string arrow in new[] { "Sprite_arrow_2", "Sprite_arrow_3", "Sprite_arrow_4" }) Sprite (root + "LiveStatus/BossItem/" + arrow);
			Label (root + "LiveStatus/BossItem/Label_idolname");
			Label (root + "LiveStatus/BossItem/Label_song");
			Button (root + "LiveStatus/Button_start", "MenuStageManager", "PushLiveStatus");
			stage.guestWindow = MenuWindow (root + "Guest");
			Make (root + "Guest/Menu/UIGrid", typeof (UIGrid));
			Button (root + "Guest/Title/Button_back", "MenuStageManager", "pushBack");
			Make (root + "Guest/Title/block", typeof (BoxCollider));
			Label (root + "Guest/Title/Label_stageTitle");
			stage.stageWindow = MenuWindow (root + "Checkwindow");
			Button (root + "Checkwindow/Button_start", "MenuStageManager", "PushStart");
			Button (root + "Checkwindow/Title/Button_back", "MenuStageManager", "pushBack");
			Label (root + "Checkwindow/Label_stageWarning").enabled = false;
			// The final check's single team item holds five members, Member0 to Member4.
			for (int i = 0; i < 5; i++) {
				string member = root + "Checkwindow/TeamItem0/Member" + i;
				Make (member + "/Back", typeof (UISprite), typeof (IdolStatus));
				foreach (string sprite in new[] { "Sprite_frame", "Sprite_frame_back", "Sprite_rare" }) Sprite (member + "/Back/" + sprite);
				Label (member + "/Label_lv");
			}
			foreach (string label in new[] { "Label_centerSkill", "Label_centerSkillSummary", "Label_guestCenterSkill", "Label_guestCenterSkillSummary" })
				Label (root + "Checkwindow/TeamItem0/TeamSkill/" + label);
			stage.selectUnitWindow = MenuWindow (root + "SelectUnit");
			// The debug window opens over the final check; the live starts from it with the choices on.
			Button (root + "Checkwindow/Button_debug", "MenuStageManager", "PushDebugSelect");
			stage.debugWindow = MenuWindow (root + "Debug");
			// Each debug selector gets a child called Label; Button_auto and Button_edit2 are in
			// the list too.
			foreach (string label in new[] { "Label_music", "Label_model", "Label_motion", "Label_stageSelect", "Label_stageLevel", "Button_auto", "Button_edit2" })
				Label (root + "Debug/" + label + "/Label");
			// The motion start frame's input label starts at "0".
			Label (root + "Debug/Button_motionNum/Input/Label").text = "0";
			// Each entry is "path:function" under the Debug window, and the part before ":" may
			// contain "/". "Title/Button_back:PushDebugSelect" makes Debug/Title/Button_back,
			// which sends the same function that Button_debug on the check window sends.
			string[] selectors = { "Label_music:PushMusicSelect", "Label_model:PushModelSelect", "Label_motion:PushMotionSelect", "Label_stageSelect:PushStageSelect", "Label_stageLevel:PushStageLevelSelect",
				"Button_auto:PushAutoSelect", "Button_edit2:PushEditSelect", "Button_motionNum:setMotionStartFrame", "Button_start:PushStart", "Title/Button_back:PushDebugSelect" };
			foreach (string s in selectors) Button (root + "Debug/" + s.Split (':') [0], "MenuStageManager", s.Split (':') [1]);

			const string prefabs = root + "Prefabs/";
			GameObject stageItem = Make (prefabs + "stageItem");
			// StageItem and the message go on the Button child, not on the template root. The
			// message sends setLiveList and has no target.
			Make (prefabs + "stageItem/Button", typeof (StageItem), typeof (UIButtonMessage)).GetComponent<UIButtonMessage> ().functionName = "setLiveList";
			Label (prefabs + "stageItem/Label");
			Sprite (prefabs + "stageItem/sprite_label").enabled = false;
			Label (prefabs + "stageItem/Label_date");
			stage.stageItem = stageItem;
			// The live template's root carries LiveItem and a message; its two buttons send
			// PushLive and PushLiveStatus without a target.
			GameObject liveItem = Make (prefabs + "liveItem", typeof (LiveItem), typeof (UIButtonMessage));
			Label (prefabs + "liveItem/Label_name");
			Button (prefabs + "liveItem/Button", null, "PushLive");
			Button (prefabs + "liveItem/Button_select", null, "PushLiveStatus");
			Sprite (prefabs + "liveItem/sprite_label").enabled = false;
			Label (prefabs + "liveItem/Label_boost");
			Label (prefabs + "liveItem/Label_cp");
			stage.liveItem = liveItem;
			// BattleItem, IdolItem, RewardItem and GuestItem each return their root, which the
			// manager keeps as a template.
			stage.battleItem = BattleItem (prefabs + "battleItem");
			stage.idolItem = IdolItem (prefabs + "idolItem");
			stage.rewardItem = RewardItem (prefabs + "rewardItem");
			stage.friendItem = GuestItem (prefabs + "guestItem");
			// All the templates above are hidden at once, last.
			Make (root + "Prefabs").SetActive (false);
		}

		/// <summary>
		/// Builds a battle card: five sprites under the given path, whose root is returned without
		/// components.
		/// </summary>
		static GameObject BattleItem (string path)
		{
			foreach (string sprite in new[] { "Sprite_level", "Sprite_chara", "Sprite_frame", "Sprite_frame_back", "Sprite_rare" }) Sprite (path + "/" + sprite);
			return Make (path);
		}

		/// <summary>The story scene: the card, background, name and text, a tap to go on and a skip button.</summary>
		public static void StoryScene ()
		{
			// StoryManager comes first so that the next and skip buttons find it by name.
			Make ("StoryScene/StoryManager", typeof (StoryManager));
			Make ("StoryScene/StoryCamera", typeof (Camera), typeof (UICamera));
			Label ("StoryScene/messageLabel");
			Label ("StoryScene/nameLabel");
			Make ("StoryScene/CharaCard_story", typeof (UITexture));
			Make ("StoryScene/backScene", typeof (UITexture));
			Sprite ("StoryScene/BlackBack");
			Button ("StoryScene/Button_next", "StoryManager", "nextMessage");
			Button ("StoryScene/Button_skip", "StoryManager", "pushSkip");
		}

		/// <summary>The home menu: the team's cards, comment and voice, banners, news and the present box.</summary>
		public static void MenuHomeScene ()
		{
			const string root = "MenuHomeScene/UI Root (2D)/";
			MenuHomeManager home = Make ("MenuHomeScene/MenuHomeManager", typeof (MenuHomeManager), typeof (idol.util.ConnectManager)).GetComponent<MenuHomeManager> ();
			home.topWindow = MenuWindow (root + "Top");
			// The banner grid's cell width is set to 300.
			Make (root + "Top/ScrollBar/UIPanel (Clipped View)/UIGrid", typeof (UIGrid)).GetComponent<UIGrid> ().cellWidth = 300f;
			// The clipped panel gets a UIPanel and relays its tween end to MenuHomeManager's
			// onCompleteTweenBanner. This is separate from the Title relay that MenuWindow added.
			Relay (Make (root + "Top/ScrollBar/UIPanel (Clipped View)", typeof (UIPanel)), "MenuHomeManager", "onCompleteTweenBanner");
			Sprite (root + "Top/banner_sprite_right");
			Sprite (root + "Top/banner_sprite_left");
			// chara_0 has its texture in a child, and a UIButtonMessage without a target. Its name
			// sprite and label start disabled.
			Make (root + "Top/Charas/chara_0/chara", typeof (UITexture));
			Make (root + "Top/Charas/chara_0", typeof (UIButtonMessage));
			Sprite (root + "Top/Charas/chara_0_name/Sprite").enabled = false;
			Label (root + "Top/Charas/chara_0_name/Label").enabled = false;
			// Members 1 to 3 follow the pattern MemberN/chara_N/chara, each with a disabled hex
			// sprite.
			for (int i = 1; i < 4; i++) {
				Make (root + "Top/Member" + i + "/chara_" + i + "/chara", typeof (UITexture));
				Sprite (root + "Top/Member" + i + "/Sprite_hex1").enabled = false;
			}
			Label (root + "Top/Label_comment_home");
			Button (root + "Top/Button_Home_vote", null, null);
			Button (root + "Top/Button_stage", "MenuHomeManager", "pushStage");
			Button (root + "Top/Button_scout", "MenuHomeManager", "pushScout");
			Button (root + "Top/Button_present/Button", "MenuHomeManager", "PushBoxList");
			Label (root + "Top/Button_present/Label_presentCount");
			Sprite (root + "Top/Button_present/sprite_presentCount");
			Button (root + "Top/Button_news", "MenuHomeManager", "pushNews");
			// Button_news also takes UIButtonSound on top of the button parts.
			Make (root + "Top/Button_news", typeof (UIButtonSound));
			Label (root + "Top/Label_unreadInfoCount");
			Sprite (root + "Top/sprite_count");
			// The banner template's Button sends pushBanner without a target. The template root is
			// what gets stored, not the Button.
			Make (root + "Prefabs/bannerItem/Button", typeof (UIButtonMessage), typeof (BoxCollider)).GetComponent<UIButtonMessage> ().functionName = "pushBanner";
			Make (root + "Prefabs/bannerItem/Button/Texture", typeof (UITexture));
			home.bannerItem = Make (root + "Prefabs/bannerItem");
			// The present box shares this UI root, and its row template sits under the Prefabs
			// hidden on the next line.
			UserBoxWindow (root);
			Make (root + "Prefabs").SetActive (false);
		}

		/// <summary>The present box: its list, return button and row prefab; MenuManager tweens the box itself out.</summary>
		static void UserBoxWindow (string root)
		{
			// UserBoxManager goes on the box first; MenuWindow on the same path then adds the
			// window children to that object.
			UserBoxManager box = Make (root + "UserBox", typeof (UserBoxManager), typeof (idol.util.ConnectManager)).GetComponent<UserBoxManager> ();
			// Besides MenuWindow's relay on Title, the box root gets its own relay to
			// MenuManager's onCompleteTweenOut. The box therefore has OnCompleteTween components
			// on two objects.
			Relay (MenuWindow (root + "UserBox"), "MenuManager", "onCompleteTweenOut");
			// Return sends PushTop and has no target.
			Button (root + "UserBox/Title/Button_return", null, "PushTop");
			Make (root + "UserBox/Menu/UIGrid", typeof (UIGrid));
			// The box is placed at x 800.
			Make (root + "UserBox").transform.localPosition = new Vector3 (800f, 0f, 0f);
			Make (root + "Prefabs/userBoxItem", typeof (UserBoxStatus));
			Button (root + "Prefabs/userBoxItem/Button/Button_accept", null, "pushOpen");
			foreach (string label in new[] { "Label_id", "Label_title", "Label_text" }) Label (root + "Prefabs/userBoxItem/Button/" + label);
			Sprite (root + "Prefabs/userBoxItem/Button/Sprite_chara");
			// userBoxItem is the row root; the caller later deactivates the Prefabs object above
			// it.
			box.userBoxItem = Make (root + "Prefabs/userBoxItem");
		}

		/// <summary>The shop menu: idrop packs, AP refill and idol-slot extension for gold.</summary>
		public static void MenuShopScene ()
		{
			const string root = "MenuShopScene/UI Root (2D)/";
			MenuShopManager shop = Make ("MenuShopScene/MenuShopManager", typeof (MenuShopManager), typeof (idol.util.ConnectManager)).GetComponent<MenuShopManager> ();
			shop.topWindow = MenuWindow (root + "TopWindow");
			// The four menu items are buttons sending to MenuShopManager.
			Button (root + "TopWindow/Menu/UIGrid/1_menuItem", "MenuShopManager", "PushIdropMenu");
			Button (root + "TopWindow/Menu/UIGrid/2_menuItem", "MenuShopManager", "PushAP");
			Button (root + "TopWindow/Menu/UIGrid/3_menuItem", "MenuShopManager", "PushIdol");
			Button (root + "TopWindow/Menu/UIGrid/4_menuItem", "MenuShopManager", "PushGetIdop");
			shop.idropWindow = MenuWindow (root + "Idrop");
			Make (root + "Idrop/Menu/UIGrid", typeof (UIGrid));
			Button (root + "Idrop/Title/Button_return", "MenuShopManager", "PushTop");
			shop.verifiWindow = MenuWindow (root + "Verifi");
			// The shop item template sends PushIdrop and has no target.
			GameObject item = Make (root + "Prefabs/shopItem", typeof (PurchaseStatus), typeof (UIButtonMessage));
			item.GetComponent<UIButtonMessage> ().functionName = "PushIdrop";
			foreach (string label in new[] { "Label_name", "Label_count", "Label_money", "Label_comment" }) Label (root + "Prefabs/shopItem/" + label);
			shop.shopItem = item;
			Make (root + "Prefabs").SetActive (false);
		}

		/// <summary>The office menu: teams, merge training, upgrade, sale and the member list.</summary>
		public static void MenuOfficeScene ()
		{
			const string root = "MenuOfficeScene/UI Root (2D)/";
			MenuOfficeManager office = Make ("MenuOfficeScene/MenuOfficeManager", typeof (MenuOfficeManager), typeof (idol.util.ConnectManager)).GetComponent<MenuOfficeManager> ();
			office.topWindow = MenuWindow (root + "Top");
			office.levelUpSE = Clip ("se_levelup");
			Make (root + "Top/Menu", typeof (UIPanel), typeof (UIDraggablePanel));
			// Each entry is "path:function". "1_Menu_Team/Menu_team:PushTeam" makes
			// Top/Menu/UIGrid/1_Menu_Team/Menu_team, which sends PushTeam to MenuOfficeManager.
			string[] menus = { "1_Menu_Team/Menu_team:PushTeam", "2_Menu_Traning/Menu_power:PushPowerUp", "3_Menu_GradeUp/Menu_upgrade:PushUpGrade", "4_Menu_Member/Menu_view:PushIdolView", "5_Menu_Sell/Menu_sell:PushSell", "6_Menu_UserBox/Menu_box:PushBoxList", "7_Menu_Ranking/Menu_ranking:PushRanking" };
			foreach (string m in menus) Button (root + "Top/Menu/UIGrid/" + m.Split (':') [0], "MenuOfficeManager", m.Split (':') [1]);

			office.teamWindow = MenuWindow (root + "Team");
			Button (root + "Team/Title/Button_return", "MenuOfficeManager", "PushTopFromTeam");
			Make (root + "Team/UIPanel (Clipped View)", typeof (UIPanel));
			// Five teams of four members give 20 status windows.
			for (int t = 0; t < 5; t++) {
				string team = root + "Team/UIPanel (Clipped View)/TeamItem" + t;
				Make (team, typeof (BoxCollider));
				team += "/";
				for (int m = 0; m < 4; m++) {
					IdolStatusWindow (team + "Member" + m);
					// Each member's Chara_status records its slot: TeamItem2/Member3 gets team_id
					// 2 and member_id 3. The next line adds button parts to this same object,
					// which sends PushMemberSelect.
					teamPosition position = Make (team + "Member" + m + "/Back/Chara_status", typeof (teamPosition)).GetComponent<teamPosition> ();
					position.team_id = t;
					position.member_id = m;
					Button (team + "Member" + m + "/Back/Chara_status", "MenuOfficeManager", "PushMemberSelect");
				}
				Label (team + "TeamSkill/Label_name");
				Label (team + "TeamSkill/Label_summary");
				foreach (string label in new[] { "Label_appeal_cool", "Label_appeal_lovely", "Label_appeal_mysterious", "Label_appeal_pure", "Label_appeal_star", "Label_appeal_power", "Label_mental", "Label_hp", "Label_cost" })
					Label (team + "TeamData/" + label);
			}
			// The arrows are stored as GameObjects, not as sprites.
			office.rightArrow = Sprite (root + "Team/sprite_right").gameObject;
			office.leftArrow = Sprite (root + "Team/sprite_left").gameObject;

			// MemberListManager sits on MemberList, which MenuWindow then fills in as the select
			// window.
			MemberListManager list = Make (root + "MemberList", typeof (MemberListManager)).GetComponent<MemberListManager> ();
			office.selectWindow = MenuWindow (root + "MemberList");
			Button (root + "MemberList/Title/Button_return", "MenuOfficeManager", "PushTop");
			Label (root + "MemberList/Title/Label");
			Make (root + "MemberList/Menu", typeof (UIPanel));
			Make (root + "MemberList/Menu/UIGrid_IdolList", typeof (UIGrid));
			Label (root + "MemberList/Label_SellCount");
			Label (root + "MemberList/Label_sort");
			Label (root + "MemberList/MemberCount/Label");
			Button (root + "SelectButtonWindow/Button_enter", "MenuOfficeManager", "PushEnterButton");
			Button (root + "SelectButtonWindow/Button_resetList", "MenuOfficeManager", "PushResetList");
			// The list's target is the object that holds MenuOfficeManager.
			list.target = office.gameObject;
			Button (root + "MemberList/Button_sort", "MenuOfficeManager", "PushSort");
			// There is one sort button per value of SortTypeEnum, named "Button_" plus the value's
			// name. Each gets a TypeStatus holding that value.
			foreach (MemberListManager.SortTypeEnum sort in Enum.GetValues (typeof (MemberListManager.SortTypeEnum))) {
				Button (root + "SortWindow/Button_" + sort, "MenuOfficeManager", "PushSortItem");
				Make (root + "SortWindow/Button_" + sort, typeof (TypeStatus)).GetComponent<TypeStatus> ().sortType = sort;
			}
			// The selection badge is the card's first label and sprite (MemberListManager.resetAllSelect).
			Label (root + "Prefabs/listItem/Button/SelectNumber").enabled = false;
			// The sprite goes on the same SelectNumber object as the label, so one object carries
			// both components.
			Sprite (root + "Prefabs/listItem/Button/SelectNumber").enabled = false;
			// IdolItem reuses the listItem root already created by the badge paths above and adds
			// the card components to it.
			GameObject listItem = IdolItem (root + "Prefabs/listItem");
			// The BoxCollider is added unconditionally; IdolItem adds none to the root itself.
			listItem.AddComponent<BoxCollider> ();
			listItem.GetComponent<UIButtonMessage> ().functionName = "selectIdolItem";
			Sprite (root + "Prefabs/listItem/Button/Sprite_new").enabled = false;
			// The same listItem template goes to MemberListManager here and to MenuOfficeManager
			// further down.
			list.idolItem = listItem;

			office.powerUpWindow = MenuWindow (root + "PowerUp");
			Button (root + "PowerUp/Title/Button_return", "MenuOfficeManager", "PushTop");
			IdolStatusWindow (root + "PowerUp/member_powerUp/Member0");
			// The base card's status panel is itself a button that sends backLevelUp.
			Button (root + "PowerUp/member_powerUp/Member0/Back/Chara_status", "MenuOfficeManager", "backLevelUp");
			Label (root + "PowerUp/member_powerUp/Member0/Label_getExp");
			Label (root + "PowerUp/member_powerUp/Member0/Label_exp");
			Label (root + "PowerUp/member_powerUp/Member0/Label_nextExp");
			Make (root + "PowerUp/member_powerUp/Member0/Slider_exp", typeof (UISlider));
			Label (root + "PowerUp/member_powerUp/Label_coin");
			// The base and partner buttons both send PushPowerUp.
			Button (root + "PowerUp/member_powerUp/Button_selectBase", "MenuOfficeManager", "PushPowerUp");
			Button (root + "PowerUp/member_powerUp/Button", "MenuOfficeManager", "pushIdolComp");
			Button (root + "PowerUp/member_powerUp/Button_partner", "MenuOfficeManager", "PushPowerUp");
			// The partner slot that the partner list's remove item clears (MenuOfficeManager.removePartnerIdol).
			Make (root + "PowerUp/member_powerUp/Button_partner", typeof (teamPosition)).GetComponent<teamPosition> ().member_id = 1;
			IdolStatusWindow (root + "PowerUp/member_powerUp/Member1");
			Make (root + "PowerUp/Menu/UIGrid", typeof (UIGrid));
			Make (root + "PowerUp/Slider_getExp", typeof (UISlider));
			office.upGradeWindow = MenuWindow (root + "UpGrade");
			Button (root + "UpGrade/Title/Button_return", "MenuOfficeManager", "PushTop");
			Button (root + "UpGrade/member_upGrade/Button", "MenuOfficeManager", "pushIdolGradeUp");
			Label (root + "UpGrade/member_upGrade/Button/Label2");
			Label (root + "UpGrade/Label_coin");
			IdolStatusWindow (root + "UpGrade/member_upGrade/Member0");
			IdolStatusWindow (root + "UpGrade/member_upGrade/MemberUpGrade");
			// There are five material cards, Member1 to Member5, each with its Sprite_new
			// disabled.
			for (int m = 1; m < 6; m++) {
				IdolItem (root + "UpGrade/member_upGrade/Member" + m);
				Sprite (root + "UpGrade/member_upGrade/Member" + m + "/Button/Sprite_new").enabled = false;
			}
			office.trainingWindow = MenuWindow (root + "Training");
			office.rankingWindow = MenuWindow (root + "Ranking");
			Button (root + "Ranking/Title/Button_return", "MenuOfficeManager", "PushTop");
			Button (root + "Ranking/Button_ranking", "MenuOfficeManager", "SelectRanking");
			Button (root + "Ranking/RankingStatusWindow/Button_vote", "MenuOfficeManager", "SelectVote");
			Button (root + "Ranking/RankingStatusWindow/Button_return", "MenuOfficeManager", "ReturnRanking");
			Button (root + "Ranking/RankingVoteWindow/Button_return", "MenuOfficeManager", "ReturnVote");
			// A chained assignment gives both ranking sub-windows the same position, x −800.
			Make (root + "Ranking/RankingStatusWindow").transform.localPosition = Make (root + "Ranking/RankingVoteWindow").transform.localPosition = new Vector3 (-800f, 0f, 0f);
			// The office builds its own present box under its UI root and stores the box object
			// itself.
			UserBoxWindow (root);
			office.boxListWindow = Make (root + "UserBox");
			office.idolItem = listItem;

			MenuOfficeAnimation movie = Make ("MenuOfficeScene/Movie", typeof (MenuOfficeAnimation)).GetComponent<MenuOfficeAnimation> ();
			movie.back_1 = Make ("MenuOfficeScene/Movie/back_1");
			movie.back_2 = Make ("MenuOfficeScene/Movie/back_2");
			Make ("MenuOfficeScene/Movie/CharaCardList");
			Make ("MenuOfficeScene/Movie/CharaCardList2");
			Make ("MenuOfficeScene/Movie/Stars", typeof (ParticleSystem));
			Make ("MenuOfficeScene/Movie/Lightbeam", typeof (MeshRenderer));
			Make ("MenuOfficeScene/Movie/gachaCamera", typeof (Camera));
			WhiteOut white = Make ("MenuOfficeScene/Movie/White", typeof (UISprite), typeof (WhiteOut)).GetComponent<WhiteOut> ();
			// One fanfare clip is shared by the movie's field and both WhiteOut fields through the
			// chained assignment.
			movie.funfale = white.funfale = white.funfale2 = Clip ("se_fanfare");
			// The movie and WhiteOut share one charaCard template, which gets a UITexture.
			movie.charaCard = white.charaCard = Make ("MenuOfficeScene/Prefabs/charaCard", typeof (UITexture));
			movie.rainbow = Make ("MenuOfficeScene/Prefabs/rainbow");
			// MenuOfficeScene/Prefabs is a different object from the UI root's Prefabs, which is
			// hidden at the end.
			Make ("MenuOfficeScene/Prefabs").SetActive (false);
			Make ("MenuOfficeScene/GetLabel", typeof (UISprite));
			// Each effect's child is hidden before its parent gets EffectManager.
			Make ("MenuOfficeScene/LevelUpEffect_office/Effect").SetActive (false);
			Make ("MenuOfficeScene/LevelUpEffect_office", typeof (EffectManager));
			Make ("MenuOfficeScene/SkillLevelUpEffect_office/Effect").SetActive (false);
			Make ("MenuOfficeScene/SkillLevelUpEffect_office", typeof (EffectManager));
			Make (root + "Prefabs").SetActive (false);
		}

		/// <summary>A scout offer: price, count, expiry, its banner and its draw buttons.</summary>
		static GameObject GachaItem (string path)
		{
			foreach (string label in new[] { "Label_value_1", "Label_item", "Label_date" }) Label (path + "/" + label);
			foreach (string sprite in new[] { "Mark_1", "sprite_frame", "Background_kigen" }) Sprite (path + "/" + sprite);
			Make (path + "/texture", typeof (UITexture));
			// The single and ten-draw buttons get function names only, with no target.
			Button (path + "/Button_nomal", null, "PushGachaNomal");
			Button (path + "/Button_10", null, "PushGachaContinuous");
			Label (path + "/Button_10/Label");
			// GachaStatus is added to the root last, after all its children exist.
			return Make (path, typeof (GachaStatus));
		}

		/// <summary>The scout menu: the offers, the draw's reveal and the result list.</summary>
		public static void MenuGachaScene ()
		{
			const string root = "MenuGachaScene/UI Root (2D)/";
			MenuGachaManager gacha = Make ("MenuGachaScene/MenuGachaManager", typeof (MenuGachaManager), typeof (idol.util.ConnectManager)).GetComponent<MenuGachaManager> ();
			gacha.topWindow = MenuWindow (root + "Top");
			Make (root + "Top/Title/UIPanel_banner/UIGrid", typeof (UIGrid));
			Make (root + "Top/Title/UIPanel_banner", typeof (UIPanel));
			Make (root + "Top/Etc/Menu/UIGrid", typeof (UIGrid));
			GachaItem (root + "Top/Etc/GachaItem_nomal");
			Sprite (root + "Top/sprite_right_gacha");
			Sprite (root + "Top/sprite_left_gacha");
			gacha.resultWindow = MenuWindow (root + "Result");
			Make (root + "Result/Menu/UIGrid", typeof (UIGrid));
			Button (root + "Result/Title/Button_return", "MenuGachaManager", "reloadTop");
			gacha.gachaItem = GachaItem (root + "Prefabs/gachaItem");
			GameObject idolItem = IdolItem (root + "Prefabs/idolItem");
			// As with the office list card, the root gets a BoxCollider and selectIdolItem as its
			// function.
			idolItem.AddComponent<BoxCollider> ();
			idolItem.GetComponent<UIButtonMessage> ().functionName = "selectIdolItem";
			Sprite (root + "Prefabs/idolItem/Button/Sprite_new").enabled = false;
			gacha.idolItem = idolItem;
			// The banner template is reached by walking up from Texture: its parent is Button,
			// whose parent is bannerItem. The stored object is therefore the template root.
			gacha.bannerItem = Make (root + "Prefabs/bannerItem/Button/Texture", typeof (UITexture)).transform.parent.parent.gameObject;

			const string movie = "MenuGachaScene/Movie/";
			MenuGachaAnimation animation = Make ("MenuGachaScene/Movie", typeof (MenuGachaAnimation)).GetComponent<MenuGachaAnimation> ();
			animation.pageSE = Clip ("se_page");
			Make (movie + "CharaCardList2");
			Make (movie + "CharaCardList");
			Make (movie + "gachaCamera", typeof (Camera));
			Make (movie + "Stars", typeof (ParticleSystem));
			Make (movie + "GetLabel", typeof (UILabel));
			Make (movie + "loading_fx/Effect").SetActive (false);
			Make (movie + "loading_fx", typeof (EffectManager));
			WhiteOutGacha white = Make (movie + "White", typeof (UISprite), typeof (WhiteOutGacha)).GetComponent<WhiteOutGacha> ();
			// One fanfare clip fills both WhiteOutGacha fields.
			white.funfale = white.funfale2 = Clip ("se_fanfare");
			Make ("MenuGachaScene/Prefabs/gachaGetItem/back");
			Make ("MenuGachaScene/Prefabs/gachaGetItem/Chara/CharaCard", typeof (UITexture));
			white.gachaGetItem = Make ("MenuGachaScene/Prefabs/gachaGetItem");
			Sprite ("MenuGachaScene/Prefabs/personalItem/back/backProfile");
			Sprite ("MenuGachaScene/Prefabs/personalItem/back/backSprite");
			animation.gachaPersonalItem = Make ("MenuGachaScene/Prefabs/personalItem");
			// Two Prefabs objects are hidden here. The scene-level one holds the reveal items, and
			// the UI root's one holds the list templates.
			Make ("MenuGachaScene/Prefabs").SetActive (false);
			Make (root + "Prefabs").SetActive (false);
		}

		/// <summary>The friend menu: the friend list, the search by friend code and the offers received.</summary>
		public static void MenuFriendScene ()
		{
			const string root = "MenuFriendScene/UI Root (2D)/";
			MenuFriendManager friend = Make ("MenuFriendScene/MenuFriendManager", typeof (MenuFriendManager), typeof (idol.util.ConnectManager)).GetComponent<MenuFriendManager> ();
			friend.topWindow = MenuWindow (root + "TopWindow");
			Button (root + "TopWindow/Menu/UIGrid/Button_list", "MenuFriendManager", "PushFriendList");
			Button (root + "TopWindow/Menu/UIGrid/Button_search", "MenuFriendManager", "PushFriendIdSearch");
			Button (root + "TopWindow/Menu/UIGrid/Button_accept", "MenuFriendManager", "PushAccept");
			friend.friendListWindow = MenuWindow (root + "FriendList");
			Make (root + "FriendList/Menu/UIGrid", typeof (UIGrid));
			friend.friendAcceptWindow = MenuWindow (root + "FriendAccept");
			Make (root + "FriendAccept/Menu/UIGrid", typeof (UIGrid));
			friend.friendIdSearchWindow = MenuWindow (root + "FriendSearch");
			// The three sub-windows' return buttons all send PushTop.
			foreach (string window in new[] { "FriendList", "FriendAccept", "FriendSearch" }) Button (root + window + "/Title/Button_return", "MenuFriendManager", "PushTop");
			Label (root + "FriendSearch/InputID/Label");
			Label (root + "FriendSearch/MyID");
			Button (root + "FriendSearch/Button_search", "MenuFriendManager", "sarchID");
			Make (root + "SelectFriendWindow");
			// The friend card starts from GuestItem's layout. Its root gets a BoxCollider and the
			// function pushIdolMenu.
			GameObject item = GuestItem (root + "Prefabs/friendItem");
			item.AddComponent<BoxCollider> ();
			item.GetComponent<UIButtonMessage> ().functionName = "pushIdolMenu";
			// The Button child that GuestItem created also gets a BoxCollider.
			Make (root + "Prefabs/friendItem/Button", typeof (BoxCollider));
			// Calling Button again on GuestItem's accept and cancel paths keeps the null target
			// and sets their function names.
			Button (root + "Prefabs/friendItem/Button/Button_accept", null, "pushAcccept");
			Button (root + "Prefabs/friendItem/Button/Button_cancel", null, "pushCancel");
			// Unlike accept and cancel, the favourite buttons name MenuFriendManager as their
			// target.
			Button (root + "Prefabs/friendItem/Button/Button_fav", "MenuFriendManager", "pushFav");
			Button (root + "Prefabs/friendItem/Button/Button_favRemove", "MenuFriendManager", "pushFavRemove");
			Label (root + "Prefabs/friendItem/Button/Label_userId");
			Label (root + "Prefabs/friendItem/Button/Label_userFriendId");
			Sprite (root + "Prefabs/friendItem/Button/Sprite_fav").enabled = false;
			friend.friendItem = item;
			Make (root + "Prefabs").SetActive (false);
		}

		/// <summary>The settings menu.</summary>
		public static void MenuEtcScene ()
		{
			// The manager is made before the checkbox below looks it up by name.
			MenuEtcManager etc = Make ("MenuEtcScene/MenuEtcManager", typeof (MenuEtcManager), typeof (idol.util.ConnectManager)).GetComponent<MenuEtcManager> ();
			const string root = "MenuEtcScene/UI Root (2D)/";
			etc.topWindow = MenuWindow (root + "TopWindow");
			// Each entry is "button:function" under TopWindow's grid, and all of them send to
			// MenuEtcManager.
			string[] menus = { "Button_option:pushOption", "Button_policy:pushPolicy", "Button_support:pushSupport", "Button_transfer:pushTransfer", "Button_cache:resetEasySave", "Button_easySave:resetSetup", "Button_title:PushTitle" };
			foreach (string m in menus) Button (root + "TopWindow/Menu/UIGrid/" + m.Split (':') [0], "MenuEtcManager", m.Split (':') [1]);
			etc.optionWindow = MenuWindow (root + "OptionWindow");
			Label (root + "OptionWindow/ID/Label_id");
			Label (root + "OptionWindow/ID/Label_pass");
			// The checkbox is wired directly rather than through Button. It sends reverseCheck to
			// the object found as "MenuEtcManager".
			UICheckbox reverse = Make (root + "OptionWindow/Checkbox_reverse", typeof (UICheckbox), typeof (BoxCollider)).GetComponent<UICheckbox> ();
			reverse.eventReceiver = GameObject.Find ("MenuEtcManager");
			reverse.functionName = "reverseCheck";
			etc.supportWindow = MenuWindow (root + "SupportWindow");
			Label (root + "SupportWindow/ID/Label_id");
			Button (root + "SupportWindow/Button_help", "MenuEtcManager", "PushHelp");
			Button (root + "SupportWindow/Button_support", "MenuEtcManager", "pushSupportWeb");
			etc.policyWindow = MenuWindow (root + "PolicyWindow");
			foreach (string page in new[] { "Button_kiyaku:pushKiyaku", "Button_tokutei:pushTokutei", "Button_sikin:pushSikin" })
				Button (root + "PolicyWindow/" + page.Split (':') [0], "MenuEtcManager", page.Split (':') [1]);
			etc.transferWindow = MenuWindow (root + "TransferWindow");
			Label (root + "TransferWindow/Input_ID/Label");
			Label (root + "TransferWindow/Input_PASS/Label");
			Button (root + "TransferWindow/Button_restart", "MenuEtcManager", "selectRestart");
			// The four sub-windows' return buttons all send PushTop.
			foreach (string window in new[] { "OptionWindow", "SupportWindow", "PolicyWindow", "TransferWindow" }) Button (root + window + "/Title/Button_return", "MenuEtcManager", "PushTop");
			// MessageWindow is stored as a plain object, and its title and message labels sit
			// under UIPanel_Window.
			etc.MessageWindow = Make (root + "MessageWindow");
			Label (root + "MessageWindow/UIPanel_Window/Title");
			Label (root + "MessageWindow/UIPanel_Window/MessageLabel");
		}
	}
}
