// The game-server stand-in's office: teams (each within the level's team cost), merge training
// (experience from the partners, none of them in a team, more for the same element, coins by the
// base's level), upgrade (level, materials out of teams and coins of the idol's IdolUpgrade), sale
// (the level's sell price), and an idol's episodes with their stories.
using System.Collections.Generic;
using System.Linq;
using idol.entity;
using idol.response;
using idol.response.idol;
using idol.response.stage;
using idol.response.team;

namespace GameServer
{
	public partial class Server
	{
		void OfficeRoutes ()
		{
			routes ["/team/list"] = LoggedIn (r => Reply (new TeamResponse { success = true, userTeamList = Teams (r.account) }, UserUpdate (r.account)));
			routes ["/team/set"] = LoggedIn (TeamSet);
			routes ["/idol/comp"] = LoggedIn (IdolComp);
			routes ["/idol/upgrade"] = LoggedIn (IdolUpgrade);
			routes ["/idol/sell"] = LoggedIn (IdolSell);
			routes ["/idol/episode"] = LoggedIn (Episodes);
			routes ["/idol/episodeStory"] = LoggedIn (EpisodeStory);
		}

		Idol MasterIdol (int idolId) { return master.idolList.First (i => i.id == idolId); }
		IdolLv Level (UserIdol u) { return MasterIdol (u.idolId).idolLvList [u.lv - 1]; }
		List<long> Ids (Request r) { return r.Field ("ids").Split (',').Select (long.Parse).ToList (); }

		/// <summary>The update after idols changed: the whole list, and which were updated and deleted.</summary>
		UpdateData IdolUpdate (Account a, List<UserIdol> updated, List<UserIdol> deleted)
		{
			UpdateData update = UserUpdate (a);
			update.userTeamList = Teams (a);
			update.userIdolList = a.idols;
			update.updateUserIdolList = updated;
			update.deleteUserIdolList = deleted;
			return update;
		}

		/// <summary>Saves the teams sent as "team1".."team5" (four ids each) unless one is over the team cost.</summary>
		object TeamSet (Request r)
		{
			Account a = r.account;
			UpdateData update = UserUpdate (a);
			var teams = Enumerable.Range (1, 5).Select (no => r.Field ("team" + no).Split (',').Select (long.Parse).ToArray ()).ToList ();
			bool over = teams.Any (ids => ids.Where (id => id != 0).Sum (id => MasterIdol (a.idols.First (i => i.id == id).idolId).teamCost) > a.user.maxTeamCost);
			if (over) return Reply (new TeamResponse { noCost = true }, update);
			for (int t = 0; t < 5; t++) {
				a.teams [t].userIdolId1 = teams [t] [0];
				a.teams [t].userIdolId2 = teams [t] [1];
				a.teams [t].userIdolId3 = teams [t] [2];
				a.teams [t].userIdolId4 = teams [t] [3];
			}
			a.user.selectTeamNo = int.Parse (r.Field ("selectTeamNo"));
			update.userTeamList = Teams (a);
			return Reply (new TeamResponse { success = true, userTeamList = update.userTeamList }, update);
		}

