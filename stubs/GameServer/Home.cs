// The game-server stand-in's home screen, present box and shop: badges, events and news, presents
// granted when opened, packs on sale, gold spent on AP or idol slots. Its store check answers
// unpaid: a purchase is never paid here.
using System.Collections.Generic;
using System.Linq;
using idol.entity;
using idol.response;
using idol.response.home;
using idol.response.shop;
using idol.response.userBox;

namespace GameServer
{
	public partial class Server
	{
		void HomeRoutes ()
		{
			routes ["/home/list"] = LoggedIn (HomeList);
			routes ["/userbox/list"] = LoggedIn (UserBoxList);
			routes ["/userbox/open"] = LoggedIn (UserBoxOpen);
			routes ["/shop/list"] = LoggedIn (ShopList);
			routes ["/shop/useGold"] = LoggedIn (UseGold);
			routes ["/shop/purchase"] = LoggedIn (Purchase);
		}

		object HomeList (Request r)
		{
			return Reply (new HomeResponse {
				success = true,
				userBoxCount = r.account.boxes.Count,
				unreadInfoCount = r.account.infoRead ? 0 : master.informationList.Count,
				eventList = master.eventList,
				informationList = master.informationList,
			}, UserUpdate (r.account));
		}

		object UserBoxList (Request r)
		{
			return Reply (new UserBoxResponse { success = true, userBoxList = r.account.boxes }, UserUpdate (r.account));
		}

		object UserBoxOpen (Request r)
		{
			Account a = r.account;
			UserBox box = a.boxes.FirstOrDefault (b => b.id.ToString () == r.Field ("userBoxId"));
			var res = new UserBoxResponse ();
			if (box == null) return Reply (res, UserUpdate (a));
			if (box.idolId > 0 && a.idols.Count >= a.user.maxIdolSize) {
				res.maxInventorySize = true;
				return Reply (res, UserUpdate (a));
			}
			a.boxes.Remove (box);
			a.user.coin += box.coin;
			a.user.gold += box.gold;
			a.user.ticket += box.ticket;
			a.user.friendPoint += box.friendPoint;
			UpdateData update = UserUpdate (a);
			if (box.itemId > 0) {
				UserItem item = a.items.FirstOrDefault (i => i.itemId == box.itemId);
				if (item == null) a.items.Add (item = new UserItem { itemId = box.itemId });
				item.quantity++;
				update.userItemList = a.items;
			}
			if (box.idolId > 0) update.pulsUserIdolList = new List<UserIdol> { NewIdol (a, box.idolId, 1) };
			res.success = true;
			res.userBoxList = a.boxes;
			return Reply (res, update);
		}

		object ShopList (Request r)
		{
			return Reply (new ShopResponse { success = true, purchaseList = master.purchaseList.Where (p => p.enabled).ToList () }, UserUpdate (r.account));
		}

		/// <summary>Gold for a full AP refill, or for more idol slots up to MAX_IDOL_SIZE.</summary>
		object UseGold (Request r)
		{
			User u = r.account.user;
			var res = new ShopResponse ();
			bool forCp = r.Field ("useForCp") == "true";
			int cost = int.Parse (Config (forCp ? "USE_GOLD_CP" : "USE_GOLD_IDOL_EXTEND"));
			int extend = int.Parse (Config ("IDOL_EXTEND_VALUE"));
			if (!forCp && u.maxIdolSize + extend > int.Parse (Config ("MAX_IDOL_SIZE"))) res.limitOver = true;
			else if (u.gold >= cost) {
				u.gold -= cost;
				if (forCp) u.cp = u.maxCp;
				else u.maxIdolSize += extend;
				res.success = true;
			}
			return Reply (res, UserUpdate (r.account));
		}

		/// <summary>The store's receipt check: no receipt is paid here, so nothing is added.</summary>
		object Purchase (Request r)
		{
			return Reply (new ShopResponse { success = false }, UserUpdate (r.account));
		}
	}
}
