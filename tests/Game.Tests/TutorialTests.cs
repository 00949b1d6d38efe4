/*
 * Takes a new account through the whole scripted tutorial: first live, its four battles, the
 * scout, team editing and the unlocking of every main tab. Progress is checked through the story
 * value in PlayerPrefs, which each step has to raise. The helpers share one signal: NaviManager at
 * x 0 means the guide's bubble is showing. ReadTheGuide taps until the bubble has slid off, Hint
 * turns the bubble's text back into its message key, and Tab waits for a menu's manager to appear.
 * Each step has to read the guide before the next input, because the bubble holds the flow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		/// <summary>Taps the guide's bubble until it has slid away.</summary>
		static void ReadTheGuide ()
		{
			// Up to 40 taps with 5 frames between them, about 200 frames in all. The assertion
			// after the loop fails the test if the bubble is still up.
			for (int i = 0; i < 40 && GameObject.Find ("NaviManager").transform.localPosition.x == 0f; i++) {
				Scene.Click ("Button_navi");
				Host.Frames (5);
			}
			Assert.NotEqual (0f, GameObject.Find ("NaviManager").transform.localPosition.x);
		}

		/// <summary>The hint that the guide's bubble shows (0 when none is up).</summary>
		static int Hint ()
		{
			// No hint counts as showing when the bubble has slid away or the multi-line bubble is
			// missing.
			if (GameObject.Find ("NaviManager").transform.localPosition.x != 0f || GameObject.Find ("fukidashi_multi") == null) return 0;
			string text = GameObject.Find ("fukidashi_multi/Label").GetComponent<UILabel> ().text;
			// Text is matched against the first message of each entry. With no match,
			// FirstOrDefault returns the default pair, whose key is 0.
			return TutorialMessageManager.tutorialMessageDic.FirstOrDefault (h => h.Value [0] == text).Key;
		}

		/// <summary>
		/// Read from PlayerPrefs on each access, so it reflects the latest saved step.
		/// </summary>
		static int Story { get { return PlayerPrefs.GetInt (PlayerPrefsManager.STORY); } }

		/// <summary>Presses a main menu tab and waits for its menu's manager.</summary>
		static void Tab (string button, string manager)
		{
			Scene.Click (button);
			Assert.True (Host.RunUntil (() => GameObject.Find (manager) != null, 60));
			// Ten more frames let the menu finish appearing before the next input.
			Host.Frames (10);
		}

		[Fact]
		public void ANewAccountIsGuidedFromTheFirstLiveThroughTheScoutToItsTeamAndTheTabsUnlock ()
		{
			// This class has no constructor, so the test resets and points at the shared server
			// itself.
			Scene.Reset ();
			DataManager.hostUrl = TestServer.server.url;
			Scene.Launch ();
			Assert.Equal (TutorialMessageManager.tutorialMessageDic [100] [0], GameObject.Find ("fukidashi_multi/Label").GetComponent<UILabel> ().text);
			ReadTheGuide ();
			Assert.Equal (300, Story);
			// At story 300 the office tab is still locked.
			Assert.False (GameObject.Find ("Button2_office").GetComponent<UIButton> ().isEnabled);

			Tab ("Button1_Stage", "MenuStageManager");
			DataManager.isAutoPlay = true;
			Assert.Equal (400, Story);
			ReadTheGuide ();
			Scene.Click ("Stage/Menu/UIGrid/stageItem(Clone)/Button");
			Host.Frames (5);
			Assert.Equal (500, Story);
			ReadTheGuide ();
			// The first live entry is pressed, not clicked, to open its status window.
			Scene.Press (GameObject.Find ("Live/Menu/UIGrid").transform.GetChild (0).Find ("Button").gameObject);
			Host.Frames (5);
			Scene.Click ("LiveStatus/Button_start");
			Host.Frames (5);
			Assert.Equal (600, Story);
			ReadTheGuide ();
			Scene.Click ("Guest/Menu/UIGrid/guestItem(Clone)");
			Host.Frames (5);
			Scene.Click ("Checkwindow/Button_start");
			// The tutorial's live: before each of its battles a hint that holds the play until it is read,
			// after each battle hint 800.
			foreach (int hint in new[] { 600, 1000, 1500, 1700 }) {
				Assert.True (Host.RunUntil (() => Hint () == hint, 600));
				Host.Frames (60);
				Assert.False (GameObject.Find ("MusicManager").GetComponent<MusicManager> ().m_musicLoaded);
				ReadTheGuide ();
				Scene.PlayToTheResult ();
				Assert.True (Host.RunUntil (() => Hint () == 800, 30));
				Assert.Equal (OnPlayGUI.MAX_STAMINA, GameObject.Find ("PhaseManager").GetComponent<PhaseManager> ().guiList [0].GetComponent<OnPlayGUI> ().stamina);
				ReadTheGuide ();
				Scene.Click ("Button_next");
			}
			Assert.Equal (90101, DataManager.selectedLive.id);
			Assert.True (Host.RunUntil (() => GameObject.Find ("ResultWindow") != null && GameObject.Find ("ResultWindow").transform.localPosition.x == 0f, 200));
			Host.Frames (10);
			Assert.Equal (2600, Story);
			ReadTheGuide ();
			Host.Frames (200);
			Scene.Click ("ResultWindow/Button_next");
			Host.Frames (10);
			Scene.Click ("ResultWindow2/Button_ok");
			Assert.True (Host.RunUntil (() => GameObject.Find ("MenuHomeManager") != null, 60));
			Host.Frames (10);
			Assert.Equal (2700, Story);
			ReadTheGuide ();

			Tab ("Button4_gacha", "MenuGachaManager");
			Host.Frames (10);
			Assert.Equal (2750, Story);
			ReadTheGuide ();
			// Only the second gacha's normal button is usable at this step.
			Assert.False (GameObject.Find ("GachaItem0/Button_nomal").GetComponent<UIButton> ().isEnabled);
			Scene.Click ("GachaItem1/Button_nomal");
			Scene.Yes ();
			Assert.True (Host.RunUntil (() => GameObject.Find ("Movie").GetComponent<MenuGachaAnimation> ().condition == MenuGachaAnimation.ConditionEnum.Standby, 600));
			Assert.Equal (2800, Story);
			// Sending pushDisplay advances the gacha animation once it reaches Standby.
			GameObject.Find ("Movie").SendMessage ("pushDisplay");
			Host.Frames (10);
			Scene.Click ("IdolDataWindow/Button_back");
			Host.Frames (5);
			ReadTheGuide ();
			Assert.Equal (3100, Story);

			Tab ("Button2_office", "MenuOfficeManager");
			Assert.Equal (3200, Story);
			ReadTheGuide ();
			Assert.False (GameObject.Find ("Menu_power").GetComponent<UIButton> ().isEnabled);
			Scene.Click ("Menu_team");
			Host.Frames (10);
			Assert.Equal (3300, Story);
			ReadTheGuide ();
			// The first member's status collider is off, so only the second slot can be changed.
			Assert.False (GameObject.Find ("TeamItem0/Member0/Back/Chara_status").GetComponent<Collider> ().enabled);
			Scene.Click ("TeamItem0/Member1/Back/Chara_status");
			Host.Frames (10);
			// The user idol for idol 1003 is found, and then its entry in the idol list is
			// pressed.
			long rin = DataManager.userIdolList.First (i => i.idolId == 1003).id;
			Scene.Press (GameObject.Find ("UIGrid_IdolList").transform.Cast<Transform> ().First (i => i.GetComponent<IdolStatus> ().userIdol.id == rin).gameObject);
			Scene.Click ("SelectUnitWindow/Button_select");
			Host.Frames (10);
			Assert.Equal (3400, Story);
			ReadTheGuide ();
			// At story 3400 all seven main tabs and the power menu are unlocked.
			foreach (string tab in new[] { "Button1_Stage", "Button2_office", "Button3_shop", "Button4_gacha", "Button5_friend", "Button6_etc", "Button7_home" })
				Assert.True (GameObject.Find (tab).GetComponent<UIButton> ().isEnabled, tab);
			Assert.True (GameObject.Find ("Menu_power").GetComponent<UIButton> ().isEnabled);
			Scene.Click ("Team/Title/Button_return");
			Host.Frames (10);
			// The server's first team must now hold the chosen idol in its second slot.
			Assert.Equal (rin, TestServer.server.accounts [DataManager.myUser.id].teams [0].userIdolId2);
			Assert.Empty (Debug.errors);
		}
	}
}
