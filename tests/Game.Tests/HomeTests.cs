/*
 * Covers the home screen and the menus reached from it: badges, rotating news, banners, presents,
 * AP refill, shop, settings, the web view, ad calls and the character scene. Each test starts from
 * a newly launched account and taps named objects. It then checks the server account and often the
 * client's DataManager copy too, since a change must reach both. Host.Frames and Host.RunUntil
 * give replies and transitions time to arrive. Each RunUntil is asserted true, so a condition that
 * never holds within its frame limit fails the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HomeTests
	{
		readonly GameServer.Server server = TestServer.server;
		GameServer.Account account;

		public HomeTests ()
		{
			account = Scene.LaunchNewAccount (PlayerPrefsManager.MENU_MESSAGE, PlayerPrefsManager.USERBOX_MESSAGE, PlayerPrefsManager.SHOP_MESSAGE);
		}

		[Fact]
		public void HomeShowsBadgesNewsBannersAndTheLeader ()
		{
			Assert.Equal ("3", Scene.Text ("Button_present/Label_presentCount"));
			Assert.Equal ("3", Scene.Text ("Label_unreadInfoCount"));
			Assert.Equal ("Welcome to the office!", Scene.Text ("Label_news"));
			// News rotates every 160 frames between two items. After 160 frames the second item
			// shows, and after 320 the first is back.
			Host.Frames (160);
			Assert.Equal ("Maintenance notice", Scene.Text ("Label_news"));
			Host.Frames (160);
			Assert.Equal ("Welcome to the office!", Scene.Text ("Label_news"));
			Transform banners = GameObject.Find ("UIPanel (Clipped View)/UIGrid").transform;
			// Banner objects are named by their link paths, so this one check covers both order
			// and links. The second banner sits 300 units along x.
			Assert.Equal (new[] { "/web/detailEvent?eventId=1", "/web/detailEvent?eventId=2&tab=1" }, banners.Cast<Transform> ().Select (b => b.name));
			Assert.Equal (300f, banners.GetChild (1).localPosition.x);
			Assert.Equal ("Aoi", Scene.Text ("chara_0_name/Label"));
			Assert.Equal ("serif 1001-4", Scene.Text ("Label_comment_home"));
			Assert.Contains (AudioSource.oneShots, c => c.name == "voice_1001_4");

			// The banners have turned once and can be tapped again.
			Scene.Press (banners.GetChild (1).GetChild (0).gameObject);
			Assert.True (GameObject.Find ("WebView").GetComponent<WebViewObject> ().visible);
			Assert.StartsWith (server.url + "/web/detailEvent", GameObject.Find ("WebView").GetComponent<WebViewObject> ().url);

			// With the team's second slot empty, the third member's cut is loaded and shrunk once.
			account.teams [0].userIdolId3 = account.teams [0].userIdolId2;
			account.teams [0].userIdolId4 = account.idols [2].id;
			account.teams [0].userIdolId2 = 0;
			Scene.LoginAs (account);
			Host.Frames (30);
			// chara_1 stays at full scale, while chara_2 and chara_3 are at 0.5: one halving, not
			// two.
			Assert.Equal (new[] { 1f, 0.5f, 0.5f }, new[] { 1, 2, 3 }.Select (i => GameObject.Find ("chara_" + i).transform.localScale.x));
		}

		[Fact]
		public void OpeningAPresentGrantsItAndCountsTheBadgeDown ()
		{
			// The starting coin is read first, since the gift adds 500 on top of it.
			int coin = account.user.coin;
			Scene.Click ("Button_present/Button");
			Host.Frames (3);
			Transform rows = GameObject.Find ("UserBox/Menu/UIGrid").transform;
			Assert.Equal (3, rows.childCount);
			// The row is picked by title, so the order of the other presents does not matter.
			Transform coinRow = rows.Cast<Transform> ().First (r => r.Find ("Button/Label_title").GetComponent<UILabel> ().text == "Welcome gift");
			Assert.Equal ("loginRewardIcon_1", coinRow.Find ("Button/Sprite_chara").GetComponent<UISprite> ().spriteName);
			coinRow.Find ("Button/Button_accept").GetComponent<UIButtonMessage> ().OnClick ();
			Host.Frames (3);
			// Coins are checked on the server, in DataManager.myUser and in the header, so the
			// grant must reach all three.
			Assert.Equal (coin + 500, account.user.coin);
			Assert.Equal (coin + 500, DataManager.myUser.coin);
			Assert.Equal ((coin + 500).ToString (), Scene.Text ("Header/Label_coin"));
			Assert.Equal ("2", Scene.Text ("Button_present/Label_presentCount"));
			Assert.Equal (2, rows.childCount);
			Assert.Equal ("500 コイン\nを 獲得しました", Scene.Text ("GetWindow/Window/Title"));
			// The server's present box goes from three to two.
			Assert.Equal (2, account.boxes.Count);
			Scene.Click ("GetWindow/Window/Button_ok");
			// A tab pressed with the box open leaves home for the next menu.
			Scene.Click ("Button1_Stage");
			Assert.True (Host.RunUntil (() => GameObject.Find ("MenuStageManager") != null, 30));
		}

		[Fact]
		public void TheScoutButtonOpensTheScoutMenu ()
		{
			Scene.Click ("Top/Button_scout");
			Assert.True (Host.RunUntil (() => GameObject.Find ("MenuGachaManager") != null, 30));
			// The home scene object is gone once scout opens, so menus replace one another rather
			// than stack.
			Assert.Null (GameObject.Find ("MenuHomeScene"));
			Assert.Equal (SceneManager.MENU_GACHA, SceneManager.nowMenuSceneName);
		}

		[Fact]
		public void TheTitleButtonGoesBackToTheTitleWhereATapLogsInAgain ()
		{
			Scene.OpenMenu (SceneManager.MENU_ETC);
			// Clearing the scene log first leaves only what the title button loads, which must be
			// the title scene alone.
			Host.loadedScenes.Clear ();
			Scene.Click ("Button_title");
			Host.Frames (3);
			Assert.Equal (new[] { SceneManager.TITLE }, Host.loadedScenes);
			Assert.Null (GameObject.Find ("MainScene"));
			Assert.Null (GameObject.Find ("MenuEtcScene"));
			// Tapping on the title must bring back home as the same user, not a new one.
			Assert.True (Example.Scenes.RunTappingTitle (() => GameObject.Find ("MenuHomeManager") != null));
			Assert.Equal (account.user.id, DataManager.myUser.id);
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void GoldRefillsApOrIsRefusedWithoutIt ()
		{
			// Five AP and one gold: the refill uses the single gold and fills AP to maxCp. The
			// second try, with no gold left, is refused and AP stays at 5.
			account.user.cp = 5;
			account.user.gold = 1;
			GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviAPWindow ();
			Scene.Yes ();
			Host.Frames (3);
			Assert.Equal ("回復しました", Scene.Bubble ());
			Assert.Equal (account.user.maxCp, account.user.cp);
			Assert.Equal (0, account.user.gold);
			Assert.Equal (account.user.maxCp + "/" + account.user.maxCp, Scene.Text ("Header/Label_ap_value"));

			account.user.cp = 5;
			GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviAPWindow ();
			Scene.Yes ();
			Host.Frames (3);
			Assert.Equal ("アイドロップが足りません", Scene.Bubble ());
			Assert.Equal (5, account.user.cp);
		}

		[Fact]
		public void ShopListsPacksRefusesThePurchaseAndExtendsSlotsForGold ()
		{
			Scene.OpenMenu (SceneManager.MENU_SHOP);
			Assert.Null (GameObject.Find ("4_menuItem"));
			Scene.Click ("1_menuItem");
			Transform packs = GameObject.Find ("Idrop/Menu/UIGrid").transform;
			Assert.Equal (new[] { "Idrop x5", "Idrop x30" }, packs.Cast<Transform> ().Select (p => p.Find ("Label_name").GetComponent<UILabel> ().text));
			Assert.Equal ("価格　￥600", packs.GetChild (1).Find ("Label_money").GetComponent<UILabel> ().text);
			int gold = account.user.gold;
			packs.GetChild (1).GetComponent<UIButtonMessage> ().OnClick ();
			Host.Frames (3);
			// The purchase is refused. Gold stays as it was, and the modal window ends at x -1000.
			Assert.Equal ("購入できませんでした", Scene.Bubble ());
			Assert.Equal (gold, account.user.gold);
			Assert.Equal (-1000f, GameObject.Find ("ModalWindow").transform.localPosition.x);

			Scene.Click ("Button_navi");
			// A refill refused with "no", then two yes/no prompts in a row, and the plain bubble after them tapped away.
			int slots = account.user.maxIdolSize;
			Scene.Click ("2_menuItem");
			Scene.Click ("fukidashi_yes_no/Button_no");
			Scene.Click ("3_menuItem");
			Scene.Yes ();
			Host.Frames (3);
			// Each extension adds five slots for one gold. The second one's bubble names the new
			// total, slots + 10.
			Assert.Equal (slots + 5, account.user.maxIdolSize);
			Assert.Equal (slots + 5, DataManager.myUser.maxIdolSize);
			Assert.Equal (gold - 1, account.user.gold);
			Scene.Click ("3_menuItem");
			Scene.Yes ();
			Host.Frames (3);
			Assert.Equal ("アイドル所持枠が" + (slots + 10) + "人に\n拡張されました", Scene.Bubble ());
			Scene.Click ("Button_navi");
			Host.Frames (5);
			// Closing the navi returns it to x -800 and enables the UI camera again for input.
			Assert.Equal (-800f, GameObject.Find ("NaviManager").transform.localPosition.x);
			Assert.True (GameObject.Find ("CommonCamera").GetComponent<UICamera> ().enabled);
		}

		[Fact]
		public void SettingsShowTheAccountThePagesAndResetTheSetup ()
		{
			Scene.OpenMenu (SceneManager.MENU_ETC);
			Scene.Click ("Button_option");
			Assert.Equal (account.user.userCode, Scene.Text ("OptionWindow/ID/Label_id"));
			Assert.Equal (account.user.password, Scene.Text ("OptionWindow/ID/Label_pass"));
			GameObject.Find ("Checkbox_reverse").GetComponent<UICheckbox> ().OnClick ();
			Assert.Equal (0, PlayerPrefs.GetInt ("Reverse"));
			Scene.Click ("OptionWindow/Title/Button_return");
			Scene.Click ("Button_support");
			Scene.Click ("SupportWindow/Button_support");
			// The support page opens outside the app, so it is read from Application.openedUrls
			// rather than from the web view.
			Assert.Equal (server.url + "/static_page/html/support.html", Application.openedUrls.Last ());
			Scene.Click ("SupportWindow/Title/Button_return");
			Scene.Click ("Button_policy");
			Scene.Click ("PolicyWindow/Button_kiyaku");
			Assert.Equal (server.url + "/static_page/html/riyou.html", GameObject.Find ("WebView").GetComponent<WebViewObject> ().url);
			// A real HTTP GET proves the test server serves the terms page at the URL the web view
			// holds.
			Assert.Equal (200, (int)new System.Net.Http.HttpClient ().GetAsync (GameObject.Find ("WebView").GetComponent<WebViewObject> ().url).Result.StatusCode);
			// resetSetup clears the setup flag. The next launch then goes through SETUP and ends
			// on a different user.
			GameObject.Find ("MenuEtcManager").SendMessage ("resetSetup");
			Assert.Equal (0, PlayerPrefs.GetInt ("setup"));
			Scene.Launch ();
			Assert.Contains (SceneManager.SETUP, Host.loadedScenes);
			Assert.NotEqual (account.user.id, DataManager.myUser.id);
		}

		[Fact]
		public void WebViewOpensTheNewsWithTheSessionAndClosesOnItsCallback ()
		{
			Application.platform = RuntimePlatform.WindowsEditor;
			Scene.Click ("Button_news");
			WebViewObject web = GameObject.Find ("WebView").GetComponent<WebViewObject> ();
			Assert.True (web.visible);
			// The news URL carries the session as a jsessionid path parameter, plus sid and userId
			// query values.
			Assert.Equal (server.url + "/web/information;jsessionid=" + util.HttpJson.sessionId + "?sid=" + util.HttpJson.sid
				+ "&userId=" + account.user.id, web.url);
			Assert.False (GameObject.Find ("Button_stage").GetComponent<UIButton> ().isEnabled);
			Assert.Equal (200, new System.Net.Http.HttpClient ().GetAsync (web.url).Result.StatusCode.GetHashCode ());
			// After the page has been fetched, the server account shows its info as read.
			Assert.True (account.infoRead);

			// The page's click callback closes the web view and enables the stage button, which
			// stays disabled while the view is open.
			web.EvaluateFromPage ("click");
			Assert.False (web.visible);
			Assert.False (GameObject.Find ("WebView").GetComponent<WebViewManager> ().isWebView);
			Assert.True (GameObject.Find ("Button_stage").GetComponent<UIButton> ().isEnabled);

			GameObject.Find ("UIPanel (Clipped View)/UIGrid").transform.GetChild (1).GetChild (0).GetComponent<UIButtonMessage> ().OnClick ();
			// Only the first three '&'-separated pieces are compared: "...?eventId=2", "tab=1" and
			// "sid=...". Anything appended after sid is ignored.
			Assert.Equal (server.url + "/web/detailEvent;jsessionid=" + util.HttpJson.sessionId + "?eventId=2&tab=1&sid=" + util.HttpJson.sid, Application.openedUrls.Last ().Split ('&').Take (3).Aggregate ((a, b) => a + "&" + b));
		}

		[Fact]
		public void AdCallsReachTheAdServiceWhichShowsNothing ()
		{
			// Noah.Instance keeps a list of call names. Clearing it first means only the calls
			// from the two methods below are compared.
			NoahUnity.Noah.Instance.calls.Clear ();
			NoahManager noah = GameObject.Find ("Noah").GetComponent<NoahManager> ();
			noah.showBannerStandard ();
			noah.connectAndCommitOffer ();
			Assert.Equal (new[] { "GetBannerSize", "ShowBannerView", "SetBannerEffect", "Connect" }, NoahUnity.Noah.Instance.calls);
			// After the connect call, the client still does not count as connected.
			Assert.False (DataManager.isConnectNoah);
		}

		[Fact]
		public void CharacterScenePlacesTheDownloadedModelAndGeneratesFromItsConfig ()
		{
			Host.Build (Example.Scenes.CharacterScene);
			// Up to ten frames are allowed for the model to appear under CharaCamera.
			Assert.True (Host.RunUntil (() => GameObject.Find ("CharaCamera").transform.childCount > 0, 10));
			Transform model = GameObject.Find ("CharaCamera").transform.GetChild (0);
			// "(Clone)" is the suffix Unity gives an instantiated copy's name.
			Assert.Equal ("miku(Clone)", model.name);
			Assert.Equal (new Vector3 (0, 0, 50), model.localPosition);

			GameObject.Find ("AddCharacter").SendMessage ("pushEnter4");
			Host.Frames (2);
			GameObject character = GameObject.Find ("AddCharacter").GetComponent<AddCharacter> ().character;
			Assert.Equal ("female", character.name);
			Assert.Equal ("female_top-1", character.transform.Find ("top").GetComponent<Renderer> ().sharedMaterial.name);
			// An empty download label means no download message is left showing once the character
			// is built.
			Assert.Equal ("", Scene.Text ("Label_download"));
		}
	}
}
