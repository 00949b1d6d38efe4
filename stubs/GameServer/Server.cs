// The game-server stand-in: a game's server is not rebuilt here. This is an HTTP server on
// 127.0.0.1 that answers every request of the client from its in-memory state (accounts, their
// idols, teams and items) and the request, seeded from master.json beside it. It also serves the
// asset bundles (zip archives of blank placeholders; a music bundle holds its chart), the chart files
// as plain files (a battle's debugPath), banner images and web pages. Replies use the client's
// envelope (idol.response.WWWResponse) and session (JSESSIONID cookie, ";jsessionid=" in the URL).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using idol.entity;
using idol.response;

namespace GameServer
{
	/// <summary>The data file: master tables, config, and what a new account starts with.</summary>
	public class MasterFile
	{
		public int groupVersion;
		public List<Config> configList;
		public List<MasterResource> masterResourceList;
		public List<Item> itemList;
		public List<Idol> idolList;
		public List<IdolPerson> idolPersonList;
		public List<PlayerLv> playerLvList;
		public List<Tips> tipsList;
		public User newUser;
		public List<int> newUserIdolIdList;
		public List<UserItem> newUserItemList;
		public List<Stage> stageList;
		public List<GuestUser> guestUserList;
		public List<idol.entity.Event> eventList;
		public List<Information> informationList;
		public List<Purchase> purchaseList;
		public List<UserBox> newUserBoxList;
		public List<Episode> episodeList;
		public List<Gacha> gachaList;
	}

	/// <summary>The stage of an idol's episodes.</summary>
	public class Episode
	{
		public int idolId;
		public int stageId;
	}

	/// <summary>An account that the server holds from its start, a guest to play with.</summary>
	public class GuestUser
	{
		public User user;
		public List<int> idolIdList;
	}

	/// <summary>One player's state.</summary>
	public class Account
	{
		public User user;
		public List<UserIdol> idols = new List<UserIdol> ();
		public List<UserTeam> teams = new List<UserTeam> ();
		public List<UserItem> items = new List<UserItem> ();
		public List<UserLive> lives = new List<UserLive> ();
		public List<UserBox> boxes = new List<UserBox> ();
		public bool infoRead;
		public List<int> boughtGachaIdList = new List<int> ();
		public DateTime cpTime = DateTime.UtcNow;
		public string sid;
	}

	/// <summary>A request: its form fields and the account of its session (null when none).</summary>
	public class Request
	{
		public Account account;
		public Dictionary<string, string> form;
		public string Field (string name) { string v; return form.TryGetValue (name, out v) ? v : null; }
	}

	public partial class Server : IDisposable
	{
		public static readonly JsonSerializerOptions json = new JsonSerializerOptions {
			IncludeFields = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
		};
		readonly HttpListener listener = new HttpListener ();
		readonly Dictionary<string, Func<Request, object>> routes = new Dictionary<string, Func<Request, object>> ();
		readonly Dictionary<string, Account> sessions = new Dictionary<string, Account> ();
		public readonly Dictionary<long, Account> accounts = new Dictionary<long, Account> ();
		public readonly MasterFile master;
		public readonly string url;
		readonly System.Random random = new System.Random ();
		long nextUserIdolId = 1;

		/// <summary>Starts serving on 127.0.0.1 at the port (a free one for 0).</summary>
		public static Server Start (int port)
		{
			if (port == 0) {
				var probe = new TcpListener (IPAddress.Loopback, 0);
				probe.Start ();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop ();
			}
			return new Server (port, Path.Combine (AppContext.BaseDirectory, "master.json"));
		}

		Server (int port, string dataFile)
		{
			master = JsonSerializer.Deserialize<MasterFile> (File.ReadAllText (dataFile), json);
			url = "http://127.0.0.1:" + port;
			// The support page and the files that a battle's debugPath names are this server's own, at its
			// address; a battle with no files has an empty debugPath.
			Config support = master.configList.First (c => c.keyName == "SUPPORT_URL");
			support.configValue = url + support.configValue;
			foreach (Battle b in master.stageList.SelectMany (s => s.liveList).SelectMany (l => l.battleList))
				b.debugPath = b.debugPath == null ? "" : string.Join (",", b.debugPath.Split (',').Select (p => url + p));
			routes ["/setup"] = Setup;
			routes ["/login"] = Login;
			routes ["/restart"] = Restart;
			StageRoutes ();
			FriendRoutes ();
			HomeRoutes ();
			OfficeRoutes ();
			routes ["/gacha/list"] = LoggedIn (r => Reply (new idol.response.gacha.GachaResponse { success = true, gachaList = master.gachaList }, UserUpdate (r.account)));
			routes ["/gacha/buy"] = LoggedIn (BuyGacha);
			foreach (GuestUser guest in master.guestUserList) NewAccount (guest.user, guest.idolIdList);
			listener.Prefixes.Add (url + "/");
			listener.Start ();
			new Thread (Serve) { IsBackground = true }.Start ();
		}

