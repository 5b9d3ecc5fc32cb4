// Stand-in for the game's network server (NetworkGalvalixBased/NetworkGalvalixLogin's daUrl): HTTP on 127.0.0.1, all state in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

class User {
	public string Id, Email, Password, Name, Avatar, Social, Game, LastUpdate = "0000-00-00 00:00:00";
	public Dictionary<string, string> Prefs = new Dictionary<string, string>(), Achievements = new Dictionary<string, string>();
}

class Msg {
	public string id, title, game, user_from, user_to, msg, status;
	[JsonIgnore] public DateTime at;
	public string post_date => Program.Fmt(at);
}

class Friend { public string Id, User, FriendId, Social, Status; }

static class Program {
	// NetworkGalvalixLogin.aKey / aiv: the client encrypts newsync fields with them (Rijndael, 256-bit block, CBC).
	static readonly byte[] Key = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_32_CHARACTERS___"), IV = Encoding.UTF8.GetBytes("IV_PLACEHOLDER_32_CHARACTERS____");
	static readonly List<User> users = new List<User>();
	static readonly List<Msg> msgs = new List<Msg>();
	static readonly List<Friend> friends = new List<Friend>();
	static readonly List<string> ppIds = new List<string>(); // leaderboard pp_id n is the n-th synced pref key the server saw
	static readonly Random rnd = new Random();
	static int lastMsg, lastFriend;
	static Dictionary<string, string> f;

	static void Main(string[] args) {
		string prefix = "http://127.0.0.1:" + args[0] + "/";
		var listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Console.WriteLine("GameServer listening on " + prefix);
		while (true) {
			var c = listener.GetContext();
			object reply;
			try { reply = Handle(c.Request); }
			catch (Exception e) { c.Response.StatusCode = 500; reply = Err(e.Message); }
			if (reply == null) { c.Response.StatusCode = 404; reply = Err("unknown endpoint"); }
			byte[] b = Encoding.UTF8.GetBytes(reply as string ?? JsonConvert.SerializeObject(reply));
			c.Response.ContentType = reply is string ? "text/html" : "application/json";
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}
	}

	public static string Fmt(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

	static string F(string k) => f.TryGetValue(k, out var v) ? v : "";

	static Dictionary<string, object> Ok(params object[] kv) {
		var d = new Dictionary<string, object> { ["status"] = "ok" };
		for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
		d["time"] = new { unix = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), format = Fmt(DateTime.UtcNow) };
		return d;
	}

	static object Err(string e) => new { status = "error", error = e };

	static User ById(string id) => users.FirstOrDefault(u => u.Id == id);

	static string Dec(string s) {
		using (var r = new RijndaelManaged { BlockSize = 256, Key = Key, IV = IV, Mode = CipherMode.CBC }) {
			byte[] b = Convert.FromBase64String(s);
			return Encoding.UTF8.GetString(r.CreateDecryptor().TransformFinalBlock(b, 0, b.Length));
		}
	}

