// The game-server stand-in's scouts: a draw takes its price (friend points, gold or items) for each
// idol, picks each idol from the lineup by its rate, adds them to the user, and marks the ones the
// user never had. A draw is refused over the idol slots, before its story, a second time when once
// only, several at once when not allowed, or without its price.
using System.Collections.Generic;
using System.Linq;
using idol.entity;
using idol.response;
using idol.response.gacha;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The form holds the gacha id and the count.</summary>
		object BuyGacha (Request r)
		{
			Account a = r.account;
			User u = a.user;
			Gacha gacha = master.gachaList.First (g => g.id.ToString () == r.Field ("gachaId"));
			int count = int.Parse (r.Field ("count"));
			UserItem item = a.items.FirstOrDefault (i => i.itemId == gacha.itemPriceId);
			var res = new GachaResponse ();
			if (a.idols.Count + count > u.maxIdolSize) res.maxInventorySize = true;
			else if (a.lives.Count < gacha.reqStoryNo) res.notEnoughStoryNo = true;
			else if (gacha.onlyOnce && a.boughtGachaIdList.Contains (gacha.id)) res.alreadyBuy = true;
			else if (count > 1 && !gacha.allowSeveral) res.invalidAllowSeveral = true;
			else if (u.friendPoint < gacha.friendPointPrice * count || u.gold < gacha.goldPrice * count
				|| (gacha.itemPriceNumber > 0 && (item == null || item.quantity < gacha.itemPriceNumber * count))) res.donotHasCost = true;
			if (!(res.maxInventorySize || res.notEnoughStoryNo || res.alreadyBuy || res.invalidAllowSeveral || res.donotHasCost)) {
				u.friendPoint -= gacha.friendPointPrice * count;
				u.gold -= gacha.goldPrice * count;
				if (gacha.itemPriceNumber > 0) item.quantity -= gacha.itemPriceNumber * count;
				a.boughtGachaIdList.Add (gacha.id);
				var owned = a.idols.Select (i => i.idolId).ToList ();
				res.userIdolList = Enumerable.Range (0, count).Select (n => NewIdol (a, Draw (gacha), 1)).ToList ();
				res.newIdolIdList = res.userIdolList.Select (i => i.idolId).Distinct ().Where (id => !owned.Contains (id)).ToList ();
				res.effectNo = res.userIdolList.Max (i => MasterIdol (i.idolId).rare) + 1;
				res.success = true;
			}
			UpdateData update = UserUpdate (a);
			update.pulsUserIdolList = res.userIdolList;
			update.userItemList = a.items;
			return Reply (res, update);
		}

		/// <summary>One idol of the lineup, each as likely as its rate.</summary>
		int Draw (Gacha gacha)
		{
			int roll = random.Next (gacha.gachaItemList.Sum (g => g.rate));
			foreach (GachaItem g in gacha.gachaItemList) {
				if (roll < g.rate) return g.idolId;
				roll -= g.rate;
			}
			return gacha.gachaItemList.Last ().idolId;
		}
	}
}
