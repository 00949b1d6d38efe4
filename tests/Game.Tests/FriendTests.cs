/*
 * Runs the friend menu end to end against the test server. Each test creates fresh accounts
 * through the setup endpoint, logs in as one user after another, and works the UI by clicking
 * named objects and waiting frames for replies. NewAccount returns the server's own account
 * object, so tests read friend codes, names and ids straight from server state. Offer needs the
 * friend menu already open as the sender. Rows returns a window's list grid, so each child is one
 * row.
 */
using System.Linq;
using idol.entity;
using idol.response.setup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FriendTests
	{
		readonly GameServer.Server server = TestServer.server;

		public FriendTests ()
		{
			Scene.Reset ();
			DataManager.hostUrl = server.url;
			PlayerPrefs.SetInt (PlayerPrefsManager.STORY, 3400);
		}

		GameServer.Account NewAccount ()
		{
			// An empty form to /setup makes a new user. The reply carries the id, which is used to
			// look up the full account in the server's table.
			SetupResponse res = util.HttpJson.getData<SetupResponse> (new WWW (server.url + "/setup", new WWWForm ()));
			return server.accounts [res.userId];
		}

		static void OpenFriendMenu ()
		{
			Scene.OpenMenu (SceneManager.MENU_FRIEND);
			// A non-null reply means the friend list has loaded, so later row counts are not read
			// from a grid that is still empty.
			Assert.NotNull (GameObject.Find ("MenuFriendManager").GetComponent<MenuFriendManager> ().myFriendResponse);
		}

		static void Offer (GameServer.Account to)
		{
			Scene.Click ("TopWindow/Menu/UIGrid/Button_search");
			// Sets the input label's text directly instead of simulating typing.
			GameObject.Find ("InputID/Label").GetComponent<UILabel> ().text = to.user.friendCode;
			Scene.Click ("FriendSearch/Button_search");
			// Ten frames let the search reply arrive. The id check then proves the offer window
			// shows the intended target before the offer is sent.
			Host.Frames (10);
			Assert.Equal (to.user.id.ToString (), Scene.Text ("FriendOfferWindow/friendItem/Button/Label_userId"));
			Scene.Click ("FriendOfferWindow/Button_offer");
			Host.Frames (5);
		}

		static Transform Rows (string window) { return GameObject.Find (window + "/Menu/UIGrid").transform; }

		[Fact]
		public void AnOfferIsAcceptedIntoBothListsOrRefusedAway ()
		{
			GameServer.Account a = NewAccount (), b = NewAccount (), c = NewAccount (), d = NewAccount ();
			Scene.LoginAs (a);
			OpenFriendMenu ();
			Offer (b);
			Assert.Equal ("申請しました", Scene.Bubble ());
			foreach (GameServer.Account from in new[] { c, d }) {
				Scene.LoginAs (from);
				OpenFriendMenu ();
				Offer (b);
			}

			Scene.LoginAs (b);
			OpenFriendMenu ();
			// The count label tracks pending offers. Three offers give "3", and accepting one
			// drops it to "2" below while the friend list gains a row.
			Assert.Equal ("3", Scene.Text ("Label_friendCount"));
			Assert.Equal (3, Rows ("FriendAccept").childCount);
			Assert.Equal (0, Rows ("FriendList").childCount);
			// Rows are matched on both name and id, so the checks below do not depend on the order
			// of the accept list.
			System.Func<GameServer.Account, Transform> row = from => Rows ("FriendAccept").Cast<Transform> ().First (r => r.Find ("Button/Label_name").GetComponent<UILabel> ().text == from.user.name && r.Find ("Button/Label_userId").GetComponent<UILabel> ().text == from.user.id.ToString ());
			row (a).Find ("Button/Button_accept").GetComponent<UIButtonMessage> ().OnClick ();
			Host.Frames (5);
			Assert.Equal ("完了しました", Scene.Bubble ());
			Assert.Equal (1, Rows ("FriendList").childCount);
			Assert.Equal ("2", Scene.Text ("Label_friendCount"));
			row (c).Find ("Button/Button_cancel").GetComponent<UIButtonMessage> ().OnClick ();
			Host.Frames (5);
			Assert.Equal (1, Rows ("FriendAccept").childCount);
			// D's offer, refused on another phone, is accepted here: the client's own message.
			var refuse = new WWWForm ();
			// The refusal goes straight to /friend/accept with b's session appended and the row's
			// userFriendId. The UI is not refreshed, so it still shows d's row as pending.
			refuse.AddField ("userFriendId", row (d).Find ("Button/Label_userFriendId").GetComponent<UILabel> ().text);
			refuse.AddField ("accept", "false");
			Assert.Contains ("\"success\":true", new WWW (server.url + "/friend/accept" + util.HttpJson.getSessionUrlReWriteString (), refuse).text);
			// Accepting the offer that was already refused brings a message instead of a new
			// friend. With no offers left, the count label is turned off.
			row (d).Find ("Button/Button_accept").GetComponent<UIButtonMessage> ().OnClick ();
			Host.Frames (5);
			Assert.Equal ("申請済みです", Scene.Bubble ());
			Assert.False (GameObject.Find ("Label_friendCount").GetComponent<UILabel> ().enabled);

			Scene.LoginAs (a);
			OpenFriendMenu ();
			// Checked from both sides: a sees b as a friend, while c, whose offer was cancelled,
			// sees none.
			Assert.Equal (b.user.id.ToString (), Rows ("FriendList").GetChild (0).Find ("Button/Label_userId").GetComponent<UILabel> ().text);
			Scene.LoginAs (c);
			OpenFriendMenu ();
			Assert.Equal (0, Rows ("FriendList").childCount);
		}

		[Fact]
		public void AFriendIsMarkedAsFavouriteAndRemoved ()
		{
			GameServer.Account a = NewAccount (), b = NewAccount ();
			Scene.LoginAs (a);
			OpenFriendMenu ();
			Offer (b);
			Scene.LoginAs (b);
			OpenFriendMenu ();
			Rows ("FriendAccept").GetChild (0).Find ("Button/Button_accept").GetComponent<UIButtonMessage> ().OnClick ();
			Host.Frames (5);

			Rows ("FriendList").GetChild (0).Find ("Button/Button_fav").GetComponent<UIButtonMessage> ().OnClick ();
			Host.Frames (5);
			Assert.True (Rows ("FriendList").GetChild (0).Find ("Button/Sprite_fav").GetComponent<UISprite> ().enabled);

			// Tapping the row itself opens the unit window, whose select button leads to a yes/no
			// prompt.
			Rows ("FriendList").GetChild (0).GetComponent<UIButtonMessage> ().OnClick ();
			Assert.Equal ("フレンド解除", Scene.Text ("SelectUnitWindow/Button_select/Label"));
			Scene.Click ("SelectUnitWindow/Button_select");
			Scene.Yes ();
			Host.Frames (5);
			Assert.Equal ("フレンド解除しました", Scene.Bubble ());
			Assert.Equal (0, Rows ("FriendList").childCount);
			Scene.LoginAs (a);
			OpenFriendMenu ();
			// The list is checked for a too, so the removal holds on both sides and not only in
			// b's list.
			Assert.Equal (0, Rows ("FriendList").childCount);
		}

		[Fact]
		public void SearchesAndOffersThatCannotGoThroughSayWhy ()
		{
			GameServer.Account a = NewAccount (), b = NewAccount ();
			Scene.LoginAs (a);
			OpenFriendMenu ();
			Scene.Click ("TopWindow/Menu/UIGrid/Button_search");
			GameObject.Find ("InputID/Label").GetComponent<UILabel> ().text = "000";
			Scene.Click ("FriendSearch/Button_search");
			Host.Frames (5);
			Assert.Equal ("対象のプレイヤーが\n見つかりませんでした", Scene.Bubble ());
			GameObject.Find ("InputID/Label").GetComponent<UILabel> ().text = a.user.friendCode;
			Scene.Click ("FriendSearch/Button_search");
			Host.Frames (5);
			Assert.Equal ("自分のコードです", Scene.Bubble ());

			// With the friend limit at zero, the search still finds b (Offer's id check passes)
			// but the offer is refused. The finally puts the limit back even if an assertion
			// inside Offer fails.
			server.master.playerLvList [0].maxFriendSize = 0;
			try {
				Offer (b);
			} finally {
				server.master.playerLvList [0].maxFriendSize = 11;
			}
			Assert.Equal ("相手のフレンド数が一杯です", Scene.Bubble ());

			// Back on the top list, a tab slides the list out with its scroll bar.
			Scene.Click ("Button_navi");
			Scene.Click ("FriendSearch/Title/Button_return");
			Host.Frames (20);
			// The scroll bar's x is read after twenty frames of settling. One frame after the
			// Stage tab it must already have moved right.
			float bar = GameObject.Find ("TopWindow/ScrollBar").transform.localPosition.x;
			Scene.Click ("Button1_Stage");
			Host.Frame ();
			Assert.True (GameObject.Find ("TopWindow/ScrollBar").transform.localPosition.x > bar);
		}
	}
}