		public void Dispose () { listener.Close (); }

		void Serve ()
		{
			while (listener.IsListening) {
				HttpListenerContext c;
				try { c = listener.GetContext (); } catch { return; }
				try { Handle (c); } catch (Exception e) { Console.Error.WriteLine (e); c.Response.StatusCode = 500; }
				try { c.Response.Close (); } catch { }
			}
		}

		void Handle (HttpListenerContext c)
		{
			string[] parts = Uri.UnescapeDataString (c.Request.Url.AbsolutePath).Split (';');
			string path = parts [0];
			string session = parts.Length > 1 ? parts [1].Replace ("jsessionid=", "") : null;
			string body = new StreamReader (c.Request.InputStream).ReadToEnd ();
			var form = body.Split ('&').Where (p => p.Contains ("=")).Select (p => p.Split ('='))
				.ToDictionary (p => Uri.UnescapeDataString (p [0]), p => Uri.UnescapeDataString (p [1].Replace ('+', ' ')));
			byte[] data;
			Func<Request, object> route;
			if (path.StartsWith ("/assetbundle/")) {
				data = Bundle (path.Substring ("/assetbundle/".Length));
			} else if (path.StartsWith ("/music/")) {
				data = File.ReadAllBytes (Path.Combine (AppContext.BaseDirectory, path.Substring (1)));
			} else if (path.StartsWith ("/web/img/")) {
				data = Png;
			} else if (path.StartsWith ("/static_page/") || path.StartsWith ("/web")) {
				data = Page (path);
				Account reader = accounts.Values.FirstOrDefault (a => a.sid != null && a.sid == c.Request.QueryString ["sid"]);
				if (reader != null && path == "/web/information") reader.infoRead = true;
			} else if (routes.TryGetValue (path, out route)) {
				Account account;
				sessions.TryGetValue (session ?? "", out account);
				object reply = route (new Request { account = account, form = form });
				if (reply is Account) {
					account = (Account)reply;
					session = NewToken ();
					sessions [session] = account;
					account.sid = NewToken ();
					c.Response.AppendHeader ("Set-Cookie", "JSESSIONID=" + account.sid + "~" + session + "; Path=/");
					reply = LoginReply (account, form);
				}
				data = Encoding.UTF8.GetBytes (JsonSerializer.Serialize (reply, json));
			} else {
				c.Response.StatusCode = 404;
				return;
			}
			c.Response.OutputStream.Write (data, 0, data.Length);
		}

		string NewToken () { return Guid.NewGuid ().ToString ("N").Substring (0, 16); }

		string Config (string key) { return master.configList.First (c => c.keyName == key).configValue; }

		/// <summary>The reply with the request's result and what changed for the user.</summary>
		static object Reply (object resObject, UpdateData update = null)
		{
			return new WWWResponse<object> { success = true, resObject = resObject, updateData = update };
		}

		/// <summary>A refused request: the client shows its time-out message.</summary>
		static object Refuse () { return new WWWResponse<object> { success = false }; }

		/// <summary>The user after AP recovery on the clock, with the limits of their level.</summary>
		UpdateData UserUpdate (Account a)
		{
			User u = a.user;
			PlayerLv lv = master.playerLvList.First (l => l.lv == u.lv);
			u.maxCp = lv.maxCp;
			u.maxTeamCost = lv.maxTeamCost;
			int sec = int.Parse (Config ("CP_RECOVER_SEC"));
			DateTime now = DateTime.UtcNow;
			if (u.cp >= u.maxCp) {
				a.cpTime = now;
				u.nextCpSec = 0;
			} else {
				int gained = (int)((now - a.cpTime).TotalSeconds / sec);
				u.cp = Math.Min (u.maxCp, u.cp + gained);
				a.cpTime = a.cpTime.AddSeconds (gained * sec);
				u.nextCpSec = sec - (int)(now - a.cpTime).TotalSeconds;
			}
			u.nextCpValue = 1;
			u.nextMaxCpSec = sec;
			u.friendReceiveOfferCount = friendships.Count (f => !f.friend && f.to == a);
			return new UpdateData { myUser = u, friendNotifyCount = u.friendReceiveOfferCount };
		}

