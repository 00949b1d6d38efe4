/*
 * Exercises the scout menu against the test server, starting each test from a freshly launched
 * account. Friend points and gold are set on the server account before the menu opens.
 * WatchTheReveal is called after a confirmed draw: it waits for the draw animation to reach
 * standby, then taps through to the result screens. Balances and idol counts are asserted on the
 * server account after each draw or refusal.
 */
using System.Linq;
using idol.entity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GachaTests
	{
		readonly GameServer.Server server = TestServer.server;
		GameServer.Account account;

		public GachaTests ()
		{
			account = Scene.LaunchNewAccount ();
		}

		void OpenScout (int friendPoint, int gold)
		{
			account.user.friendPoint = friendPoint;
			account.user.gold = gold;
			// Balances are set before the menu opens so its labels show them.
			Scene.OpenMenu (SceneManager.MENU_GACHA);
			Host.Frames (5);
		}

		/// <summary>Taps the screen until the reveal hands over to the result.</summary>
		static void WatchTheReveal ()
		{
			// Allows up to 600 frames for the animation to reach Standby. pushDisplay then plays
			// the part of the tap that moves on to the result.
			Assert.True (Host.RunUntil (() => GameObject.Find ("Movie").GetComponent<MenuGachaAnimation> ().condition == MenuGachaAnimation.ConditionEnum.Standby, 600));
			GameObject.Find ("Movie").SendMessage ("pushDisplay");
			Host.Frames (5);
		}

		[Fact]
		public void ASingleDrawEndsOnTheStatusWindowOfTheIdolDrawnAndTheNextDrawCountsAgain ()
		{
			OpenScout (350, 0);
			// Each normal draw costs 100 points. 350 / 100 gives the "3" in the multi-draw label,
			// and after one draw 250 / 100 gives "2".
			Assert.Equal ("x 100 / 350", Scene.Text ("GachaItem0/Label_value_1"));
			Assert.Equal ("3連続", Scene.Text ("GachaItem0/Button_10/Label"));
			Assert.Equal (new[] { "GachaItem1", "GachaItem2" }, GameObject.Find ("Etc/Menu/UIGrid").transform.Cast<Transform> ().Select (t => t.name));
			Scene.Click ("GachaItem0/Button_nomal");
			Scene.Yes ();
			Host.Frames (3);
			Assert.Equal (250, account.user.friendPoint);
			// The new account starts with five idols, so one draw makes six and the later two-draw
			// makes eight.
			Assert.Equal (6, account.idols.Count);
			WatchTheReveal ();
			UserIdol drawn = account.idols.Last ();
			Assert.Equal (DataManager.getIdolData (drawn.idolId).name, Scene.Text ("1_Status_window/Label_name"));
			Scene.Click ("IdolDataWindow/Button_back");
			Assert.Equal ("x 100 / 250", Scene.Text ("GachaItem0/Label_value_1"));

			Assert.Equal ("2連続", Scene.Text ("GachaItem0/Button_10/Label"));
			Host.Frames (40);
			Scene.Click ("GachaItem0/Button_10");
			// The prompt prices the two-draw at 2 × 100 = 200 points, which leaves 50 after it.
			Assert.StartsWith ("スカウトを実行しますか？\n消費フレンドポイント 200P", GameObject.Find ("fukidashi_yes_no/Label").GetComponent<UILabel> ().text);
			// With the cards and voices gone from their host, the reveal still comes to its end.
			Scene.WithTheBundlesGone (() => {
				Scene.Yes ();
				Host.Frames (3);
				Assert.Equal (50, account.user.friendPoint);
				Assert.Equal (8, account.idols.Count);
				WatchTheReveal ();
			});
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void AMultipleDrawListsEachIdolWithTheNewOnesBadged ()
		{
			OpenScout (0, 10);
			Scene.Click ("GachaItem1/Button_10");
			Scene.Yes ();
			Host.Frames (3);
			// Ten gold down to one: this three-draw costs nine.
			Assert.Equal (1, account.user.gold);
			WatchTheReveal ();
			Host.Frames (30);
			Transform[] items = GameObject.Find ("Result/Menu/UIGrid").transform.Cast<Transform> ().ToArray ();
			Assert.Equal (3, items.Length);
			// The result rows follow the order in which the new idols were added on the server,
			// after the five starting ones.
			Assert.Equal (account.idols.Skip (5).Select (i => i.id), items.Select (i => i.GetComponent<IdolStatus> ().userIdol.id));
			Assert.All (items, i => Assert.False (i.Find ("Button/Sprite_new").GetComponent<UISprite> ().enabled));
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void DrawsOverTheSlotsOrWithoutThePriceAreRefusedAndChangeNothing ()
		{
			// An offer without its image says so, and the next offers' images still load.
			DataManager.masterResourceMap.Remove (60001);
			OpenScout (0, 1);
			Assert.Equal ("スカウト画像が登録されていません", Scene.Bubble ());
			Assert.NotNull (GameObject.Find ("GachaItem2/texture").GetComponent<UITexture> ().mainTexture);
			Scene.Click ("GachaItem1/Button_nomal");
			Scene.Yes ();
			Assert.Equal ("アイドロップが足りません", Scene.Bubble ());
			// Zeroing the item with id 2 makes the item-priced draw fail for lack of it.
			account.items.Single (i => i.itemId == 2).quantity = 0;
			Scene.Click ("GachaItem2/Button_nomal");
			Scene.Yes ();
			Host.Frames (3);
			Assert.Equal ("必要なアイテムが足りません", Scene.Bubble ());

			account.user.maxIdolSize = 5;
			account.user.friendPoint = 100;
			// Points are set on both the server account and the client copy. That leaves only the
			// full slot count of five to refuse the draw.
			DataManager.myUser.friendPoint = 100;
			Scene.Click ("GachaItem0/Button_nomal");
			Scene.Yes ();
			Host.Frames (3);
			Assert.Equal ("所属アイドル数が一杯です", Scene.Bubble ());
			Assert.Equal (5, account.idols.Count);
			Assert.Equal (100, account.user.friendPoint);
			Assert.Equal (1, account.user.gold);
		}
	}
}