	// Query string and url-encoded body in one map; a repeated field (changeusername posts "name" twice) keeps the last value.
	static void ReadForm(HttpListenerRequest req) {
		string q = req.RawUrl.Contains("?") ? req.RawUrl.Substring(req.RawUrl.IndexOf('?') + 1) : "";
		if (req.HasEntityBody) using (var sr = new StreamReader(req.InputStream)) q += "&" + sr.ReadToEnd();
		f = new Dictionary<string, string>();
		foreach (var kv in q.Split('&').Where(s => s != "").Select(s => s.Split(new[] { '=' }, 2)))
			f[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
	}

	static object Handle(HttpListenerRequest req) {
		ReadForm(req);
		// Tolerant paths: "/web/msg/read", "//web/msg/read/", "/prefix/web/msg/read" all route to "msg/read".
		var seg = req.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		int w = Array.LastIndexOf(seg, "web");
		string route = seg.Length > 0 && seg[seg.Length - 1] == "checkconnection.html" ? "checkconnection.html" : w < 0 ? "" : string.Join("/", seg.Skip(w + 1));
		var byEmail = users.FirstOrDefault(u => string.Equals(u.Email, F("email"), StringComparison.OrdinalIgnoreCase));
		switch (route) {
			case "checkconnection.html": return "ok";
			case "newlogin": {
				string type = "login";
				if (byEmail == null) {
					byEmail = new User { Id = (users.Count + 1).ToString(), Email = F("email"), Password = F("password"), Name = F("name"), Avatar = F("avatar"), Social = F("social") };
					users.Add(byEmail);
					type = "register";
				} else if (byEmail.Password != F("password")) return Err("wrong password");
				byEmail.Game = F("game");
				return Ok("msg", type, "user", byEmail.Id, "msg2", byEmail.Name);
			}
			case "forgotpassword":
				if (byEmail == null) return Err("unknown email");
				Console.WriteLine("MAIL to " + byEmail.Email + ": " + F("title") + " | " + F("text") + " " + byEmail.Password);
				return Ok();
			case "msg/friendsearch":
				return Ok("msg", users.Where(u => u.Name.IndexOf(F("friend_name"), StringComparison.OrdinalIgnoreCase) >= 0).Select(u => new[] { u.Id, u.Name, u.Avatar }));
			case "msg/friendrandom": {
				var others = users.Where(u => u.Id != F("user") && u.Game == F("game")).ToList();
				if (others.Count == 0) return Err("no other users");
				var o = others[rnd.Next(others.Count)];
				return Ok("msg", new[] { o.Id, o.Name, o.Avatar });
			}
			case "msg/age": // test hook: a user's messages move N days into the past (the client's cleanup reads old ones)
				foreach (var m in msgs.Where(x => x.user_from == F("user") || x.user_to == F("user"))) m.at = m.at.AddDays(-int.Parse(F("days")));
				return Ok();
			case "newleaderboard": {
				int.TryParse(F("pp_id"), out int pp);
				string key = pp >= 1 && pp <= ppIds.Count ? ppIds[pp - 1] : null;
				return Ok("msg", users.Where(u => key != null && u.Prefs.ContainsKey(key))
					.OrderByDescending(u => double.TryParse(u.Prefs[key], NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0)
					.Select(u => new[] { u.Name, u.Id, u.Avatar, u.Prefs[key] }));
			}
		}
		// The rest act for the user of the posted email and password (NetworkGalvalixLogin.FormMaker).
		var me = byEmail != null && byEmail.Password == F("password") ? byEmail : null;
		if (me == null) return "changeusername changeavatar newsync syncdownload usergame/info msg/create msg/read msg/update msg/delete msg/deletebulk msg/friendadd msg/friendslist msg/frienddelete".Split(' ').Contains(route) ? Err("unknown user or wrong password") : null;
		switch (route) {
			case "changeusername": me.Name = F("name"); return Ok();
			case "changeavatar": me.Avatar = F("avatar"); return Ok();
			case "newsync":
				// Fields "playerprefs_"/"achievement_" + Enc(key) = Enc(key + "_" + udid + "_" + value).
				foreach (var kv in f) {
					var into = kv.Key.StartsWith("playerprefs_") ? me.Prefs : kv.Key.StartsWith("achievement_") ? me.Achievements : null;
					if (into == null) continue;
					string key = Dec(kv.Key.Substring(kv.Key.IndexOf('_') + 1)), head = key + "_" + F("udid") + "_", val = Dec(kv.Value);
					if (!val.StartsWith(head)) continue;
					into[key] = val.Substring(head.Length);
					if (into == me.Prefs && !ppIds.Contains(key)) ppIds.Add(key);
				}
				return Ok("msg", new { pp_ids = ppIds.ToDictionary(k => k, k => (ppIds.IndexOf(k) + 1).ToString()) });
			case "syncdownload":
				return Ok("playerprefs", me.Prefs.Select(p => new { key = p.Key, value = p.Value }), "achievements", me.Achievements.Select(p => new { key = p.Key, value = p.Value }));
			case "usergame/info":
				if (F("last_update") == "1") me.LastUpdate = Fmt(DateTime.UtcNow);
				return Ok("msg", F("last_update") == "1" ? "updated" : "read", "last_update", me.LastUpdate);
			case "msg/create": {
				var m = new Msg { id = (++lastMsg).ToString(), title = F("title"), game = F("game"), user_from = me.Id, user_to = F("user_to"), msg = F("msg"), status = F("status"), at = DateTime.UtcNow };
				msgs.Add(m);
				return Ok("msg", new { new_id = m.id });
			}
			case "msg/read": {
				int.TryParse(F("days"), out int days);
				var sel = msgs.Where(m => m.status == F("status") && m.game == F("game") && (days <= 0 || m.at < DateTime.UtcNow.AddDays(-days))).ToList();
				// Open challenges (title status "1") first: the client takes the first ones it counts as open.
				sel = sel.OrderBy(m => m.title.Split('_').ElementAtOrDefault(2) == "1" ? 0 : 1).ToList();
				var from = sel.Where(m => m.user_from == me.Id).ToList();
				var to = sel.Where(m => m.user_to == me.Id).ToList();
				Func<IEnumerable<string>, object> names = ids => ids.Distinct().Select(ById).Where(u => u != null).ToDictionary(u => u.Id, u => new { name = u.Name, avatar = u.Avatar });
				return Ok("msg", new { msg_from = from, msg_to = to, users_from = names(from.Select(m => m.user_to)), users_to = names(to.Select(m => m.user_from)) });
			}
			case "msg/update": {
				var m = msgs.FirstOrDefault(x => x.id == F("id"));
				if (m == null) return Err("no such message");
				m.title = F("title"); m.user_to = F("user_to"); m.user_from = F("user_from"); m.msg = F("msg"); m.status = F("status"); m.at = DateTime.UtcNow;
				return Ok("msg", new { changed_id = m.id });
			}
			case "msg/delete":
				if (msgs.RemoveAll(x => x.id == F("id")) == 0) return Err("no such message");
				return Ok("msg", new { changed_id = F("id") });
			case "msg/deletebulk": {
				var ids = F("ids").Split(',');
				var gone = msgs.Where(x => ids.Contains(x.id)).Select(x => x.id).ToList();
				msgs.RemoveAll(x => gone.Contains(x.id));
				return Ok("msg", new { changed_id = string.Join(",", gone) });
			}
			case "msg/friendadd": {
				if (ById(F("friend_id")) == null) return Err("no such user");
				var fr = friends.FirstOrDefault(x => x.User == me.Id && x.FriendId == F("friend_id"));
				if (fr == null) friends.Add(fr = new Friend { Id = (++lastFriend).ToString(), User = me.Id, FriendId = F("friend_id") });
				fr.Social = F("social"); fr.Status = F("status");
				return Ok("msg", new { new_id = fr.Id });
			}
			case "msg/friendslist":
				return Ok("msg", new { friends = friends.Where(x => x.User == me.Id && x.Status != "0").Select(x => new { id = x.FriendId, name = ById(x.FriendId).Name, avatar = ById(x.FriendId).Avatar, social = x.Social }) });
			case "msg/frienddelete": {
				var fr = friends.FirstOrDefault(x => x.User == me.Id && x.FriendId == F("friend_id"));
				if (fr == null) return Err("not a friend");
				fr.Status = F("status");
				return Ok("msg", new { new_id = fr.Id });
			}
		}
		return null;
	}
}
