/*
 * Checks two things in the main scene's menus: the tab switch from the settings menu to the stage
 * menu, and the AP header's countdown and refills. Each test gets a reset engine, a fixed local
 * user with a two-entry level table, and home and stage menu scenes whose managers carry a Probe,
 * so a test can assert which messages a menu sent to its manager.
 */
using System.Collections.Generic;
using Example;
using idol.entity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Records the messages its object receives.</summary>
	public class Probe : MonoBehaviour
	{
		/// <summary>
		/// Holds messages in the order they arrived; tests compare the list whole, so an extra or
		/// repeated message fails them.
		/// </summary>
		public readonly List<string> received = new List<string> ();
		void getStageList () { received.Add ("getStageList"); }
		void connectHomeList () { received.Add ("connectHomeList"); }
	}

	public class MenuTests
	{
		public MenuTests ()
		{
			// Resets the engine and the static state, so the user and level table set below are
			// the only ones in play.
			Scene.Reset ();
			PlayerPrefs.SetInt (PlayerPrefsManager.STORY, 3400);
			PlayerPrefs.SetInt (PlayerPrefsManager.MENU_MESSAGE, 1);
			DataManager.myUser = new User { name = "Mika", coin = 300, gold = 5, lv = 1, cp = 10, maxCp = 10, selectTeamNo = 1 };
			DataManager.playerLvList = new List<PlayerLv> { new PlayerLv { lv = 1, nextEx = 100 }, new PlayerLv { lv = 2, nextEx = 200 } };
			DataManager.setPlayerLvData ();
			Host.RegisterScene (SceneManager.MENU_HOME, () => Example.Scenes.Make ("MenuHomeScene/MenuHomeManager", typeof (Probe)));
			Host.RegisterScene (SceneManager.MENU_STAGE, () => Example.Scenes.Make ("MenuStageScene/MenuStageManager", typeof (Probe)));
			Host.Build (Scenes.Persistent);
			GameObject.Find ("SceneManager").GetComponent<AudioSource> ().clip = new AudioClip ();
		}

		[Fact]
		public void PushStageTweensTheMenuOutAndAsksTheStageMenuForItsList ()
		{
			Host.Build (Scenes.MainScene);
			Host.Frame ();
			Assert.Equal (new[] { "connectHomeList" }, GameObject.Find ("MenuHomeManager").GetComponent<Probe> ().received);
			// The player is in the settings menu when pressing the stage tab.
			Object.Destroy (GameObject.Find ("MenuHomeScene"));
			Host.Build (Scenes.MenuEtcScene);
			SceneManager.nowMenuSceneName = SceneManager.MENU_ETC;
			Host.Frame ();
			// Back on the settings' list from one of its windows: the list slides out with its scroll bar.
			Scene.Click ("Button_option");
			Scene.Click ("OptionWindow/Title/Button_return");
			// Gives the option window time to slide back before the tab is pressed.
			Host.Frames (5);

			GameObject.Find ("Button1_Stage").GetComponent<UIButtonMessage> ().OnClick ();
			Host.Frame ();
			// One frame after the tab, the scroll bar has already moved right, so the list slides
			// out instead of vanishing at once.
			Assert.True (GameObject.Find ("TopWindow/ScrollBar").transform.localPosition.x > 0f);
			Assert.True (Host.RunUntil (() => GameObject.Find ("MenuStageManager") != null, 30));

			Assert.Null (GameObject.Find ("MenuEtcScene"));
			Assert.Equal (SceneManager.MENU_STAGE, SceneManager.nowMenuSceneName);
			Assert.Equal (new[] { "getStageList" }, GameObject.Find ("MenuStageManager").GetComponent<Probe> ().received);
			Assert.False (SceneManager.isPlaying);
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void ApCountsDownInTheHeaderAndRefills ()
		{
			DataManager.myUser.cp = 5;
			DataManager.myUser.nextCpSec = 3;
			DataManager.myUser.nextCpValue = 2;
			DataManager.myUser.nextMaxCpSec = 4;
			Host.Build (Scenes.MainScene);
			Host.Frame ();
			Assert.Equal ("あと 0:03", Scene.Text ("Header/Label_ap"));
			Host.Frames (32);
			Assert.Equal ("あと 0:02", Scene.Text ("Header/Label_ap"));
			Host.Frames (64);
			// Each 32 frames take one second off the label, so after about 96 frames the three
			// seconds are up. The refill adds nextCpValue 2 to the 5 AP, the countdown restarts
			// from nextMaxCpSec 4, and the slider shows 7 of maxCp 10 as 0.7.
			Assert.Equal ("7/10", Scene.Text ("Header/Label_ap_value"));
			Assert.Equal (0.7f, GameObject.Find ("ApSlider").GetComponent<UISlider> ().sliderValue, 3);
			Assert.Equal ("あと 0:04", Scene.Text ("Header/Label_ap"));
			Host.Frames (32);
			Assert.Equal ("あと 0:03", Scene.Text ("Header/Label_ap"));
			Host.Frames (96);
			// Four seconds later, 128 frames, a second refill takes 7 to 9.
			Assert.Equal ("9/10", Scene.Text ("Header/Label_ap_value"));
			// The last refill stops at the maximum, and the countdown with it.
			Host.Frames (128);
			Assert.Equal ("10/10", Scene.Text ("Header/Label_ap_value"));
			Assert.Equal ("", Scene.Text ("Header/Label_ap"));
		}
	}
}
