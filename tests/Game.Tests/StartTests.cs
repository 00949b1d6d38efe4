/*
 * Drives the game from launch through first-time setup, login, account transfer and network
 * failures, against a game server started once in-process, and checks the scenes loaded,
 * PlayerPrefs, DataManager state and header labels. TestServer's static field holds one server
 * that every test class shares, so accounts made by earlier tests stay on it. The StartTests
 * constructor runs before each fact: it resets the scene, points DataManager.hostUrl at that
 * server and clears the cached master resource map. Tests then compare the client's saved values
 * with the server's own account and master records.
 */
using System.Collections.Generic;
using Example;
using idol.entity;
using idol.response.setup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game-server stand-in, started once in-process on a free port.</summary>
	public static class TestServer
	{
		/// <summary>
		/// The static initializer runs once, on first access, so every test in the run sees the
		/// same server and its accumulated accounts.
		/// </summary>
		public static readonly GameServer.Server server = GameServer.Server.Start (0);
	}

	public class StartTests
	{
		readonly GameServer.Server server = TestServer.server;

		/// <summary>
		/// xUnit builds a new instance for each fact, so this reset happens before every test in
		/// the class.
		/// </summary>
		public StartTests ()
		{
			Scene.Reset ();
			DataManager.hostUrl = server.url;
			DataManager.masterResourceMap.Clear ();
		}

		[Fact]
		public void FirstLaunchCreatesAnAccountAndTheNextLogsIn ()
		{
			// With no saved user this launch goes through the movie and setup, so the ID and
			// password in PlayerPrefs must match the account the server just made.
			Scene.Launch ();
			long id = PlayerPrefs.GetInt (PlayerPrefsManager.USER_ID);
			User user = server.accounts [id].user;
			Assert.Equal (user.password, PlayerPrefs.GetString (PlayerPrefsManager.PASSWORD));
			Assert.Equal (new[] { SceneManager.TITLE, SceneManager.MOVIE, SceneManager.SETUP, SceneManager.TITLE, SceneManager.MAIN, SceneManager.MENU_HOME }, Host.loadedScenes);
			Assert.Equal ("Producer", Scene.Text ("Header/Label_name"));
			Assert.Equal (user.coin.ToString (), Scene.Text ("Header/Label_coin"));
			Assert.Equal (user.gold.ToString (), Scene.Text ("Header/Label_gold"));
			Assert.Equal ("20/20", Scene.Text ("Header/Label_ap_value"));
			Assert.Equal ("menu", GameObject.Find ("SceneManager").GetComponent<AudioSource> ().clip.name);
			Assert.True (GameObject.Find ("SceneManager").GetComponent<AudioSource> ().isPlaying);
			Assert.Equal (5, DataManager.userIdolMap.Count);

			// The second launch finds the saved credentials, so it skips movie and setup and goes
			// straight from title to main.
			Scene.Launch ();
			Assert.Equal (new[] { SceneManager.TITLE, SceneManager.MAIN, SceneManager.MENU_HOME }, Host.loadedScenes);
			Assert.Equal (id, DataManager.myUser.id);
			Assert.Equal ("Producer", Scene.Text ("Header/Label_name"));
		}

		[Fact]
		public void LoginSavesTheMasterTablesThatTheCacheReadsBack ()
		{
			Scene.Launch ();
			var idolNames = DataManager.idolList.ConvertAll (i => i.name);
			Assert.Equal (4, idolNames.Count);
			// Emptying the lists and reloading them through setTableList proves that login saved
			// the idol and player-level tables locally.
			DataManager.idolList = new List<Idol> ();
			DataManager.playerLvList = new List<PlayerLv> ();
			DataManager.setTableList ("idol");
			DataManager.setTableList ("playerLv");
			Assert.Equal (idolNames, DataManager.idolList.ConvertAll (i => i.name));
			Assert.Equal (server.master.playerLvList.Count, DataManager.playerLvList.Count);
			Assert.Equal ("Aoi", DataManager.getIdolData (1001).name);
			Assert.Equal (3, DataManager.getIdolData (1001).idolLvList.Count);
			// The resource map is stored as a byte list through ES2 and turned back into a
			// dictionary by Serializer.
			var resources = (Dictionary<long, MasterResource>)Serializer.loadBinary (ES2.LoadList<byte> ("masterResource"));
			Assert.Equal ("bgm/menu.assetbundle", resources [80002].resourcePath);
		}

		[Fact]
		public void AccountTransferLogsInAsTheOtherUser ()
		{
			// The second account is made by posting to /setup directly, so the test knows its ID
			// and password before the client logs in as someone else.
			var www = new WWW (server.url + "/setup", new WWWForm ());
			SetupResponse other = util.HttpJson.getData<SetupResponse> (www);
			Scene.Launch ();
			Assert.NotEqual (other.userId, DataManager.myUser.id);
			// Swapping the home menu for the etc menu by hand and setting nowMenuSceneName puts
			// the client where the transfer window lives.
			Object.Destroy (GameObject.Find ("MenuHomeScene"));
			Host.Build (Scenes.MenuEtcScene);
			SceneManager.nowMenuSceneName = SceneManager.MENU_ETC;
			GameObject.Find ("Input_ID/Label").GetComponent<UILabel> ().text = server.accounts [other.userId].user.userCode;
			GameObject.Find ("Input_PASS/Label").GetComponent<UILabel> ().text = "wrong";
			long mine = DataManager.myUser.id;
			// Story is recorded below 3400 so the later checks can show that a refused transfer
			// leaves it alone and a successful one moves it.
			int story = PlayerPrefs.GetInt (PlayerPrefsManager.STORY);
			Assert.True (story < 3400);
			Scene.Click ("TransferWindow/Button_restart");
			Host.Frames (3);
			Assert.Equal ("しばらく操作が無かったので\nタイトルに戻ります", Scene.Bubble ());
			// After a refused transfer the saved user ID and story stay the same and nothing is
			// logged as an error.
			Assert.Equal ((int)mine, PlayerPrefs.GetInt (PlayerPrefsManager.USER_ID));
			Assert.Equal (story, PlayerPrefs.GetInt (PlayerPrefsManager.STORY));
			Assert.Empty (Debug.errors);

			GameObject.Find ("Input_PASS/Label").GetComponent<UILabel> ().text = other.password;
			// Clearing the log means the predicate only sees scenes loaded by this transfer.
			Host.loadedScenes.Clear ();
			Scene.Click ("TransferWindow/Button_restart");
			Assert.True (Scenes.RunTappingTitle (() => Host.loadedScenes.Contains (SceneManager.MAIN) && Scene.Text ("Header/Label_name") != ""));

			Assert.Equal ((int)other.userId, PlayerPrefs.GetInt (PlayerPrefsManager.USER_ID));
			// The transferred-to account has finished setup, so the client ends with story 3400.
			Assert.Equal (3400, PlayerPrefs.GetInt (PlayerPrefsManager.STORY));
			Assert.Equal (other.userId, DataManager.myUser.id);
			Assert.Null (GameObject.Find ("MenuEtcScene"));
		}

		[Fact]
		public void RefusedAndFailedRequestsShowTheirMessages ()
		{
			// A saved user ID and "setup" flag with a wrong password make the launch go to login,
			// which the server refuses.
			PlayerPrefs.SetInt ("setup", 1);
			PlayerPrefs.SetInt (PlayerPrefsManager.USER_ID, 1);
			PlayerPrefs.SetString (PlayerPrefsManager.PASSWORD, "wrong");
			Scenes.Start ();
			Assert.True (Scenes.RunTappingTitle (() => DataManager.isError, 100));
			Assert.Equal ("しばらく操作が無かったので\nタイトルに戻ります", Scene.Bubble ());
			// No header means the main scene never loaded.
			Assert.Null (GameObject.Find ("Header"));
		}

		/// <summary>
		/// The bubble text expected whenever a request cannot reach the server.
		/// </summary>
		const string NetworkError = "通信エラーが発生しました\n電波状況を確認してリトライして下さい";

		[Fact]
		public void WithTheServerDownTheTitleWaitsForATapThatRetries ()
		{
			// A first launch with the server down makes no account; the next launch makes it.
			DataManager.hostUrl = "http://127.0.0.1:1";
			// Nothing listens on port 1 of the loopback address, so every request fails.
			Scenes.Start ();
			Assert.True (Scenes.RunTappingTitle (() => Scene.Bubble () != "", 100));
			Assert.Equal (NetworkError, Scene.Bubble ());
			Assert.Equal (new[] { SceneManager.TITLE, SceneManager.MOVIE, SceneManager.SETUP }, Host.loadedScenes);
			DataManager.hostUrl = server.url;
			Scene.Launch ();
			// This launch has no MOVIE, because the failed run above already got past it before
			// setup failed.
			Assert.Equal (new[] { SceneManager.TITLE, SceneManager.SETUP, SceneManager.TITLE, SceneManager.MAIN, SceneManager.MENU_HOME }, Host.loadedScenes);
			Assert.Equal (PlayerPrefs.GetInt (PlayerPrefsManager.USER_ID), DataManager.myUser.id);

			// A login that fails brings the title back once, under the error bubble, until a tap retries.
			Host.Reset ();
			DataManager.hostUrl = "http://127.0.0.1:1";
			Scenes.Start ();
			Assert.True (Host.RunUntil (() => GameObject.Find ("TitleScene/Button_start") != null));
			// One more frame after the button appears, before clicking it.
			Host.Frame ();
			Scene.Click ("TitleScene/Button_start");
			Host.Frames (150);
			Assert.Equal (NetworkError, Scene.Bubble ());
			// NaviManager at x 0 means the guide bubble is on screen, so the title waits under it.
			Assert.Equal (0f, GameObject.Find ("NaviManager").transform.localPosition.x);
			Assert.Equal (new[] { SceneManager.TITLE, SceneManager.TITLE }, Host.loadedScenes);
			DataManager.hostUrl = server.url;
			// Tapping the bubble dismisses it; the start button then retries login, now against
			// the working server.
			Scene.Click ("Button_navi");
			Scene.Click ("TitleScene/Button_start");
			Assert.True (Host.RunUntil (() => GameObject.Find ("MenuHomeManager") != null));
		}
	}
}