		object IdolComp (Request r)
		{
			Account a = r.account;
			List<long> ids = Ids (r);
			UserIdol baseIdol = a.idols.First (i => i.id == ids [0]);
			List<UserIdol> partners = a.idols.Where (i => ids.Skip (1).Contains (i.id)).ToList ();
			if (partners.Any (p => InTeam (a, p))) return Reply (new IdolResponse (), UserUpdate (a));
			Idol idol = MasterIdol (baseIdol.idolId);
			int cost = int.Parse (Config ("COMP_COST_FACTOR")) * baseIdol.lv * partners.Count;
			if (a.user.coin < cost) return Reply (new IdolResponse { noCoin = true }, UserUpdate (a));
			float rate = float.Parse (Config ("COMP_SAME_ELEMENT_RATE"), System.Globalization.CultureInfo.InvariantCulture);
			int ex = partners.Sum (p => MasterIdol (p.idolId).element == idol.element ? (int)(Level (p).makeEx * rate) : Level (p).makeEx);
			a.user.coin -= cost;
			a.idols.RemoveAll (partners.Contains);
			int lv = baseIdol.lv;
			baseIdol.ex += ex;
			while (baseIdol.lv < idol.idolLvList.Count && baseIdol.ex >= Level (baseIdol).nextEx) {
				baseIdol.ex -= Level (baseIdol).nextEx;
				baseIdol.lv++;
			}
			baseIdol.userLogIdol.bestLv = System.Math.Max (baseIdol.userLogIdol.bestLv, baseIdol.lv);
			var res = new IdolResponse {
				success = true,
				resultType = partners.Any (p => MasterIdol (p.idolId).element == idol.element) ? 2 : 1,
				plusEx = ex,
				levelUpUserIdol = baseIdol.lv > lv ? baseIdol : null,
			};
			return Reply (res, IdolUpdate (a, new List<UserIdol> { baseIdol }, partners));
		}

		/// <summary>The ids are the base, the IdolUpgrade id, then the materials.</summary>
		object IdolUpgrade (Request r)
		{
			Account a = r.account;
			List<long> ids = Ids (r);
			UserIdol baseIdol = a.idols.First (i => i.id == ids [0]);
			IdolUpgrade upgrade = MasterIdol (baseIdol.idolId).idolUpgradeList.First (u => u.id == ids [1]);
			List<UserIdol> materials = a.idols.Where (i => ids.Skip (2).Contains (i.id)).ToList ();
			if (materials.Any (m => InTeam (a, m))) return Reply (new IdolResponse (), UserUpdate (a));
			var needed = new[] { upgrade.targetIdolId1, upgrade.targetIdolId2, upgrade.targetIdolId3, upgrade.targetIdolId4, upgrade.targetIdolId5 }.Where (id => id != 0).ToList ();
			var res = new IdolResponse ();
			if (baseIdol.lv < upgrade.reqLv || a.user.lv < upgrade.reqPlayerLv) res.noLv = true;
			else if (needed.Any (id => needed.Count (n => n == id) > materials.Count (m => m.idolId == id))) res.noMaterial = true;
			else if (a.user.coin < upgrade.coinPrice) res.noCoin = true;
			if (res.noLv || res.noMaterial || res.noCoin) return Reply (res, UserUpdate (a));
			a.user.coin -= upgrade.coinPrice;
			a.idols.RemoveAll (materials.Contains);
			// The upgraded idol keeps its id, so it stays in its team slots.
			baseIdol.idolId = upgrade.toIdolId;
			baseIdol.lv = 1;
			baseIdol.ex = 0;
			res.success = true;
			res.upgradeUserIdol = baseIdol;
			return Reply (res, IdolUpdate (a, new List<UserIdol> { baseIdol }, materials));
		}

		object IdolSell (Request r)
		{
			Account a = r.account;
			List<UserIdol> sold = a.idols.Where (i => Ids (r).Contains (i.id)).ToList ();
			if (sold.Any (i => InTeam (a, i)))
				return Reply (new IdolResponse (), UserUpdate (a));
			a.user.coin += sold.Sum (i => Level (i).sellPrice);
			a.idols.RemoveAll (sold.Contains);
			return Reply (new IdolResponse { success = true }, IdolUpdate (a, null, sold));
		}

		object Episodes (Request r)
		{
			var stageIds = master.episodeList.Where (e => e.idolId.ToString () == r.Field ("idolId")).Select (e => e.stageId).ToList ();
			return Reply (new StageResponse { stageList = master.stageList.Where (s => stageIds.Contains (s.id)).ToList (), userLiveList = r.account.lives }, UserUpdate (r.account));
		}

		object EpisodeStory (Request r)
		{
			Live live = FindLive (int.Parse (r.Field ("liveId")));
			return Reply (new StageResponse { beforeStorySceneList = live.beforeStorySceneList ?? new List<StoryScene> (), clearStorySceneList = live.clearStorySceneList }, UserUpdate (r.account));
		}
	}
}
