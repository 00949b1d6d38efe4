// The game-server stand-in's friendships between its accounts: offers, acceptance or refusal,
// removal and favourites, with the limits of each player's level (PlayerLv.maxFriendSize) for
// friends and for pending offers.
using System.Collections.Generic;
using System.Linq;
using idol.entity;
using idol.response;
using idol.response.friend;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>A friendship, or an offer from one player to another.</summary>
		class Friendship
		{
			public int id;
			public Account from, to;
			public bool friend;
			public bool fromCheck, toCheck;
			public Account Other (Account a) { return a == from ? to : from; }
		}

		readonly List<Friendship> friendships = new List<Friendship> ();
		int nextFriendshipId = 1;

		void FriendRoutes ()
		{
			routes ["/friend/list"] = LoggedIn (FriendList);
			routes ["/friend/search"] = LoggedIn (FriendSearch);
			routes ["/friend/offer"] = LoggedIn (FriendOffer);
			routes ["/friend/accept"] = LoggedIn (FriendAccept);
			routes ["/friend/remove"] = LoggedIn (FriendRemove);
			routes ["/friend/check"] = LoggedIn (FriendCheck);
		}

		bool IsFriend (Account a, Account b) { return friendships.Any (f => f.friend && (f.from == a && f.to == b || f.from == b && f.to == a)); }
		int Friends (Account a) { return friendships.Count (f => f.friend && (f.from == a || f.to == a)); }
		int MaxFriends (Account a) { return master.playerLvList.First (l => l.lv == a.user.lv).maxFriendSize; }

		Friendship FindFriendship (Request r, string field)
		{
			return friendships.FirstOrDefault (f => f.id.ToString () == r.Field (field) && (f.from == r.account || f.to == r.account));
		}

		/// <summary>The reply with the user's friendships and the count of offers waiting for them.</summary>
		object FriendReply (Account a, FriendResponse res)
		{
			res.userFriendList = friendships.Where (f => f.from == a || f.to == a).Select (f => new UserFriend {
				id = f.id,
				friendState = f.friend ? UserFriend.FRIEND_STATE_FRIEND : f.to == a ? UserFriend.FRIEND_STATE_RECIVE : UserFriend.FRIEND_STATE_OFFER,
				checkFriend = a == f.from ? f.fromCheck : f.toCheck,
				targetUser = Meta (f.Other (a)),
			}).ToList ();
			return Reply (res, UserUpdate (a));
		}

		object FriendList (Request r) { return FriendReply (r.account, new FriendResponse { success = true }); }

		object FriendSearch (Request r)
		{
			var res = new FriendResponse { success = true };
			Account found = accounts.Values.FirstOrDefault (a => a.user.friendCode == r.Field ("friendCode"));
			res.myFriendCode = found == r.account;
			res.noUser = found == null;
			if (found != null && found != r.account) res.userMeta = Meta (found);
			return FriendReply (r.account, res);
		}

		object FriendOffer (Request r)
		{
			var res = new FriendResponse ();
			Account a = r.account, target;
			long id;
			accounts.TryGetValue (long.TryParse (r.Field ("userId"), out id) ? id : 0, out target);
			if (target == null || target == a) res.noUser = true;
			else if (friendships.Any (f => f.from == a && f.to == target || f.from == target && f.to == a)) res.alreadyChangeState = true;
			else if (Friends (target) >= MaxFriends (target)) res.maxFriendByTargetUser = true;
			else if (friendships.Count (f => !f.friend && f.to == target) >= MaxFriends (target)) res.maxOfferFriendByTargetUser = true;
			else if (Friends (a) >= MaxFriends (a)) res.maxFriendByFrom = true;
			else if (friendships.Count (f => !f.friend && f.from == a) >= MaxFriends (a)) res.maxOfferFriendByFrom = true;
			else {
				friendships.Add (new Friendship { id = nextFriendshipId++, from = a, to = target });
				res.success = true;
			}
			return FriendReply (a, res);
		}

		object FriendAccept (Request r)
		{
			var res = new FriendResponse ();
			Friendship f = FindFriendship (r, "userFriendId");
			if (f == null || f.friend || f.to != r.account) res.success = res.alreadyChangeState = true;
			else if (r.Field ("accept") != "true") { friendships.Remove (f); res.success = true; }
			else if (Friends (r.account) >= MaxFriends (r.account)) res.maxFriendByFrom = true;
			else if (Friends (f.from) >= MaxFriends (f.from)) res.maxFriendByTargetUser = true;
			else { f.friend = true; res.success = true; }
			return FriendReply (r.account, res);
		}

		object FriendRemove (Request r)
		{
			Friendship f = FindFriendship (r, "userFriendId");
			if (f != null) friendships.Remove (f);
			return FriendReply (r.account, new FriendResponse { success = f != null, alreadyChangeState = f == null });
		}

		object FriendCheck (Request r)
		{
			Friendship f = FindFriendship (r, "userFriendId");
			if (f != null && f.from == r.account) f.fromCheck = r.Field ("check") == "true";
			else if (f != null) f.toCheck = r.Field ("check") == "true";
			return FriendReply (r.account, new FriendResponse { success = true, alreadyChangeState = f == null });
		}
	}
}
