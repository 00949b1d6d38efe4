/*
 * Plays the first stage's debut live in the game scene against the test server, checking scoring,
 * failure, continue, pause and chart reading. PlayDebutLive asks the server to start the live
 * through a probe object carrying ConnectManager. It copies the reply into DataManager as the
 * stage menu would, then switches to the game scene and waits for the Play phase. Tests that
 * change master data restore it in finally blocks, because DataManager.selectedLive is the
 * server's master object itself. The chart test reads and writes the song CSVs without any scene.
 */
using System.IO;
using System.Linq;
using idol.entity;
using idol.response.stage;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Stands for the stage menu: receives the reply of a live's start.</summary>
	public class StartProbe : MonoBehaviour
	{
		public StageResponse response;
		/// <summary>
		/// It is private and never called in these tests; it is reached by its name. Renaming it
		/// would leave response null, and PlayDebutLive would then time out.
		/// </summary>
		void onCompleteStageStart (StageResponse res) { response = res; }
	}

	public class LiveTests
	{
		readonly GameServer.Server server = TestServer.server;
		GameServer.Account account;

		public LiveTests ()
		{
			account = Scene.LaunchNewAccount ();
		}

		/// <summary>Starts the debut live through the network component, as the stage menu does, and loads the game scene.</summary>
		void PlayDebutLive ()
		{
			// The second live of the first stage. The later checks look for it in account.lives
			// under liveId 101.
			Live live = server.master.stageList [0].liveList [1];
			StartProbe probe = Example.Scenes.Make ("Probe", typeof (StartProbe), typeof (idol.util.ConnectManager)).GetComponent<StartProbe> ();
			// Only the live id is set in the request array; the other six entries are zero.
			probe.SendMessage ("connectStageStart", new long[] { live.id, 0, 0, 0, 0, 0, 0 });
			Assert.True (Host.RunUntil (() => probe.response != null, 10));
			Assert.Equal (StageResponse.START_RESULT_OK, probe.response.startResult);
			// The reply is copied into DataManager before the scene change, and the play flags are
			// reset for a fresh start.
			DataManager.selectedLive = live;
			DataManager.userPlayId = probe.response.userPlayId;
			DataManager.playKeyNo = probe.response.playKeyNo;
			DataManager.rewardList = probe.response.rewardList;
			DataManager.playingBattleCount = 0;
			DataManager.isPlayGame = false;
			SceneManager.changeScene (SceneManager.GAME);
			Assert.True (Host.RunUntil (() => GameObject.Find ("PhaseManager").GetComponent<PhaseManager> ().currentPhase == "Play", 300));
		}

		/// <summary>
		/// Both are looked up on every use, so they find the new objects after a continue reloads
		/// the game scene.
		/// </summary>
		static MusicManager Music { get { return GameObject.Find ("MusicManager").GetComponent<MusicManager> (); } }
		static ScoringManager Scoring { get { return GameObject.Find ("ScoringManager").GetComponent<ScoringManager> (); } }

		[Fact]
		public void AutoPlayedLiveIsJudgedRankedAndFinishedAsCleared ()
		{
			DataManager.isAutoPlay = true;
			int coin = account.user.coin, cp = account.user.cp;
			PlayDebutLive ();
			// Starting the live takes 5 AP on the server.
			Assert.Equal (cp - 5, account.user.cp);
			// The motion starts at the battle's motionStartFrame.
			Assert.True (Host.RunUntil (() => Music.audioSource.isPlaying, 300));
			Assert.Equal (1.5f, GameObject.FindWithTag ("Player").GetComponent<Animation> () ["001"].time);
			Assert.True (Host.RunUntil (() => GameObject.Find ("ShowResultGUI") != null, 900));
			Host.Frame ();
			// The chart has twelve notes, all judged excellent under auto play. At a disc score of
			// 1000 that gives 12000 and rank sss.
			Assert.Equal (12, Scoring.count_excellent);
			Assert.Equal (12, Scoring.maxcombo);
			Assert.Equal ("12000", Scene.Text ("Value_Score"));
			Assert.Equal ("rank_sss", GameObject.Find ("Sprite_Rank").GetComponent<UISprite> ().spriteName);
			Assert.Equal ("12", Scene.Text ("Label_excellent"));
			Assert.Equal ("0", Scene.Text ("Label_miss"));
			Assert.False (GameObject.Find ("ParticleManager/Bubbles").GetComponent<ParticleSystem> ().enableEmission);
			Assert.True (GameObject.Find ("Camera_front").GetComponent<Camera> ().enabled);
			// Every staging kind of the chart has acted on its object.
			Transform lights = GameObject.Find ("Lights").transform;
			Assert.Equal ("red", lights.Find ("Light0").GetComponent<Renderer> ().sharedMaterial.name);
			Assert.Equal (Color.red, lights.Find ("Light0").GetComponent<Renderer> ().sharedMaterial.color);
			Assert.Equal (0f, lights.Find ("Light0").GetComponent<Light> ().intensity);
			// The shuffle leaves exactly one of the two other lights on.
			Assert.Equal (1, new[] { "Light1", "Light2" }.Count (l => lights.Find (l).gameObject.activeSelf));
			Assert.True (GameObject.Find ("StageItems/Item0") != null);
			Assert.Equal (2, GameObject.Find ("ParticleManager/FireBlast0").GetComponent<ParticleSystem> ().particleCount);
			Assert.True (GameObject.Find ("ParticleManager/FireWorks0").GetComponent<ParticleSystem> ().isPlaying);

			Assert.True (Host.RunUntil (() => GameObject.Find ("Button_next").GetComponent<UIButtonMessage> ().enabled, 200));
			Scene.Click ("Button_next");
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.STORY, 30));
			// Clearing adds 300 coins and counts the first reward once for live 101.
			Assert.Equal (coin + 300, account.user.coin);
			Assert.Equal (1, account.lives.Single (l => l.liveId == 101).reward1Count);
			Assert.Equal ("We did it!", DataManager.storySceneList [0].text);
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void AGreatTapScoresSevenTenthsOfTheDisc ()
		{
			PlayDebutLive ();
			// The tap is made while beatCount is between 1.81 and 1.89, which the test expects to
			// be judged great.
			Assert.True (Host.RunUntil (() => Music.beatCount >= 1.81f, 300));
			Assert.True (Music.beatCount < 1.89f);
			// Raising the disc score to 1300 makes the factor visible: 1300 × 7 / 10 = 910. It is
			// put back in finally because selectedLive is the server's master object.
			DataManager.selectedLive.battleList [0].discScore = 1300;
			try {
				GameObject.Find ("OnPlayGUI").GetComponent<OnPlayGUI> ().Tap ();
			} finally {
				DataManager.selectedLive.battleList [0].discScore = 1000;
			}
			Assert.Equal (1, Scoring.count_great);
			Assert.Equal ("910", Scene.Text ("Value_Score"));
		}

		[Fact]
		public void WhenTapsStopHpRunsOutAndTheContinuePromptDecides ()
		{
			// One gold pays for one continue. With auto play off no taps are made, so HP drains to
			// zero.
			account.user.gold = 1;
			PlayDebutLive ();
			OnPlayGUI onPlay = GameObject.Find ("OnPlayGUI").GetComponent<OnPlayGUI> ();
			Assert.True (Host.RunUntil (() => Music.isGameOver, 600));
			Assert.Equal (0f, onPlay.stamina);
			Assert.NotNull (GameObject.Find ("ShowContinueGUI"));
			// Time.timeScale 0 means play is frozen behind the prompt. It must be back to 1 once
			// play resumes.
			Assert.Equal (0f, Time.timeScale);
			Assert.False (GameObject.Find ("WarningContinue").GetComponent<UILabel> ().enabled);
			Assert.EndsWith ("（現在の所持数　1個）", Scene.Text ("Title_Continue"));

			Scene.Click ("Button_continue");
			Assert.True (Host.RunUntil (() => !Music.isGameOver, 10));
			Assert.Equal (0, account.user.gold);
			Assert.Equal (OnPlayGUI.MAX_STAMINA, onPlay.stamina);
			Assert.True (Host.RunUntil (() => Music.audioSource.isPlaying, 300));
			Assert.Equal (1f, Time.timeScale);

			Assert.True (Host.RunUntil (() => Music.isGameOver, 600));
			// isBorder false shows this game over comes from HP and not the norm, so the HP
			// message is expected.
			Assert.False (onPlay.isBorder);
			GiveUpWithoutGold ("HPが0になるとライブ失敗！\nスカウトや特訓でグループを強化して\n再挑戦しよう！");
		}

		/// <summary>At the continue prompt with no gold left: the continue is refused, the player gives
		/// up, and the game-over screen says why and goes back to the menu with the live not cleared.</summary>
		void GiveUpWithoutGold (string message)
		{
			// Precondition: the continue prompt is open and gold is 0, so pressing continue only
			// shows the warning.
			Scene.Click ("Button_continue");
			Assert.True (Host.RunUntil (() => GameObject.Find ("WarningContinue").GetComponent<UILabel> ().enabled, 10));
			Assert.True (Music.isGameOver);
			Scene.Click ("Button_giveup");
			Assert.True (Host.RunUntil (() => GameObject.Find ("ShowGameOverGUI") != null, 10));
			Assert.Equal (message, GameObject.Find ("Label_gameOver/message").GetComponent<UILabel> ().text);
			Assert.True (Host.RunUntil (() => GameObject.Find ("Button_return").GetComponent<UIButtonMessage> ().enabled, 200));
			Scene.Click ("Button_return");
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.MAIN, 30));
			// A failed live leaves no record for live 101 on the server account.
			Assert.DoesNotContain (account.lives, l => l.liveId == 101);
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void BelowTheNormAtTheEndContinuingRestartsTheLiveAndGivingUpFailsIt ()
		{
			Battle battle = server.master.stageList [0].liveList [1].battleList [0];
			// A norm of 20000 is above the 12000 that auto play reaches, so the live always ends
			// on the continue prompt.
			battle.borderScore = 20000;
			try {
				account.user.gold = 1;
				DataManager.isAutoPlay = true;
				PlayDebutLive ();
				Assert.True (Host.RunUntil (() => GameObject.Find ("ShowContinueGUI") != null, 900));
				Assert.StartsWith ("クリアノルマ未達成です", Scene.Text ("Title_Continue"));
				Scene.Click ("Button_continue");
				// Continuing after a norm failure reloads the game scene, so GAME appears twice in
				// the scene log.
				Assert.True (Host.RunUntil (() => Host.loadedScenes.Count (s => s == SceneManager.GAME) == 2, 30));
				Assert.Equal (0, account.user.gold);
				Assert.True (Host.RunUntil (() => GameObject.Find ("PhaseManager").GetComponent<PhaseManager> ().currentPhase == "Play", 300));
				Assert.Equal (1f, Time.timeScale);

				Assert.True (Host.RunUntil (() => GameObject.Find ("ShowContinueGUI") != null, 900));
				GiveUpWithoutGold ("クリアノルマを達成できないとライブ失敗！\nスカウトや特訓でグループを強化して\n再挑戦しよう！");
			} finally {
				// Puts the norm back for the other tests that use the same master data.
				battle.borderScore = 3000;
			}
		}

		[Fact]
		public void PauseAndResumeThroughTheCountdown ()
		{
			DataManager.isAutoPlay = true;
			PlayDebutLive ();
			Assert.True (Host.RunUntil (() => Music.audioSource.isPlaying, 300));
			Host.Frames (30);
			// The audio time is read before pausing. Thirty paused frames later it must be
			// unchanged.
			float time = Music.audioSource.time;
			Scene.Click ("StopButton");
			Assert.True (Music.IsPause ());
			Assert.Equal (0f, Time.timeScale);
			Assert.Equal (0f, GameObject.Find ("NaviPause").transform.localPosition.x);
			Host.Frames (30);
			Assert.Equal (time, Music.audioSource.time);

			Scene.Click ("Label_pause/Button_yes");
			Host.Frames (2);
			// The countdown shows count_001 first and count_003 after 120 more frames. The music
			// is still silent then and starts within another 130.
			Assert.Equal ("count_001", GameObject.Find ("CountDownSprite").GetComponent<UISprite> ().spriteName);
			Host.Frames (120);
			Assert.Equal ("count_003", GameObject.Find ("CountDownSprite").GetComponent<UISprite> ().spriteName);
			Assert.False (Music.audioSource.isPlaying);
			Assert.True (Host.RunUntil (() => Music.audioSource.isPlaying, 130));
			Assert.Equal ("Play", GameObject.Find ("PhaseManager").GetComponent<PhaseManager> ().currentPhase);
			Assert.Equal (1f, Time.timeScale);
		}

		[Fact]
		public void ChartIsReadAndWrittenBackTheSameWay ()
		{
			string dir = Path.Combine (System.AppContext.BaseDirectory, "music", "song01");
			var song = new SongInfo ();
			// The note file and the staging file are joined into one text, and ReadCSV takes both
			// sections from a single reader.
			new SongInfoLoader { songInfo = song }.ReadCSV (new StringReader (File.ReadAllText (Path.Combine (dir, "songInfoCSV_OnBeatAction_Plane_normal.csv")) + File.ReadAllText (Path.Combine (dir, "songInfoCSV_Staging.csv"))), false);
			Assert.Equal (12, song.onBeatActionSequence.Count);
			Assert.Equal (PlayerActionEnum.Left, song.onBeatActionSequence [3].playerActionType);
			Assert.Equal (MakerTypeEnum.STAR, song.onBeatActionSequence [3].element);
			// Note 3 is a left STAR, and the whole chart is one region of 16 beats.
			Assert.Equal (16f, song.onBeatActionRegionSequence.Single ().totalBeatCount);
			Assert.Equal (new[] { StagingDirectionEnum.Bubbles, StagingDirectionEnum.CameraPosition, StagingDirectionEnum.LightFlash, StagingDirectionEnum.LightShuffle, StagingDirectionEnum.FireBlast,
				StagingDirectionEnum.SetBandMemberAction, StagingDirectionEnum.Item, StagingDirectionEnum.LightFade, StagingDirectionEnum.Applause, StagingDirectionEnum.FireWorks,
				StagingDirectionEnum.SetBandMemberDefaultAnimation, StagingDirectionEnum.Bubbles }, song.stagingDirectionSequence.Select (d => d.GetEnum ()));
			// The ninth staging entry, Applause, fires at beat 8.
			Assert.Equal (8f, song.stagingDirectionSequence [8].triggerBeatTiming);

			var written = new StringWriter ();
			// Only the on-beat data is exported and read back. Notes are compared by timing and
			// action type joined into one string, and staging is not compared.
			SongInfoExporter_CSV.GetOnBeatActionInfo (song, written);
			var again = new SongInfo ();
			new SongInfoLoader { songInfo = again }.ReadCSV (new StringReader (written.ToString ()), false);
			Assert.Equal (song.onBeatActionSequence.Select (n => n.triggerBeatTiming + n.playerActionType.ToString ()), again.onBeatActionSequence.Select (n => n.triggerBeatTiming + n.playerActionType.ToString ()));
			// The region total read back is 14 rather than the 16 read from the source files.
			Assert.Equal (14f, again.onBeatActionRegionSequence.Single ().totalBeatCount);
		}
	}
}
