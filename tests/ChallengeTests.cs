/*
 * Plays correspondence challenges between players who each have their own prefs folder, with only
 * one app running at a time, so switching player means Open, a restart on that player's prefs. A
 * challenge runs from Challenge (friend search, army, side, world) to Send, which leaves the board
 * and confirms; the other player then opens the "<name>\nYour turn" row and Answers it on the
 * board. Host.Errors is checked at each restart and, through Dispose, after every test, so an
 * exception in any session fails it.
 */
using System;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

// Correspondence challenges between two players on the game network stand-in (Part F).
public class ChallengeTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test and disposes it afterwards, so this runs after
	/// every test.
	/// </summary>
	public void Dispose() { Assert.Empty(Host.Errors); }

	// Restarts the app as this player (the last session threw nothing) and waits for the challenge list.
	static Player Open(Player p)
	{
		Assert.Empty(Host.Errors);
		return p.Open().Wait(1);
	}

	// A new account: email sign-in, then the nickname a new account asks for; returns the nickname.
	static string SignUp(Player p, string name = null)
	{
		// The same nickname also forms the email, so one string identifies the player in search
		// and sign-in.
		name = name ?? "p" + Guid.NewGuid().ToString("N").Substring(0, 10);
		Open(p).Click("Email").Type(0, name + "@x.com").Type(1, "pw").Click("Log in");
		// Up to 10 s, since the sign-in waits on the server.
		Assert.True(Host.RunUntil(() => p.Shows("Choose your nickname"), 10f), p.Screen);
		p.Type(0, name).Click("OK").Wait(1);
		return name;
	}

	/// <summary>
	/// Program.Command returns null on success; toggle 1 picks black, as in Player.GuestGame.
	/// </summary>
	static void Toggle(int n) { Assert.Null(Program.Command("click " + Host.Controls.Where(c => c.Kind == "Toggle").ElementAt(n).Index)); }

	// The opponent found by friend search; default army, a side, the first world, Play.
	static void Challenge(Player a, string b, bool white)
	{
		// Four seconds let the search results arrive before the name is clicked.
		a.Click("New online battle").Type(0, b).Wait(4).Click(b).Click("Next");
		if (!white) Toggle(1);
		a.Click("Next").Click("Play");
		// Only the white challenger goes to the board at once; a black one gets a popup telling it
		// to wait.
		if (white) OnBoard(a);
	}

	static void OnBoard(Player p)
	{
		Assert.True(Host.RunUntil(() => p.Board.enabled, 20f), p.Screen);
		p.Wait(1);
	}

	// Opens the opponent's challenge from the list (choosing the default army where the slot is VUOTO).
	static void Answer(Player p, string from, bool army)
	{
		// The list row shows the opponent's name over "Your turn".
		p.Click(from + "\nYour turn");
		if (army) p.Click("Next");
		OnBoard(p);
	}

	static void Send(Player p) { p.Click("Back to menu").Click("OK").Wait(2); }

	[Fact]
	public void FriendSearchAndList()
	{
		Player a = new Player(Server.Url), b = new Player(Server.Url), c = new Player(Server.Url);
		// Both names share the tag, so one search finds both.
		string tag = "Rock+" + Guid.NewGuid().ToString("N").Substring(0, 6), nb = SignUp(b, tag + "b");
		string nc = SignUp(c, tag + "cc");
		SignUp(a);
		a.Click("New online battle").Type(0, tag).Wait(4);
		// The search field sits below the title, and the first of two names found is the one chosen.
		Assert.True(Host.Controls.Single(x => x.Kind == "TextField").Rect.y >= a.Control("Choose your opponent", "Box").Rect.yMax, a.Screen);
		a.Click(nb).Wait(1);
		Assert.Equal(nb, a.Menu.myEnemyName);
		Assert.True(a.Shows("Choose your army"), a.Screen);
		a.Click("Back").Click("Friends").Wait(1);
		a.Click(nb).Wait(1);
		Assert.Equal(nb, a.Menu.myEnemyName);
		Assert.True(a.Shows("Choose your army"), a.Screen);
		// With open challenges to both, picking one of them again only tells so.
		a.Click("Home").Wait(1);
		Challenge(a, nb, false);
		a.Click("OK").Wait(1).Click("New online battle").Type(0, nc).Wait(4).Click(nc).Click("Next").Click("Next").Click("Play").Click("OK").Wait(1);
		a.Click("New online battle").Type(0, tag).Wait(4).Click(nb).Wait(1);
		// Only the first line of the popup is compared.
		Assert.Equal("You already have a match with " + nb, a.Popup.popupMsg.text.Split('\n')[0]);
		Assert.False(a.Shows("Choose your army"), a.Screen);
	}

	[Fact]
	public void RandomOpponent()
	{
		Player a = new Player(Server.Url), b = new Player(Server.Url);
		SignUp(b);
		SignUp(a);
		a.Click("New online battle").Click("Random opponent").Click("Next");
		string id = a.Menu.myEnemyID, name = a.Menu.myEnemyName;
		// The random opponent is never the player itself.
		Assert.NotEmpty(id);
		Assert.NotEqual(a.Menu.myID, id);
		Toggle(1);
		a.Click("Next").Click("Play").Click("OK").Wait(1);
		Assert.True(a.Shows(name + "\nOpponent's turn"), a.Screen);
	}

	[Fact]
	public void ChallengeAsBlack()
	{
		Player a = new Player(Server.Url), b = new Player(Server.Url);
		string nb = SignUp(b), na = SignUp(a);
		Challenge(a, nb, false);
		Assert.Contains(nb + ". Wait", a.Popup.popupMsg.text);
		a.Click("OK").Wait(1);
		Assert.True(a.Shows(nb + "\nOpponent's turn"), a.Screen);
		Open(b);
		Answer(b, na, true);
		// b took white against a's black challenge, so its side is 1 and a's is -1; the camera
		// stands at the white target object.
		Assert.Equal(1, b.Board.initialSelectedSide);
		Assert.True(Vector3.Distance(GameObject.Find("TargetAndreaW").transform.position, b.Menu.cameraSide.transform.position) < 1f, "white's camera");
		b.Move("e2", "e4");
		Send(b);
		Open(a);
		// No army prompt: a chose its army when it sent the challenge.
		Answer(a, nb, false);
		Assert.Equal(-1, a.Board.initialSelectedSide);
		Assert.Equal("wp", a.Engine.c0_D_what_at("e4"));
	}

	[Fact]
	public void ChallengeAsWhiteToMateCountedOnceThenANewOne()
	{
		Player a = new Player(Server.Url), b = new Player(Server.Url);
		string nb = SignUp(b), na = SignUp(a);
		Challenge(a, nb, true);
		a.Move("f2", "f3");
		Send(a);
		Assert.True(a.Shows(nb + "\nOpponent's turn"), a.Screen);
		Open(b);
		Answer(b, na, true);
		Assert.Equal(-1, b.Board.initialSelectedSide);
		Assert.Equal("wp", b.Engine.c0_D_what_at("f3"));
		b.Click("Replay");
		Assert.True(b.Board.textReplay.enabled && b.Board.animMoveFrom == "f2", "A's move replayed");
		b.WaitForAnswer();
		Assert.Equal("wp", b.Engine.c0_D_what_at("f3"));
		b.Move("e7", "e5");
		Send(b);
		Assert.True(b.Shows(na + "\nOpponent's turn"), b.Screen);
		Open(a);
		Answer(a, nb, false);
		Assert.Equal("bp", a.Engine.c0_D_what_at("e5"));
		// The move list joins squares without separators: f2f3 then e7e5.
		Assert.Equal("f2f3e7e5", a.Engine.c0_moveslist);
		a.Move("g2", "g4");
		Send(a);
		Open(b);
		Answer(b, na, false);
		// After f3, e5 and g4, the queen's d8-h4 is mate.
		b.Move("d8", "h4");
		Assert.Contains("You won!", b.Popup.popupMsg.text);
		b.Click("OK");
		Send(b);
		Assert.True(b.Shows(na + " : You won"), b.Screen);
		// Slot 0 of statInfo2 counts wins and slot 1 losses; opening a again leaves its one loss
		// counted once.
		Assert.Equal("1", b.Menu.statInfo2[0]);
		Open(a);
		Assert.True(a.Shows(nb + " : You lost"), a.Screen);
		Assert.Equal("1", a.Menu.statInfo2[1]);
		Open(a);
		Assert.Equal("1", a.Menu.statInfo2[1]);
		Assert.Equal("0", a.Menu.statInfo2[0]);
		// A second challenge opens its own board, not the finished one.
		Open(b);
		// A new challenge has an empty army slot, so a is asked for its army again.
		Challenge(b, na, true);
		b.Move("e2", "e4");
		Send(b);
		Open(a);
		Answer(a, nb, true);
		Assert.Equal("e2e4", a.Engine.c0_moveslist);
		a.Move("e7", "e5");
		Send(a);
		Open(b);
		Answer(b, na, false);
		Assert.Equal("e2e4e7e5", b.Engine.c0_moveslist);
	}

	[Fact]
	public void CleanupDeletesOldReadResults()
	{
		Player a = new Player(Server.Url), b = new Player(Server.Url);
		// a's id selects whose messages the server ages.
		string nb = SignUp(b), na = SignUp(a), ida = a.Menu.myID;
		Challenge(a, nb, false);
		// A second challenge to b, taken from the Friends list.
		a.Click("OK").Wait(1).Click("New online battle").Click("Friends").Wait(1).Click(nb).Click("Next").Click("Next").Click("Play").Click("OK");
		Open(b);
		// b accepts and surrenders both, giving a two wins.
		for (int i = 0; i < 2; i++)
		{
			Answer(b, na, true);
			b.Click("Surrender").Click("OK").Wait(2);
		}
		// Calls the server's web/msg/age for a's messages; after the first call both results still
		// show, after a has seen them and they are aged again they are gone while the win count
		// stays 2.
		Action age = () => new WebClient().DownloadString(Server.Url + "web/msg/age?days=11&user=" + ida);
		age();
		Open(a);
		Assert.Equal(2, Host.Controls.Count(c => c.Text == nb + " : You won"));
		Assert.Equal("2", a.Menu.statInfo2[0]);
		age();
		Open(a);
		Assert.False(a.Shows(" : You won"), a.Screen);
		Assert.Equal("2", a.Menu.statInfo2[0]);
	}
}
