/*
 * Exercises the office menu against the shared test server: team editing and its cost check,
 * merging partners into a base idol, upgrading, selling, the member list's sorts, the ranking
 * windows and the idol status window. Each test starts from a new account launched with the office
 * hints already marked as seen, and with the office menu open. Helpers find list cards by user
 * idol id, not by position, so they work under any sort. The one change to the server master's
 * level table is put back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using idol.entity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OfficeTests
	{
		readonly GameServer.Server server = TestServer.server;
		GameServer.Account account;

		public OfficeTests ()
		{
			account = Scene.LaunchNewAccount (PlayerPrefsManager.OFFICE_MESSAGE, PlayerPrefsManager.OFFICE_POWERUP_MESSAGE, PlayerPrefsManager.OFFICE_POWERUP_MESSAGE2,
				PlayerPrefsManager.OFFICE_GRADEUP_MESSAGE, PlayerPrefsManager.OFFICE_GRADEUP_MESSAGE2, PlayerPrefsManager.OFFICE_MEMBER_MESSAGE, PlayerPrefsManager.OFFICE_SELL_MESSAGE);
			Scene.OpenMenu (SceneManager.MENU_OFFICE);
		}

		/// <summary>The member list's card of this user idol.</summary>
		static UIButtonMessage ListItem (long userIdolId)
		{
			// Searches the grid's children for the card whose IdolStatus holds this user idol,
			// skipping cards without one, so the card is found whatever the current sort; First
			// throws if the idol is not listed.
			return GameObject.Find ("UIGrid_IdolList").transform.Cast<Transform> ().First (i => i.GetComponent<IdolStatus> ().userIdol != null && i.GetComponent<IdolStatus> ().userIdol.id == userIdolId).GetComponent<UIButtonMessage> ();
		}

		/// <summary>Chooses this idol for a team slot from the member list.</summary>
		static void ChooseMember (string slot, long userIdolId)
		{
			// Taps the slot's card to open the member list for that slot.
			Scene.Click (slot + "/Back/Chara_status");
			Host.Frames (10);
			// Uses Press, not a bare OnClick, so the card must be enabled; an idol that cannot be
			// chosen fails the test here.
			Scene.Press (ListItem (userIdolId).gameObject);
			Scene.Click ("SelectUnitWindow/Button_select");
			Host.Frames (10);
		}

		[Fact]
		public void ATeamIsEditedAndSavedOrRefusedOverCost ()
		{
			UserIdol hina = account.idols.First (i => i.idolId == 1002), rin = account.idols.First (i => i.idolId == 1003);
			Scene.Click ("Menu_team");
			Host.Frames (10);
			ChooseMember ("TeamItem0/Member2", rin.id);
			Assert.Equal ("合計コスト 18 / 25", Scene.Text ("TeamItem0/TeamData/Label_cost"));
			// The list's first item removes the member from the slot.
			Scene.Click ("TeamItem0/Member1/Back/Chara_status");
			Host.Frames (10);
			// The first child is the remove entry, flagged by teamPosition.isRemove, not an idol
			// card.
			Assert.True (GameObject.Find ("UIGrid_IdolList").transform.GetChild (0).GetComponent<teamPosition> ().isRemove);
			Scene.Press (GameObject.Find ("UIGrid_IdolList").transform.GetChild (0).gameObject);
			Host.Frames (10);
			// An empty slot shows the sprite named no.
			Assert.Equal ("no", GameObject.Find ("TeamItem0/Member1/Back/Chara_status").GetComponent<UISprite> ().spriteName);
			// Clearing slot 1 takes 6 off the total, from 18 to 12.
			Assert.Equal ("合計コスト 12 / 25", Scene.Text ("TeamItem0/TeamData/Label_cost"));
			// The second team, dragged into view, shows its empty slot 2 as empty.
			GameObject.Find ("Team/UIPanel (Clipped View)").transform.localPosition = new Vector3 (-660f, 0f, 0f);
			Host.Frames (2);
			Assert.Equal ("no", GameObject.Find ("TeamItem1/Member1/Back/Chara_status").GetComponent<UISprite> ().spriteName);
			ChooseMember ("TeamItem1/Member1", hina.id);
			Assert.Equal ("合計コスト 9 / 25", Scene.Text ("TeamItem1/TeamData/Label_cost"));
			Scene.Click ("Team/Title/Button_return");
			Host.Frames (10);
			// Leaving the team screen saves to the server account. The view's MemberN maps to
			// userIdolIdN+1: the cleared Member1 makes userIdolId2 0, and Member2 puts rin in
			// userIdolId3.
			Assert.Equal (new[] { account.idols [0].id, 0, rin.id, 0 }, new[] { account.teams [0].userIdolId1, account.teams [0].userIdolId2, account.teams [0].userIdolId3, account.teams [0].userIdolId4 });
			// Member1 of the second team maps to userIdolId2 in the same way.
			Assert.Equal (hina.id, account.teams [1].userIdolId2);

			// Lowering level 1's maximum cost to 10 puts team 1, at 12, over it. The finally block
			// restores 25 even if a step throws, because the master is shared with the other
			// tests.
			server.master.playerLvList [0].maxTeamCost = 10;
			try {
				Scene.Click ("Menu_team");
				Host.Frames (10);
				Scene.Click ("Team/Title/Button_return");
				Host.Frames (10);
			} finally {
				server.master.playerLvList [0].maxTeamCost = 25;
			}
			Assert.Equal ("コストオーバーしているグループがいるので\nライブに出演することができません", Scene.Bubble ());
			// The refused leave keeps the team that was saved before.
			Assert.Equal (rin.id, account.teams [0].userIdolId3);
			Assert.Empty (Debug.errors);
		}

		/// <summary>Chooses the base for a menu of the office in the member list.</summary>
		static void ChooseBase (string menu, long baseId)
		{
			Scene.Click (menu);
			Host.Frames (5);
			// OnClick here does not require the card to be enabled, unlike Press.
			ListItem (baseId).OnClick ();
			Scene.Click ("SelectUnitWindow/Button_select");
			Host.Frames (5);
		}

		[Fact]
		public void MergingTwoIdolsRaisesTheBaseAndTakesCoinsAndPartners ()
		{
			// Indexes into the account's idols, so these depend on the order in which the new
			// account lists them.
			UserIdol rin = account.idols [2], rin2 = account.idols [3], mei = account.idols [4];
			int coin = account.user.coin;
			ChooseBase ("Menu_power", rin.id);
			// The partner list's first item, the remove item, goes back to the training.
			Scene.Click ("PowerUp/member_powerUp/Button_partner");
			Host.Frames (5);
			// Choosing the remove item, the first child, leaves no partner and returns to training
			// with the base's level label unchanged.
			Scene.Press (GameObject.Find ("UIGrid_IdolList").transform.GetChild (0).gameObject);
			Host.Frames (5);
			Assert.Equal ("1/3", Scene.Text ("member_powerUp/Member0/Label_lv"));
			Scene.Click ("PowerUp/member_powerUp/Button_partner");
			Host.Frames (5);
			ListItem (rin2.id).OnClick ();
			ListItem (mei.id).OnClick ();
			Scene.Click ("SelectButtonWindow/Button_enter");
			Host.Frames (5);
			// Two partners cost 200 coins and give the base 125 exp. The server result below
			// matches: level 2 with 25 exp.
			Assert.Equal ("必要なコイン 200", Scene.Text ("member_powerUp/Label_coin"));
			Assert.Equal ("得られるEXP 125", Scene.Text ("member_powerUp/Member0/Label_getExp"));
			// A partner who is still in a team is refused, and nothing changes.
			account.teams [1].userIdolId2 = rin2.id;
			Scene.Click ("member_powerUp/Button");
			Assert.True (Host.RunUntil (() => GameObject.Find ("fukidashi") != null, 20));
			Assert.Equal ("強化特訓できませんでした", Scene.Bubble ());
			// The refusal removed nothing and charged nothing: still five idols and the same
			// coins.
			Assert.Equal (5, account.idols.Count);
			Assert.Equal (coin, account.user.coin);
			// Closes the bubble before the second try.
			Scene.Click ("Button_navi");
			Host.Frames (5);
			// Frees rin2 again, so the same request now succeeds.
			account.teams [1].userIdolId2 = 0;
			Scene.Click ("member_powerUp/Button");
			// The two partners are removed, leaving 3 of the 5 idols.
			Assert.True (Host.RunUntil (() => account.idols.Count == 3, 20));
			Host.Frames (3);
			Assert.Equal (2, rin.lv);
			Assert.Equal (25, rin.ex);
			Assert.Equal (coin - 200, account.user.coin);
			// The client's cache agrees with the server: the base is updated and both partners are
			// gone.
			Assert.Equal (2, DataManager.getUseridolData (rin.id).lv);
			Assert.Null (DataManager.getUseridolData (rin2.id));
			Assert.Null (DataManager.getUseridolData (mei.id));

			// Taps on the screen close the reveal; the experience then counts up to the new level.
			GameObject baseCard = GameObject.Find ("member_powerUp/Member0/Back/Chara_status");
			// Keeps the mouse down for the whole wait in place of the taps. The finally block
			// releases it, so a failed wait does not leave it pressed for the next test.
			Input.mouseDown = true;
			try {
				// Waits up to 600 frames until the card can be pressed again and the exp label has
				// counted up to 25.
				Assert.True (Host.RunUntil (() => baseCard.GetComponent<UIButtonMessage> ().enabled && Scene.Text ("member_powerUp/Member0/Label_exp") == "現在の経験値 25", 600));
			} finally {
				Input.mouseDown = false;
			}
			Assert.Equal ("2/3", Scene.Text ("member_powerUp/Member0/Label_lv"));
			Assert.Equal (rin.id, baseCard.GetComponent<IdolStatus> ().userIdol.id);
			Assert.Contains (AudioSource.oneShots, c => c.name == "se_levelup");
			Scene.Press (baseCard);
			Host.Frames (10);
			Assert.Equal (0f, GameObject.Find ("PowerUp").transform.localPosition.x);
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void UpgradingReplacesTheIdolInItsTeamSlot ()
		{
			UserIdol aoi = account.idols [0];
			int coin = account.user.coin;
			// A material that leads a team that this phone does not show is refused, and the stage menu still opens.
			ChooseBase ("Menu_upgrade", aoi.id);
			// Takes the material the upgrade screen placed in slot 1 instead of choosing one, so
			// the test follows the screen's own pick.
			UserIdol material = GameObject.Find ("member_upGrade/Member1").GetComponent<IdolStatus> ().userIdol;
			account.teams [1].userIdolId1 = material.id;
			Scene.Click ("member_upGrade/Button");
			Assert.True (Host.RunUntil (() => GameObject.Find ("fukidashi") != null, 20));
			Assert.Equal ("エラーです", Scene.Bubble ());
			Assert.Contains (account.idols, i => i.id == material.id);
			Scene.Click ("Button_navi");
			Scene.OpenMenu (SceneManager.MENU_STAGE);
			Assert.True (Host.RunUntil (() => GameObject.Find ("Stage/Menu/UIGrid") != null && GameObject.Find ("Stage/Menu/UIGrid").transform.childCount > 0, 10));
			// Makes the base itself the leader of team 2, a case the upgrade must accept, unlike a
			// material in a team.
			account.teams [1].userIdolId1 = aoi.id;
			Scene.OpenMenu (SceneManager.MENU_OFFICE);
			ChooseBase ("Menu_upgrade", aoi.id);
			Assert.Equal ("必要なコイン 300", Scene.Text ("UpGrade/Label_coin"));
			Assert.True (GameObject.Find ("member_upGrade/Button").GetComponent<UIButton> ().isEnabled);
			// With the cards and voices gone from their host, the reveal still comes to its end.
			Scene.WithTheBundlesGone (() => {
				Scene.Click ("member_upGrade/Button");
				// The server changes the idolId of the same UserIdol object, so the wait on aoi
				// sees the upgrade.
				Assert.True (Host.RunUntil (() => aoi.idolId == 1004, 20));
				Assert.True (Host.RunUntil (() => GameObject.Find ("GetLabel").GetComponent<UISprite> ().enabled, 300));
			});
			Assert.Equal (coin - 300, account.user.coin);
			// The base stays and the one material is gone: five idols become four.
			Assert.Equal (4, account.idols.Count);
			Assert.Equal (aoi.id, account.teams [0].userIdolId1);
			// Both the id lookup and the team's cached userIdol1 must show the upgraded idol, so
			// the client refreshed both.
			Assert.Equal (1004, DataManager.getUseridolData (DataManager.userTeamList [0].userIdolId1).idolId);
			Assert.Equal (1004, DataManager.userTeamList [0].userIdol1.idolId);
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void SellingTwoIdolsAddsCoinsButAnIdolInATeamCannotBeChosen ()
		{
			UserIdol aoi = account.idols [0], rin = account.idols [2], mei = account.idols [4];
			int coin = account.user.coin;
			Scene.Click ("Menu_sell");
			Host.Frames (5);
			ListItem (aoi.id).OnClick ();
			ListItem (rin.id).OnClick ();
			ListItem (mei.id).OnClick ();
			// Three cards were tapped, but the total counts only rin and mei; aoi, in a team, was
			// not added.
			Assert.Equal ("合計移籍金\n200", Scene.Text ("Label_SellCount"));
			Scene.Click ("SelectButtonWindow/Button_resetList");
			Assert.Equal ("合計移籍金\n0", Scene.Text ("Label_SellCount"));
			// Press requires each card to be enabled, so this also shows rin and mei are still
			// choosable after the reset.
			Scene.Press (ListItem (rin.id).gameObject);
			Scene.Press (ListItem (mei.id).gameObject);
			Assert.Equal ("合計移籍金\n200", Scene.Text ("Label_SellCount"));
			Scene.Click ("SelectButtonWindow/Button_enter");
			// Confirms the sale in the yes/no bubble.
			Scene.Yes ();
			Assert.True (Host.RunUntil (() => account.idols.Count == 3, 20));
			Host.Frames (3);
			Host.Frames (60);
			Assert.Equal (coin + 200, account.user.coin);
			Assert.Equal ((coin + 200).ToString (), Scene.Text ("Header/Label_coin"));
			Assert.Contains (aoi, account.idols);
			// The list is rebuilt with only the three remaining idols.
			Assert.Equal (3, GameObject.Find ("UIGrid_IdolList").transform.childCount);
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void MemberListSortsByEachKeyWithTheTieBreak ()
		{
			long aoi = account.idols [0].id, hina = account.idols [1].id, rin = account.idols [2].id, rin2 = account.idols [3].id, mei = account.idols [4].id;
			// Raising rin2 to level 3 in the client's data puts it first by level, so the Level
			// order differs from the stat orders.
			DataManager.getUseridolData (rin2).lv = 3;
			var expected = new Dictionary<MemberListManager.SortTypeEnum, long[]> {
				{ MemberListManager.SortTypeEnum.Level, new[] { rin2, aoi, hina, rin, mei } },
				{ MemberListManager.SortTypeEnum.HP, new[] { rin2, rin, hina, mei, aoi } },
				{ MemberListManager.SortTypeEnum.Appeal, new[] { rin2, rin, hina, mei, aoi } },
				{ MemberListManager.SortTypeEnum.Mental, new[] { rin2, rin, hina, mei, aoi } },
				{ MemberListManager.SortTypeEnum.Rare, new[] { rin2, rin, hina, mei, aoi } },
				{ MemberListManager.SortTypeEnum.Element, new[] { aoi, hina, rin2, rin, mei } },
			};
			Scene.Click ("Menu_view");
			Host.Frames (5);
			foreach (var sort in expected) {
				Scene.Click ("MemberList/Button_sort");
				Host.Frames (5);
				Scene.Click ("SortWindow/Button_" + sort.Key);
				Host.Frames (5);
				// Each sort also writes its key's text from typeConstDictionary to the sort label.
				Assert.Equal (MemberListManager.typeConstDictionary [sort.Key], Scene.Text ("Label_sort"));
				// Compares the ids of the grid's cards, in child order, with the expected order.
				Assert.Equal (sort.Value, GameObject.Find ("UIGrid_IdolList").transform.Cast<Transform> ().Select (i => i.GetComponent<IdolStatus> ().userIdol.id));
			}

			// Back on the top list, a tab slides the list out with its scroll bar.
			Scene.Click ("MemberList/Title/Button_return");
			Host.Frames (20);
			// The full path selects the office top menu's scroll bar.
			Transform bar = GameObject.Find ("MenuOfficeScene/UI Root (2D)/Top/ScrollBar").transform;
			float barX = bar.localPosition.x;
			Scene.Click ("Button1_Stage");
			Host.Frame ();
			// One frame after the tab, the bar has moved right of where it was, so the list is
			// sliding out.
			Assert.True (bar.localPosition.x > barX);
		}

		[Fact]
		public void TheRankingAndItsVoteWindowSlideInAndBack ()
		{
			// Reads a window's local x. In these asserts, 0 is the shown position and 800 and -800
			// are the positions to either side.
			System.Func<string, float> x = window => GameObject.Find (window).transform.localPosition.x;
			Scene.Click ("Menu_ranking");
			Host.Frames (20);
			Assert.Equal (0f, x ("Ranking"));
			Assert.Equal (800f, x ("MenuOfficeScene/UI Root (2D)/Top"));
			Scene.Click ("Ranking/Button_ranking");
			Host.Frames (20);
			Assert.Equal (0f, x ("RankingStatusWindow"));
			Scene.Click ("RankingStatusWindow/Button_vote");
			Host.Frames (20);
			// Opening the vote window moves the status window out to 800 and brings the vote
			// window to 0.
			Assert.Equal (new[] { 800f, 0f }, new[] { x ("RankingStatusWindow"), x ("RankingVoteWindow") });
			Scene.Click ("RankingVoteWindow/Button_return");
			Host.Frames (20);
			// Returning sends the vote window the other way, to -800, and brings the status window
			// back.
			Assert.Equal (new[] { 0f, -800f }, new[] { x ("RankingStatusWindow"), x ("RankingVoteWindow") });
			Scene.Click ("RankingStatusWindow/Button_return");
			Host.Frames (20);
			Assert.Equal (-800f, x ("RankingStatusWindow"));
			// Left by its title with the status window in: the status window leaves with the ranking.
			Scene.Click ("Ranking/Button_ranking");
			Host.Frames (20);
			Scene.Click ("Ranking/Title/Button_return");
			Host.Frames (20);
			Assert.Equal (new[] { 800f, 0f }, new[] { x ("Ranking"), x ("MenuOfficeScene/UI Root (2D)/Top") });
			Assert.Equal (800f, GameObject.Find ("RankingStatusWindow").transform.position.x);
			Assert.Empty (Debug.errors);
		}

		[Fact]
		public void StatusWindowShowsTheIdolAndItsEpisodes ()
		{
			UserIdol aoi = account.idols [0];
			// Opens the status window through SceneManager directly, without a menu tap.
			SceneManager.viewIdolData (DataManager.getUseridolData (aoi.id));
			Host.Frames (3);
			Assert.Equal ("Aoi", Scene.Text ("1_Status_window/Label_name"));
			Assert.Equal ("1/3", Scene.Text ("1_Status_window/Label_lv"));
			Assert.Equal ("220", Scene.Text ("1_Status_window/Label_appeal"));
			Assert.Equal ("★", Scene.Text ("1_Status_window/Label_rare"));
			Assert.Equal ("Center Aoi", Scene.Text ("2_Skill_window/Label_centerskill"));
			Assert.Equal ("17", Scene.Text ("3_Profile_window/Label_age"));
			// GameObject.Find skips inactive objects, so null here means the office menu's UI root
			// is hidden or gone while the window is up.
			Assert.Null (GameObject.Find ("MenuOfficeScene/UI Root (2D)"));
			Assert.True (GameObject.Find ("IdolDataWindow/CharaCard").GetComponent<UITexture> ().enabled);

			// Right after, another user's idol with neither voices nor skill levels: it shows, with its episodes shut.
			Idol hina = DataManager.getIdolData (1002);
			hina.idolVoiceList.Clear ();
			hina.skill.skillLvList.Clear ();
			// Shows the first idol of another account on the server, so the window has to handle
			// an idol the user does not own.
			SceneManager.viewIdolData (server.accounts.Values.First (a => a.user.name == "Sora").idols [0]);
			Host.Frames (3);
			Assert.Equal ("Hina", Scene.Text ("1_Status_window/Label_name"));
			Assert.False (GameObject.Find ("IdolDataWindow/Button_episode").GetComponent<UIButton> ().isEnabled);
			SceneManager.viewIdolData (DataManager.getUseridolData (aoi.id));
			Host.Frames (3);
			Scene.Click ("IdolDataWindow/Button_voice");
			Host.Frames (2);
			Assert.Contains (AudioSource.oneShots, c => c.name == "voice_1001_5");

			// Records live 301 as played for this user on the server before the episode list is
			// fetched; the first episode then shows its play label.
			server.accounts [aoi.userId].lives.Add (new UserLive { liveId = 301 });
			Scene.Click ("IdolDataWindow/Button_episode");
			Host.Frames (3);
			Transform[] lives = GameObject.Find ("EpisodeWindow/Menu/UIGrid").transform.Cast<Transform> ().ToArray ();
			Assert.Equal (new[] { "Aoi's first day", "Aoi's rival", "Aoi's future" }, lives.Select (l => l.Find ("Label_name").GetComponent<UILabel> ().text));
			Assert.True (lives [0].Find ("Button_select/Label_play").GetComponent<UILabel> ().enabled);
			Assert.False (lives [1].Find ("Button_select").GetComponent<UIButton> ().isEnabled);
			Assert.Equal ("COMING SOON!", lives [2].Find ("Button_select/Label_cp").GetComponent<UILabel> ().text);

			lives [0].Find ("Button_select").GetComponent<UIButtonMessage> ().OnClick ();
			// Choosing the first episode loads the story scene with that live's story pages.
			Assert.True (Host.RunUntil (() => Host.loadedScenes.Last () == SceneManager.STORY, 10));
			Assert.Equal (new[] { "My first day.", "I made it!" }, DataManager.storySceneList.Select (s => s.text));
			Assert.Empty (Debug.errors);
		}
	}
}