		/// <summary>Whether the idol is in one of the account's teams.</summary>
		static bool InTeam (Account a, UserIdol idol) { return a.teams.Any (t => new[] { t.userIdolId1, t.userIdolId2, t.userIdolId3, t.userIdolId4 }.Contains (idol.id)); }

		/// <summary>The teams with their members, as the client reads them; an idol in a team is selected.</summary>
		List<UserTeam> Teams (Account a)
		{
			foreach (UserIdol i in a.idols) i.selected = InTeam (a, i);
			foreach (UserTeam t in a.teams) {
				t.userIdol1 = a.idols.FirstOrDefault (i => i.id == t.userIdolId1);
				t.userIdol2 = a.idols.FirstOrDefault (i => i.id == t.userIdolId2);
				t.userIdol3 = a.idols.FirstOrDefault (i => i.id == t.userIdolId3);
				t.userIdol4 = a.idols.FirstOrDefault (i => i.id == t.userIdolId4);
			}
			return a.teams;
		}

		UserIdol NewIdol (Account a, int idolId, int lv)
		{
			var idol = new UserIdol { id = nextUserIdolId++, userId = a.user.id, idolId = idolId, lv = lv, skillLv = 1, userLogIdol = new UserLogIdol { bestLv = lv } };
			a.idols.Add (idol);
			return idol;
		}

		string Digits (int count) { return string.Concat (Enumerable.Range (0, count).Select (i => random.Next (10))); }

		Account NewAccount (User template, List<int> idolIds)
		{
			var a = new Account ();
			a.user = JsonSerializer.Deserialize<User> (JsonSerializer.Serialize (template, json), json);
			a.user.id = 100000 + accounts.Count + 1;
			a.user.userCode = template.userCode ?? Digits (9);
			a.user.password = template.password ?? Digits (8);
			a.user.friendCode = Digits (9);
			foreach (int idolId in idolIds) NewIdol (a, idolId, 1);
			// Every team has a leader (slot 1); the first team also takes the second idol.
			for (int no = 1; no <= 5; no++) a.teams.Add (new UserTeam { id = a.user.id * 10 + no, userIdolId1 = a.idols [0].id });
			a.teams [0].userIdolId2 = a.idols.Count > 1 ? a.idols [1].id : 0;
			accounts [a.user.id] = a;
			UserUpdate (a);
			return a;
		}

		object Setup (Request r)
		{
			Account a = NewAccount (master.newUser, master.newUserIdolIdList);
			a.items = master.newUserItemList.Select (i => new UserItem { itemId = i.itemId, quantity = i.quantity }).ToList ();
			a.boxes = master.newUserBoxList.Select ((b, i) => new UserBox { id = i + 1, title = b.title, text = b.text, coin = b.coin, gold = b.gold, ticket = b.ticket, friendPoint = b.friendPoint, itemId = b.itemId, idolId = b.idolId }).ToList ();
			return Reply (new idol.response.setup.SetupResponse { userId = a.user.id, password = a.user.password });
		}

		object Login (Request r)
		{
			Account a;
			long id;
			if (!long.TryParse (r.Field ("userId"), out id) || !accounts.TryGetValue (id, out a) || a.user.password != r.Field ("password")) return Refuse ();
			return a;
		}

		object LoginReply (Account a, Dictionary<string, string> form)
		{
			UpdateData update = UserUpdate (a);
			update.userTeamList = Teams (a);
			update.userIdolList = a.idols;
			update.userItemList = a.items;
			bool changed = form ["masterVersion"] != master.groupVersion.ToString ();
			update.masterData = new idol.master.MasterData {
				groupVersion = master.groupVersion,
				masterResourceList = master.masterResourceList,
				itemList = changed ? master.itemList : null,
				idolList = changed ? master.idolList : null,
				idolPersonList = changed ? master.idolPersonList : null,
				playerLvList = changed ? master.playerLvList : null,
				tipsList = changed ? master.tipsList : null,
			};
			return Reply (new idol.response.player.LoginResponse { success = true, configList = master.configList.Where (c => c.clientAccess).ToList () }, update);
		}

		object Restart (Request r)
		{
			Account a = accounts.Values.FirstOrDefault (x => x.user.userCode == r.Field ("userCode") && x.user.password == r.Field ("password"));
			if (a == null) return Refuse ();
			return Reply (new idol.response.setup.SetupResponse { userId = a.user.id, password = a.user.password });
		}
	}
}
