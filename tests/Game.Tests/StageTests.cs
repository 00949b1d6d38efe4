/*
 * Plays the stage menu through to lives, stories and results against the shared test server. It
 * covers starting a live or being refused, stories before and after a live, rewards and level on
 * the result screen, friend offers to the guest, staff debug and edit lives, the story skip, and
 * the AP, expiry and missing-bundle refusals. Each test starts a new account with the special
 * stage hint already seen. The helpers follow the menu's path forward (stage, live, check window,
 * first guest) and back through each window's back button. Tests that change the shared server
 * master set the values back afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using idol.entity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StageTests
	{
		readonly GameServer.Server server = TestServer.server;
		GameServer.Account account;

		public StageTests ()
		{
			account = Scene.LaunchNewAccount (PlayerPrefsManager.SPECIAL_STAGE_MESSAGE);
		}

		/// <summary>Opens the stage menu the way the menu tab does once the old menu has slid out.</summary>
		static void OpenStageMenu ()
		{
			SceneManager.newSceneName = SceneManager.MENU_STAGE;
			GameObject.Find ("SceneManager").SendMessage ("readyMenuTweenIn");
			// Waits until the stage grid exists and holds items, because the list is filled in
			// after the menu scene loads.
			Assert.True (Host.RunUntil (() => GameObject.Find ("Stage/Menu/UIGrid") != null && GameObject.Find ("Stage/Menu/UIGrid").transform.childCount > 0, 10));
			Host.Frames (2);
		}

		/// <summary>Chooses a stage and a live from it, then the first guest, up to the final check.</summary>
		static void ChooseLive (string stageWindow, int live)
		{
			// The normal stage list is shown by default. Other lists are opened by their tab under
			// Etc, named after the lowercased window name.
			if (stageWindow != "Stage") Scene.Click ("Etc/Button_" + stageWindow.ToLower ());
			Scene.Click (stageWindow + "/Menu/UIGrid/stageItem(Clone)/Button");
			Host.Frames (2);
			// live is the child index in the live grid, counted from 0.
			Transform item = GameObject.Find ("Live/Menu/UIGrid").transform.GetChild (live);
			item.Find ("Button").GetComponent<UIButtonMessage> ().OnClick ();
			Host.Frames (2);
			Scene.Click ("LiveStatus/Button_start");
			Host.Frames (2);
			Scene.Click ("Guest/Menu/UIGrid/guestItem(Clone)");
			Host.Frames (2);
		}

		/// <summary>Goes on from the live's result through the clear story of live 101 to the menu's result window.</summary>
		static void ReadTheClearStoryToTheResultWindow ()
		{
			Scene.Click ("Button_next");
			// Waits up to 200 frames for the clear story's line before tapping next.
			Assert.True (Host.RunUntil (() => GameObject.Find ("messageLabel") != null && GameObject.Find ("messageLabel").GetComponent<UILabel> ().text == "We did it!", 200));
			Scene.Click ("StoryScene/Button_next");
			// Done once the result window has slid to x 0.
			Assert.True (Host.RunUntil (() => GameObject.Find ("ResultWindow") != null && GameObject.Find ("ResultWindow").transform.localPosition.x == 0f, 200));
		}

		/// <summary>From the final check back to the list of stages.</summary>
		static void BackToTheStages ()
		{
			// Each back button closes one window, in the reverse of the order ChooseLive opened
			// them.
			Scene.Click ("Checkwindow/Title/Button_back");
			Scene.Click ("Guest/Title/Button_back");
			Scene.Click ("Live/Title/Button_back");
			Host.Frames (2);
		}

		[Fact]
		public void StartingALiveLoadsItsSceneOrRefuses ()
		{
			// A new special stage is badged as a new normal one is.
			server.master.stageList [1].newly = true;
			OpenStageMenu ();
			// Set only while the menu loads, then cleared, so the badge comes from the list shown
			// at that moment and the shared master is normal again.
			server.master.stageList [1].newly = false;
			Assert.Equal ("First stage", GameObject.Find ("Stage/Menu/UIGrid/stageItem(Clone)/Label").GetComponent<UILabel> ().text);
			Assert.True (GameObject.Find ("Special/Menu/UIGrid/stageItem(Clone)/sprite_label").GetComponent<UISprite> ().enabled);
			// Index 1 in the live grid is the debut live, 101, as asserted below.
			ChooseLive ("Stage", 1);
			Assert.Equal ("Debut live", Scene.Text ("Label_liveTitle"));
			Assert.Equal ("Mio", DataManager.selectPartnerData.userMeta.name);
			// The guest's leader fills the fifth slot, Member4, and is the same object the partner
			// data holds.
			Assert.Same (DataManager.selectPartnerData.userMeta.selectLeaderUserIdol, GameObject.Find ("Member4").GetComponentInChildren<IdolStatus> ().userIdol);
			Assert.Equal ("LV 1/3", GameObject.Find ("Member0/Label_lv").GetComponent<UILabel> ().text);
			Scene.Click ("Checkwindow/Button_start");
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.GAME, 20));
			Assert.Equal (101, DataManager.selectedLive.id);
			// The battle about to be played, at playingBattleCount in the live's list, is 10101.
			Assert.Equal (10101, DataManager.selectedLive.battleList [DataManager.playingBattleCount].id);
			Assert.Single (DataManager.rewardList);
			Assert.NotEqual (0, DataManager.userPlayId);
		}

		[Fact]
		public void ALiveWithScenesBeforeItStartsWithTheStory ()
		{
			OpenStageMenu ();
			// Index 2, live 102, has story scenes before it, so STORY loads instead of GAME.
			ChooseLive ("Stage", 2);
			Scene.Click ("Checkwindow/Button_start");
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.STORY, 20));
			Assert.Equal (102, DataManager.selectedLive.id);
		}

		[Fact]
		public void AClearedLiveShowsItsRewardsCoinAndLevelOnTheResultScreen ()
		{
			// Exactly level 1's nextEx of 100: the bar is full and the level stays.
			Reward exReward = server.master.stageList.SelectMany (s => s.liveList).Single (l => l.id == 101).rewardList.Single (r => r.ex > 0);
			exReward.ex = 100;
			// The full clear, run once for each login below: stage menu, auto-played live, clear
			// story and result window.
			System.Action clearTheDebutLive = () => {
				OpenStageMenu ();
				DataManager.isAutoPlay = true;
				ChooseLive ("Stage", 1);
				Scene.Click ("Checkwindow/Button_start");
				Scene.PlayToTheResult ();
				// Auto-play covers only the live itself and is turned off before the story.
				DataManager.isAutoPlay = false;
				ReadTheClearStoryToTheResultWindow ();
				Host.Frames (200);
			};
			try {
				int coin = account.user.coin;
				clearTheDebutLive ();

				// The debut live's coin reward of 300 appears in the user data, the header and the
				// result window alike.
				Assert.Equal (coin + 300, DataManager.myUser.coin);
				Assert.Equal ((coin + 300).ToString (), Scene.Text ("Header/Label_coin"));
				Assert.Equal ("300", Scene.Text ("ResultWindow/Label/Label_getcoin"));
				Assert.Equal ("100", Scene.Text ("ResultWindow/Label/Label_exp"));
				Assert.Equal ("1", Scene.Text ("Header/Label_lv"));
				Assert.Equal ("x 100", GameObject.Find ("ResultWindow/Menu/UIGrid").transform.GetChild (0).Find ("Label").GetComponent<UILabel> ().text);
				Assert.Equal ("loginRewardIcon_1", GameObject.Find ("ResultWindow/Menu/UIGrid").transform.GetChild (0).Find ("sprite_item").GetComponent<UISprite> ().spriteName);
				Assert.Equal (new[] { 1, 100 }, new[] { account.user.lv, account.user.ex });
				Assert.Equal (new[] { 1, 100 }, new[] { DataManager.myUser.lv, DataManager.myUser.ex });

				Scene.Click ("ResultWindow/Button_next");
				Host.Frames (10);
				// The guest brings 10 friend points, which the server records as well.
				Assert.Equal ("獲得　10", Scene.Text ("ResultWindow2/Label/Label_fp"));
				Assert.Equal ("Mio", GameObject.Find ("ResultWindow2/guestItem/Button/Label_name").GetComponent<UILabel> ().text);
				Assert.Equal (10, account.user.friendPoint);
				Assert.Empty (Debug.errors);

				// At the top level, 5 of 5, ex passes nextEx: the level stays and ex grows, on both sides.
				account.user.lv = 5;
				account.user.ex = 450;
				Scene.LoginAs (account);
				clearTheDebutLive ();
				Assert.Equal ("100", Scene.Text ("ResultWindow/Label/Label_exp"));
				Assert.Equal ("5", Scene.Text ("Header/Label_lv"));
				// 450 + 100 = 550, and the level is still 5.
				Assert.Equal (new[] { 5, 550 }, new[] { account.user.lv, account.user.ex });
				Assert.Equal (new[] { 5, 550 }, new[] { DataManager.myUser.lv, DataManager.myUser.ex });
				Assert.Empty (Debug.errors);
			} finally {
				// Restores the reward to 120 for the other tests, even if an assert failed.
				exReward.ex = 120;
			}
		}

		[Fact]
		public void OfferingFriendshipToTheGuestGivesEachOutcomesMessage ()
		{
			// Two other accounts on the server, found by user name.
			GameServer.Account mio = server.accounts.Values.First (a => a.user.name == "Mio"), sora = server.accounts.Values.First (a => a.user.name == "Sora");
			DataManager.selectPartnerData = new PartnerData { userMeta = new UserMeta { id = mio.user.id } };
			// Moves the second result window into view without playing a live first.
			GameObject.Find ("ResultWindow2").transform.localPosition = Vector3.zero;
			System.Action offer = () => {
				// Each offer is made from the result screen of another live, where the button is enabled again.
				GameObject.Find ("Button_friend").GetComponent<UIButton> ().isEnabled = true;
				Scene.Click ("ResultWindow2/Button_friend");
				Scene.Click ("fukidashi_yes_no/Button_yes");
				// An offer is done when its answer's bubble appears, within 20 frames.
				Assert.True (Host.RunUntil (() => GameObject.Find ("fukidashi") != null, 20));
			};
			offer ();
			Assert.Equal ("申請しました", Scene.Bubble ());
			// A sent offer disables the button; the offer action enables it again each time.
			Assert.False (GameObject.Find ("Button_friend").GetComponent<UIButton> ().isEnabled);
			offer ();
			// A second offer to the same account is answered as already sent.
			Assert.Equal ("申請済みです", Scene.Bubble ());

			List<PlayerLv> levels = server.master.playerLvList;
			DataManager.selectPartnerData.userMeta.id = sora.user.id;
			// With entry 1's maximum friend count at 0, the answer is the partner-full message.
			// Entry 0's maximum at 1 then gives the own-full message.
			levels [1].maxFriendSize = 0;
			offer ();
			Assert.Equal ("相手のフレンド数が一杯です", Scene.Bubble ());
			levels [1].maxFriendSize = 12;
			levels [0].maxFriendSize = 1;
			offer ();
			// Entry 0's maximum is set back to 11 before the assert, so a failing assert still
			// leaves the shared master as it was.
			levels [0].maxFriendSize = 11;
			Assert.Equal ("自分のフレンド数が一杯です", Scene.Bubble ());
		}

		/// <summary>Taps through the story's pages: the first tap shows the whole page, the second goes on.</summary>
		static void ReadTheStory (string[] texts, System.Action<int> eachPage = null)
		{
			for (int page = 0; page < texts.Length; page++) {
				Assert.True (Host.RunUntil (() => GameObject.Find ("messageLabel") != null && GameObject.Find ("messageLabel").GetComponent<UILabel> ().text.Length > 0, 200));
				// Before the first tap the page is still being typed out, so the label does not
				// yet hold the full text.
				Assert.NotEqual (texts [page], Scene.Text ("messageLabel"));
				Scene.Click ("StoryScene/Button_next");
				Assert.Equal (texts [page], Scene.Text ("messageLabel"));
				// Lets the caller check each page while it is fully shown.
				if (eachPage != null) eachPage (page);
				Host.Frames (2);
				Scene.Click ("StoryScene/Button_next");
			}
		}

		[Fact]
		public void AStoryPlaysThroughByTapsThenTheLiveWithItsIdolReward ()
		{
			OpenStageMenu ();
			DataManager.isAutoPlay = true;
			ChooseLive ("Stage", 2);
			Scene.Click ("Checkwindow/Button_start");
			Color[] tints = { Color.white, Color.black, Color.gray };
			ReadTheStory (new[] { "Are you ready?", "Let's go!", "The curtain rises." }, page => {
				Assert.Equal (tints [page], GameObject.Find ("CharaCard_story").GetComponent<UITexture> ().color);
				Assert.Equal ("story", GameObject.Find ("SceneManager").GetComponent<AudioSource> ().clip.name);
			});
			// After the last page the story card is gone or hidden.
			Assert.False (GameObject.Find ("CharaCard_story") != null && GameObject.Find ("CharaCard_story").GetComponent<UITexture> ().enabled);
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.GAME, 10));
			// The hard chart, to the result with the coin and the idol of the rewards.
			Scene.PlayToTheResult ();
			// On auto-play this chart gives 16 excellents.
			Assert.Equal (16, GameObject.Find ("ScoringManager").GetComponent<ScoringManager> ().count_excellent);
			Transform rewards = GameObject.Find ("resultWindow/Menu/UIGrid").transform;
			Assert.Equal (2, rewards.childCount);
			// The idol reward is the tile whose first child has a back frame; Single fails if
			// there are none or two.
			Transform idolTile = rewards.Cast<Transform> ().Select (t => t.GetChild (0)).Single (t => t.Find ("Sprite_frame_back") != null);
			// The back frame's sprite is the front frame's name with _back appended.
			Assert.Equal (idolTile.Find ("Sprite_frame").GetComponent<UISprite> ().spriteName + "_back", idolTile.Find ("Sprite_frame_back").GetComponent<UISprite> ().spriteName);
			Scene.Click ("Button_next");
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.MAIN, 30));
			// The reward idol is a second 1004 on both the server and the client.
			Assert.Equal (2, account.idols.Count (i => i.idolId == 1004));
			Assert.Equal (2, DataManager.userIdolMap.Values.Count (i => i.idolId == 1004));
			// 300 exp from level 1: level 2 at 199 after the 101 points of level 1, on the result screen as on the server.
			Assert.True (Host.RunUntil (() => GameObject.Find ("ResultWindow") != null && GameObject.Find ("ResultWindow").transform.localPosition.x == 0f, 200));
			Host.Frames (400);
			Assert.Equal (new[] { 2, 199 }, new[] { account.user.lv, account.user.ex });
			Assert.Equal (new[] { 2, 199 }, new[] { DataManager.myUser.lv, DataManager.myUser.ex });
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void AnEpisodeLivePlaysItsStoryTheLiveAndItsClearStory ()
		{
			OpenStageMenu ();
			DataManager.isAutoPlay = true;
			ChooseLive ("Episode", 0);
			Scene.Click ("Checkwindow/Button_start");
			ReadTheStory (new[] { "My first day." });
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.GAME, 10));
			Scene.PlayToTheResult ();
			// This chart gives 6 excellents on auto-play.
			Assert.Equal (6, GameObject.Find ("ScoringManager").GetComponent<ScoringManager> ().count_excellent);
			Scene.Click ("Button_next");
			ReadTheStory (new[] { "I made it!" });
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.MAIN, 10));
			// The clear is recorded on the server account as live 301.
			Assert.Contains (account.lives, l => l.liveId == 301);
			Assert.Empty (Debug.errors);
		}

		/// <summary>Takes the staff account over through the settings' transfer, with the ID and password
		/// that the README gives, and opens the stage menu.</summary>
		static void TransferToTheStaffAccount ()
		{
			Scene.OpenMenu (SceneManager.MENU_ETC);
			Scene.Click ("Button_transfer");
			// Types the ID and password straight into the input labels.
			GameObject.Find ("Input_ID/Label").GetComponent<UILabel> ().text = "900000001";
			GameObject.Find ("Input_PASS/Label").GetComponent<UILabel> ().text = "staff001";
			Scene.Click ("TransferWindow/Button_restart");
			// The restart goes back to the title, which this taps through until the home menu
			// returns.
			Assert.True (Example.Scenes.RunTappingTitle (() => GameObject.Find ("MenuHomeManager") != null));
			Host.Frames (10);
			// Role 1 is asserted for the account taken over; before the transfer, the debug and
			// edit buttons were absent.
			Assert.Equal (1, DataManager.myUser.role);
			OpenStageMenu ();
		}

		[Fact]
		public void AStaffUserPlaysADebugLiveWithWhatWasPickedAndAnEditLiveFromItsDebugPath ()
		{
			OpenStageMenu ();
			Assert.Null (GameObject.Find ("Button_debug"));
			Assert.Null (GameObject.Find ("Button_edit"));
			TransferToTheStaffAccount ();
			ChooseLive ("Stage", 1);
			Scene.Click ("Checkwindow/Button_debug");
			Host.Frames (10);
			Assert.Equal (0f, GameObject.Find ("Debug").transform.localPosition.x);
			// Each selector is clicked once to step its choice, except the stage level, clicked
			// twice to land on very hard.
			foreach (string selector in new[] { "Label_model", "Label_motion", "Label_stageSelect", "Label_stageLevel", "Label_stageLevel", "Button_auto" })
				Scene.Click ("Debug/" + selector);
			Assert.Equal (new[] { "model idol02", "motion dance02", "stage hall02", "very\nhard", "Auto_On" },
				new[] { "Label_model", "Label_motion", "Label_stageSelect", "Label_stageLevel", "Button_auto" }.Select (l => Scene.Text ("Debug/" + l + "/Label")));
			// Writes 2.5 into the motion start input and applies it; the player's clip 001 then
			// starts at 2.5 seconds.
			GameObject.Find ("Debug/Button_motionNum/Input/Label").GetComponent<UILabel> ().text = "2.5";
			Scene.Click ("Debug/Button_motionNum");
			Scene.Click ("Debug/Button_start");
			// Waits up to 300 frames for the music. The null-conditional accesses keep the wait
			// going while the manager or its source is missing.
			Assert.True (Host.RunUntil (() => GameObject.Find ("MusicManager")?.GetComponent<MusicManager> ().audioSource?.isPlaying == true, 300));
			Assert.Equal (2.5f, GameObject.FindWithTag ("Player").GetComponent<Animation> () ["001"].time);
			Scene.PlayToTheResult ();
			// The picked model and stage are CharaArea's two children, in that order.
			Assert.Equal (new[] { "idol02(Clone)", "hall02(Clone)" }, GameObject.Find ("CharaArea").transform.Cast<Transform> ().Select (t => t.name));
			Assert.Equal ("dance02(Clone)", GameObject.FindWithTag ("Player").GetComponent<Animation> ().clip.name);
			Assert.Equal (24, GameObject.Find ("ScoringManager").GetComponent<ScoringManager> ().count_excellent);
			ReadTheClearStoryToTheResultWindow ();

			// Edit mode: the normal chart of the live is replaced by the one at the battle's debugPath.
			OpenStageMenu ();
			DataManager.isAutoPlay = true;
			// Edit mode is switched on from the stage menu's Etc, and its label then reads
			// edit_on.
			Scene.Click ("Stage/Etc/Button_edit");
			Assert.Equal ("edit_on", Scene.Text ("Button_edit/Label"));
			ChooseLive ("Stage", 1);
			Scene.Click ("Checkwindow/Button_start");
			Scene.PlayToTheResult ();
			// The edit chart is loaded from the battle's debugPath under music/song01, and the
			// staging from the server's URL.
			Assert.EndsWith ("/music/song01/songInfoCSV_OnBeatAction_Plane_veryhard.csv", GameObject.Find ("MusicManager").GetComponent<MusicManager> ().editScore.url);
			Assert.StartsWith (server.url, GameObject.Find ("MusicManager").GetComponent<MusicManager> ().editStaging.url);
			// The edit chart also gives 24 excellents.
			Assert.Equal (24, GameObject.Find ("ScoringManager").GetComponent<ScoringManager> ().count_excellent);

			// A battle without a debugPath: the bubble of the empty setting.
			ReadTheClearStoryToTheResultWindow ();
			OpenStageMenu ();
			ChooseLive ("Episode", 1);
			Scene.Click ("Checkwindow/Button_start");
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.GAME && Scene.Bubble () == "外部ファイルの設定が空です", 200));
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void SkippingTheStoryGoesStraightToTheGame ()
		{
			// Takes the before-story pages of the first stage's third live and loads the story
			// scene directly, without the menu.
			DataManager.storySceneList = server.master.stageList [0].liveList [2].beforeStorySceneList;
			SceneManager.changeScene (SceneManager.STORY);
			Assert.True (Host.RunUntil (() => GameObject.Find ("StoryScene/Button_skip") != null, 10));
			Host.Frame ();
			Scene.Click ("StoryScene/Button_skip");
			// The skip loads the game within the same call, with no frames run in between.
			Assert.Equal (SceneManager.GAME, Host.loadedScenes.Last ());
		}

		[Fact]
		public void WithoutApTheApWindowOpensAndAnExpiredOrUnreadyLiveIsRefused ()
		{
			account.user.cp = 0;
			OpenStageMenu ();
			ChooseLive ("Stage", 1);
			Scene.Click ("Checkwindow/Button_start");
			Assert.True (Host.RunUntil (() => GameObject.Find ("fukidashi_yes_no") != null, 20));
			// StartsWith leaves the rest of the prompt's message unchecked.
			Assert.StartsWith ("APが不足しています", GameObject.Find ("fukidashi_yes_no/Label").GetComponent<UILabel> ().text);
			Assert.DoesNotContain (SceneManager.GAME, Host.loadedScenes);

			// Restores AP to 20, so the next refusals come from the live itself, not from AP.
			account.user.cp = 20;
			BackToTheStages ();
			// The first Special live is refused as expired.
			ChooseLive ("Special", 0);
			Scene.Click ("Checkwindow/Button_start");
			Assert.True (Host.RunUntil (() => Scene.Bubble () == "ライブの期限切れです", 20));
			Assert.DoesNotContain (SceneManager.GAME, Host.loadedScenes);

			// A live that is not ready yet (Aoi's future, with no battles) is refused too.
			Scene.Click ("Button_navi");
			BackToTheStages ();
			ChooseLive ("Episode", 2);
			Assert.Equal ("Aoi's future", Scene.Text ("Label_liveTitle"));
			Scene.Click ("Checkwindow/Button_start");
			Assert.True (Host.RunUntil (() => Scene.Bubble () == "エラーが発生しました", 20));
			Assert.DoesNotContain (SceneManager.GAME, Host.loadedScenes);

			// A live whose model is gone from the bundle host says so and goes back to the menu.
			Scene.Click ("Button_navi");
			BackToTheStages ();
			ChooseLive ("Stage", 1);
			// With every bundle request answered 404, the model fails to load and the player
			// returns to the main scene.
			Scene.WithTheBundlesGone (() => {
				Scene.Click ("Checkwindow/Button_start");
				Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.MAIN, 200));
			});
			// The bubble names the missing model by the first battle's modelId.
			Assert.Equal ("エラーが発生しました:" + DataManager.selectedLive.battleList [0].modelId, Scene.Bubble ());
			Assert.Empty (Debug.errors);
		}
	}
}
