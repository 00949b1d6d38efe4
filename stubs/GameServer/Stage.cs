// The game-server stand-in's lives: a live is started (if ready, its AP checked, its rewards
// drawn), played (AP taken), continued for gold, and finished (cleared lives recorded, rewards and
// experience granted, the clear story returned).
using System;
using System.Collections.Generic;
using System.Linq;
using idol.entity;
using idol.response;
using idol.response.stage;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>A live being played.</summary>
		class Play
		{
			public long id;
			public int keyNo;
			public Account account;
			public Live live;
			public List<Reward> rewards;
			public bool played;
			public PartnerData partner;
		}

		readonly Dictionary<long, Play> plays = new Dictionary<long, Play> ();
		long nextPlayId = 1;

		void StageRoutes ()
		{
			routes ["/stage/list"] = LoggedIn (StageList);
			routes ["/stage/start"] = LoggedIn (StageStart);
			routes ["/stage/play"] = LoggedIn (StagePlay);
			routes ["/stage/continue"] = LoggedIn (StageContinue);
			routes ["/stage/finish"] = LoggedIn (StageFinish);
		}

		/// <summary>A route that needs the session of a logged-in user: without one, the request is refused.</summary>
		static Func<Request, object> LoggedIn (Func<Request, object> route)
		{
			return r => r.account == null ? Refuse () : route (r);
		}

		Live FindLive (int liveId) { return master.stageList.SelectMany (s => s.liveList).First (l => l.id == liveId); }

		Play FindPlay (Request r)
		{
			Play play;
			return plays.TryGetValue (long.Parse (r.Field ("userPlayId")), out play) && play.account == r.account && play.keyNo.ToString () == r.Field ("playKeyNo") ? play : null;
		}

		/// <summary>What another player shows of themselves, with their leader.</summary>
		UserMeta Meta (Account a)
		{
			UserIdol leader = a.idols.First (i => i.id == a.teams [a.user.selectTeamNo - 1].userIdolId1);
			return new UserMeta { id = a.user.id, name = a.user.name, lv = a.user.lv, friendCode = a.user.friendCode, selectLeaderUserIdol = leader, selectLeaderUserIdolId = leader.id };
		}

		/// <summary>The guests to play with: the user's friends first, then other players.</summary>
		List<PartnerData> Partners (Account a)
		{
			return accounts.Values.Where (o => o != a).Select (o => new PartnerData { friend = IsFriend (a, o), userMeta = Meta (o) })
				.OrderBy (p => p.friend ? 0 : 1).Take (10).ToList ();
		}

		object StageList (Request r)
		{
			return Reply (new StageResponse { stageList = master.stageList, partnerList = Partners (r.account), userLiveList = r.account.lives }, UserUpdate (r.account));
		}

		const int START_RESULT_NOT_READY = 3;

		object StageStart (Request r)
		{
			Live live = FindLive (int.Parse (r.Field ("liveId")));
			Stage stage = master.stageList.First (s => s.liveList.Contains (live));
			UpdateData update = UserUpdate (r.account);
			var res = new StageResponse { userLiveList = r.account.lives };
			if (stage.endDate.Year >= 2001 && stage.endDate < DateTime.Now) {
				res.startResult = StageResponse.START_RESULT_EXPIRE;
			} else if (!live.ready) {
				// A live still to come: no result of the client's names it, so it shows its general error.
				res.startResult = START_RESULT_NOT_READY;
			} else if (r.account.user.cp < live.cpCost) {
				res.startResult = StageResponse.START_RESULT_NO_CP;
			} else {
				var play = new Play { id = nextPlayId++, keyNo = random.Next (1, 10000), account = r.account, live = live, rewards = live.rewardList };
				play.partner = Partners (r.account).FirstOrDefault (p => p.userMeta.id.ToString () == r.Field ("partnerUserId"));
				plays [play.id] = play;
				res.startResult = StageResponse.START_RESULT_OK;
				res.userPlayId = play.id;
				res.playKeyNo = play.keyNo;
				res.rewardList = play.rewards;
				res.beforeStorySceneList = live.beforeStorySceneList;
			}
			return Reply (res, update);
		}

		object StagePlay (Request r)
		{
			Play play = FindPlay (r);
			if (play == null) return Refuse ();
			UpdateData update = UserUpdate (r.account);
			var res = new StageResponse { playResult = StageResponse.PLAY_RESULT_NO_CP };
			if (play.played || r.account.user.cp >= play.live.cpCost) {
				if (!play.played) r.account.user.cp -= play.live.cpCost;
				play.played = true;
				res.playResult = StageResponse.PLAY_RESULT_OK;
			}
			return Reply (res, update);
		}

		object StageContinue (Request r)
		{
			if (FindPlay (r) == null) return Refuse ();
			User u = r.account.user;
			var res = new StageResponse { continueResult = u.gold >= 1 ? StageResponse.CONTINUE_RESULT_OK : StageResponse.CONTINUE_RESULT_NG };
			if (res.continueResult == StageResponse.CONTINUE_RESULT_OK) u.gold -= 1;
			return Reply (res, UserUpdate (r.account));
		}

		object StageFinish (Request r)
		{
			Play play = FindPlay (r);
			if (play == null) return Refuse ();
			plays.Remove (play.id);
			var res = new StageResponse ();
			UpdateData update = UserUpdate (r.account);
			if (bool.Parse (r.Field ("clear"))) {
				UserLive userLive = r.account.lives.FirstOrDefault (l => l.liveId == play.live.id);
				if (userLive == null) r.account.lives.Add (userLive = new UserLive { id = r.account.lives.Count + 1, liveId = play.live.id });
				User u = r.account.user;
				foreach (Reward reward in play.rewards) {
					int index = play.live.rewardList.IndexOf (reward) + 1;
					var field = typeof (UserLive).GetField ("reward" + index + "Count");
					field.SetValue (userLive, (int)field.GetValue (userLive) + 1);
					u.coin += reward.coin;
					u.gold += reward.gold;
					u.ticket += reward.ticket;
					u.friendPoint += reward.friendPoint;
					AddEx (u, reward.ex);
					if (reward.idolId > 0) (update.pulsUserIdolList = update.pulsUserIdolList ?? new List<UserIdol> ()).Add (NewIdol (r.account, reward.idolId, Math.Max (1, reward.lv)));
				}
				if (play.partner != null) u.friendPoint += int.Parse (Config (play.partner.friend ? "LIVE_CLEAR_FP_FRIEND" : "LIVE_CLEAR_FP_GUEST"));
				res.clearStorySceneList = play.live.clearStorySceneList;
				// The user's limits at the new level; the update keeps the idols won.
				UserUpdate (r.account);
			}
			return Reply (res, update);
		}

		/// <summary>Experience past each level's nextEx raises the level, which refills AP, as the client's
		/// result screen counts it: the level's bar stays full at nextEx, and the next point starts the
		/// next level at 0.</summary>
		void AddEx (User u, int ex)
		{
			u.ex += ex;
			PlayerLv lv;
			while ((lv = master.playerLvList.FirstOrDefault (l => l.lv == u.lv)) != null && u.ex > lv.nextEx && master.playerLvList.Any (l => l.lv == u.lv + 1)) {
				u.ex -= lv.nextEx + 1;
				u.lv++;
				u.cp = master.playerLvList.First (l => l.lv == u.lv).maxCp;
			}
		}
	}
}
