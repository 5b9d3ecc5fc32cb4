/*
 * Drives whole app sessions through Player against the one shared GameServer, signing up with a
 * fresh random email each time so tests never share an account. SignUp is the common start: it
 * asserts the nickname screen, then home, before returning. Calls on NetworkGalvalixBased are
 * started as coroutines by Run, which steps the host for 0.2 s, so each assertion after Run reads
 * whatever state that time reached. Calling Open again restarts the app on the same prefs folder,
 * which shows what was stored, while a new Player is a new install.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Online accounts against the game network's stand-in (Part F): sign-in, synced prefs, the client's calls.
public class AccountTests
{
	static string Email() { return Guid.NewGuid().ToString("N").Substring(0, 12) + "@mail.com"; }

	/// <summary>
	/// Email goes into the first text field and the password into the second; the default password
	/// lets a later sign-in of the same email match its sign-up.
	/// </summary>
	static Player SignIn(Player p, string email, string password = "secret")
	{
		return p.Click("Email").Type(0, email).Type(1, password).Click("Log in").Wait(1);
	}

	// A new account by email: the nickname screen, then home.
	static Player SignUp(string email, string nick)
	{
		Player p = SignIn(new Player(Server.Url).Open(), email);
		Assert.True(p.Shows("Choose your nickname"), p.Screen);
		p.Type(0, nick).Click("OK").Wait(1);
		Assert.True(p.Shows("New online battle"), p.Screen);
		return p;
	}

	/// <summary>
	/// Looked up on each access rather than cached, so it reaches the component of the scene loaded
	/// now.
	/// </summary>
	static NetworkGalvalixBased Net { get { return GameObject.Find("zSystem/Core").GetComponent<NetworkGalvalixBased>(); } }

	/// <summary>
	/// Starts the coroutine on the network component and steps 0.2 s; a call that takes longer is
	/// only partly done when the next assertion runs.
	/// </summary>
	static void Run(IEnumerator call) { Net.StartCoroutine(call); Host.RunSeconds(0.2f); }

	[Fact]
	public void SignUpThenNextStartSignsIn()
	{
		Player p = SignUp(Email(), "Annie");
		Assert.Equal("register", p.Hub.loginScript.login_type);
		string id = p.Menu.myID;
		// Restarting on the same prefs signs in by itself, which is why login_type turns from
		// "register" to "login" while the id stays.
		p.Open();
		Assert.True(p.Shows("New online battle"), p.Screen);
		Assert.Equal("login", p.Hub.loginScript.login_type);
		Assert.Equal(id, p.Menu.myID);
		Assert.Equal("Annie", p.Hub.loginScript.currentUser.username);
	}

	[Fact]
	public void WrongPasswordShowsLoginWrong()
	{
		string email = Email();
		SignUp(email, "Wrongo");
		// A fresh Player has its own prefs folder, so this is a second install trying the wrong
		// password.
		Player q = SignIn(new Player(Server.Url).Open(), email, "bad");
		Assert.True(q.Popup.popup);
		Assert.Equal("Wrong email or password.", q.Popup.popupMsg.text);
		Assert.False(q.Hub.loginScript.login_ok);
		q.Click("OK");
		Assert.True(q.Shows("Log in to play"), q.Screen);
		// A failed sign-in stores no email.
		Assert.Equal("", q.Hub.ppScript.GetString("player_email"));
	}

	[Fact]
	public void ResetPasswordSendsTheMail()
	{
		string email = Email();
		SignUp(email, "Resetta");
		Player q = new Player(Server.Url).Open().Click("Forgot password?").Type(0, email).Click("Recover").Wait(1);
		Assert.Equal("Your password has been sent to your email.", q.Popup.popupMsg.text);
		Assert.True(q.Hub.loginScript.retrievePwd_ok);
	}

	[Fact]
	public void FacebookSignIn()
	{
		// SPFacebook.Account is static and shared by every test, so finally clears it; tests do
		// not run in parallel.
		SPFacebook.Account = new FacebookUserInfo { id = "42", email = Email(), username = "fbuser" };
		try
		{
			Player p = new Player(Server.Url).Open().Click("Facebook").Wait(1);
			Assert.True(p.Shows("New online battle"), p.Screen);
			Assert.Equal("fbuser", p.Menu.changeUsername);
			Assert.Equal(SPFacebook.Account.email, p.Hub.ppScript.GetString("player_email"));
			Assert.Equal("facebook", p.Hub.ppScript.GetString("player_social"));
			// The avatar is built from the server address, the account id "42" and
			// "/picture?type=small".
			Assert.Equal(Server.Url + "42/picture?type=small", p.Hub.ppScript.GetString("player_avatar"));
			// Signed in again from the hub itself: the login ends its loading.
			p.Hub.FacebookLogin(p.Hub.gameObject);
			p.Wait(1);
			Assert.False(p.Hub.networkScript.isLoading);
		}
		finally { SPFacebook.Account = null; }
	}

	[Fact]
	public void SettingsChangeNickname()
	{
		Player p = SignUp(Email(), "Oldnick");
		p.Click("Settings").Type(0, "Newnick").Click("Change nickname").Wait(1);
		Assert.True(p.Hub.loginScript.changeUser_ok);
		Assert.Equal("Newnick", p.Hub.ppScript.GetString("player_name"));
		p.Open();
		Assert.Equal("Newnick", p.Hub.loginScript.currentUser.username);
	}

	[Fact]
	public void FreshInstallDownloadsSyncedPrefs()
	{
		string email = Email();
		Player p = SignUp(email, "Syncer");
		// killedRook is set straight in the prefs and aiStrength through the settings slider; q
		// signs in from a new prefs folder, so its 5 and "7" can only come from the server.
		p.Hub.ppScript.SetInt("killedRook", 7);
		p.Click("Settings").Slide(0, 5f);
		Assert.Equal(5, p.Hub.ppScript.GetInt("aiStrength"));
		p.Open();
		Player q = SignIn(new Player(Server.Url).Open(), email);
		Assert.True(q.Shows("New online battle"), q.Screen);
		Assert.Equal(5, q.Hub.ppScript.GetInt("aiStrength"));
		Assert.Equal("7", q.Menu.statInfo2[7]);
	}

	[Fact]
	public void LeaderBoardRanksAStatistic()
	{
		Player a = SignUp(Email(), "Leader");
		a.Hub.ppScript.SetInt("win", 9);
		a.Open();
		string aId = a.Menu.myID;
		Player b = SignUp(Email(), "Second");
		SystemPlayerPrefs pp = b.Hub.ppScript;
		// The field number is the 1-based position of "win" among the keys of the five pref tables
		// taken in this order, e.g. 4 if "win" is the fourth key; a missing key gives 0.
		int field = new[] { pp.ppStrings, pp.ppInts, pp.ppFloats, pp.ppBools, pp.ppAchievementsCounts }
			.SelectMany(h => h.Keys.Cast<string>()).ToList().IndexOf("win") + 1;
		Run(Net.LeaderBoard(field));
		string[,] lb = Net.leaderBoard;
		// Column 1 of each leaderboard row holds the id, column 0 the name and column 3 the value,
		// so ia < ib means 9 wins rank above 0.
		var ids = Enumerable.Range(0, lb.GetLength(0)).Select(i => lb[i, 1]).ToList();
		int ia = ids.IndexOf(aId), ib = ids.IndexOf(b.Menu.myID);
		Assert.True(ia >= 0 && ia < ib, string.Join(",", ids));
		Assert.Equal("Leader", lb[ia, 0]);
		Assert.Equal("9", lb[ia, 3]);
		Assert.Equal("0", lb[ib, 3]);
	}

	[Fact]
	public void AvatarShowsInFriendListUntilStatusChanged()
	{
		Player b = SignUp(Email(), "Buddy");
		string bId = b.Menu.myID;
		Run(b.Hub.loginScript.AjaxChangeAvatar("4"));
		Assert.Equal("4", b.Hub.ppScript.GetString("player_avatar"));
		// With the server out of reach the avatar stays and the loading ends.
		b.Hub.loginScript.daUrl = "http://127.0.0.1:9/";
		Run(b.Hub.loginScript.AjaxChangeAvatar("5"));
		Assert.Equal("4", b.Hub.ppScript.GetString("player_avatar"));
		Assert.False(Net.isLoading);
		Assert.Empty(Host.Errors);
		// A third account signs up, so Net now belongs to it and FriendAdd puts b on its list.
		SignUp(Email(), "Amico");
		NetworkGalvalixBased net = Net;
		Run(net.FriendAdd(bId));
		Run(net.FriendsList());
		// Column 0 of a friend row holds the id and column 2 the avatar set above.
		Assert.Equal(bId, net.friendsList[0, 0]);
		Assert.Equal("4", net.friendsList[0, 2]);
		Run(net.FriendChangeStatus(bId));
		// Changing the status of the friend just added removes it, so the delete id equals the add
		// id and the list empties; an unknown id gives -1.
		Assert.Equal(net.friendAddID, net.friendDelID);
		Run(net.FriendsList());
		Assert.Empty(net.friendsList);
		Run(net.FriendChangeStatus("999999"));
		Assert.Equal(-1, net.friendDelID);
	}

	[Fact]
	public void LogoutForgetsTheAccount()
	{
		Player p = SignUp(Email(), "Leaving");
		// Logout clears the user's email and the stored one, so a restart asks for a login.
		p.Hub.loginScript.Logout();
		Assert.Equal("", p.Hub.loginScript.currentUser.email);
		Assert.Equal("", p.Hub.ppScript.GetString("player_email"));
		p.Open();
		Assert.True(p.Shows("Log in to play"), p.Screen);
	}

	[Fact]
	public void BarsSpendAndRefillFromServerTime()
	{
		Player p = SignUp(Email(), "Tacche");
		NetworkGalvalixBased net = Net;
		MultiplayerTaccheScript bars = GameObject.Find("zSystem/Core").GetComponent<MultiplayerTaccheScript>();
		// A new account's last update reads as the all-zero time until CheckForUpdatedRecharge
		// sets a real one.
		Run(net.MultiplayerFromDB());
		Assert.Equal("0000-00-00 00:00:00", net.mplast_update);
		bars.CheckForUpdatedRecharge();
		Host.RunSeconds(0.2f);
		Assert.Empty(Host.Errors);
		Assert.NotEqual("0000-00-00 00:00:00", net.mplast_update);
		bars.tacchedapp = 15;
		bars.UsoTacca(2, bars.chiaviPP[0]);
		Assert.Equal(13, bars.tacchedapp);
		// A second of real time passes; at 0.5 s a bar the check refills the two spent bars, 13
		// back to 15.
		Thread.Sleep(1100);
		p.Click("Home").Wait(0.5f);
		bars.timeToRefillOne = 0.5f;
		bars.CheckForUpdatedRecharge();
		Host.RunSeconds(0.2f);
		Assert.Equal(15, bars.tacchedapp);
		// Two keys share the bars: 150 s at 60 s a bar refill two, once, and the 30 s left count
		// toward the next 31 s. A check that refills nothing carries nothing: 40 s, then 70 s since
		// the same update refill one.
		bars.chiaviPP = new[] { "tacche", "tacche2" };
		bars.timeToRefillOne = 60f;
		bars.tacchedapp = 10;
		// Clears the carried seconds so the worked checks below start from none.
		bars.unixTimeRiporto = 0;
		// Sets the last update and a server time that many seconds later in the same format, in
		// slot 1 of serverTime, then returns the bars after one check.
		Func<string, int, int> check = (update, seconds) =>
		{
			net.mplast_update = update;
			net.serverTime = new[] { "", DateTime.Parse(update).AddSeconds(seconds).ToString("yyyy-MM-dd HH:mm:ss") };
			bars.CheckForUpdatedRecharge();
			return bars.tacchedapp;
		};
		Assert.Equal(12, check("2026-01-01 00:00:00", 150));
		Assert.Equal(13, check("2026-01-01 00:02:30", 31));
		Assert.Equal(13, check("2026-01-01 00:03:01", 40));
		Assert.Equal(14, check("2026-01-01 00:03:01", 70));
		// A failed save keeps the last update.
		Host.RunSeconds(0.2f);
		string saved = net.mplast_update;
		net.daUrl = "http://127.0.0.1:9/";
		Run(net.MultiplayerFromDB(true));
		Assert.Equal(saved, net.mplast_update);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NoConnectionPopupRetries()
	{
		// With no url the Player uses an address no server answers, so the sign-in shows the
		// no-connection popup.
		Player p = SignIn(new Player().Open(), Email());
		Assert.True(p.Popup.popup);
		Assert.Equal("No internet connection.", p.Popup.popupMsg.text);
		// Both scripts are pointed at the server before Retry, which repeats the sign-in of this
		// unknown email and reaches the nickname screen.
		p.Hub.networkScript.daUrl = p.Hub.loginScript.daUrl = Server.Url;
		p.Click("Retry").Wait(1);
		Assert.True(p.Shows("Choose your nickname"), p.Screen);
	}
}
