/*
 * Drives the menus by sending click commands through Program.Command and reading Host.Controls,
 * from the army, side and world screens to the board, and through settings, credits, statistics,
 * shop and input checks. Helpers find a control by its text, or by kind and position among enabled
 * blank ones, and After reads the control just after a label. Account tests use Player(Server.Url)
 * with NewAccount, which registers a new email and waits for the nickname screen. Most tests end
 * by asserting that Host.Errors is empty.
 */
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

// The menus: army, side and world, settings, statistics, shop and the input mistakes (Part E).
public class MenuTests
{
	/// <summary>
	/// Every command must answer null; any other answer fails the test.
	/// </summary>
	static void Do(string command) { Assert.Null(Program.Command(command)); }

	// The n-th enabled control of a kind with no text (arrows, toggles).
	static void ClickBlank(string kind, int n)
	{
		// Only enabled blank controls of the kind count, in Host.Controls order, so n = 0 is the
		// first of them.
		Do("click " + Host.Controls.Where(c => c.Kind == kind && c.Text == "" && c.Enabled).ElementAt(n).Index);
	}

	static string After(string label)
	{
		// The value is expected in the control right after its label; a missing label fails with
		// the label as the message.
		int i = Host.Controls.FindIndex(c => c.Text == label);
		Assert.True(i >= 0, label);
		return Host.Controls[i + 1].Text;
	}

	// A new account by email, up to the nickname screen.
	static Player NewAccount()
	{
		Player p = new Player(Server.Url).Open();
		// The first 12 characters of the prefs file name make the email differ from one Player to
		// the next.
		p.Click("Email").Type(0, System.IO.Path.GetFileName(p.Prefs).Substring(0, 12) + "@example.com").Type(1, "secret").Click("Log in");
		// The server gets up to 10 seconds to reach the nickname screen.
		Assert.True(Host.RunUntil(() => p.Shows("Choose your nickname"), 10f), p.Screen);
		return p;
	}

	[Fact]
	public void ArmySideAndWorldReachTheBoard()
	{
		Player p = new Player().Open();
		// armyUnlocked holds ten dot-separated flags, with the first three set here; Open is
		// called again so the menu reads the new value.
		p.Hub.ppScript.SetString("armyUnlocked", "1.1.1.0.0.0.0.0.0.0");
		p.Open().Click("Guest");
		// The side screen moves a king; back on the army screen every king stands where it stood.
		Func<Vector3[]> kings = () => Host.AllObjects.Where(o => o.transform.parent != null && o.transform.parent.name == "AllKings").Select(o => o.transform.position).ToArray();
		Vector3[] before = kings();
		p.Click("Next").Click("Back");
		Assert.Equal(before, kings());
		// The first blank button moves to the next army, which shows Undead.
		ClickBlank("Button", 0);
		Assert.True(p.Shows("Choose your army\nUndead"), p.Screen);
		p.Click("Next");
		// The second blank toggle sets the side; the board below starts with initialSelectedSide
		// -1 and Black to move.
		ClickBlank("Toggle", 1);
		p.Click("Next");
		ClickBlank("Button", 0);
		p.Click("Play").WaitForAnswer();
		BoardInit b = p.Board;
		Assert.Equal(-1, b.initialSelectedSide);
		Assert.Equal("U", b.speciesW);
		Assert.Equal("U", b.speciesB);
		MyName e1 = GameObject.Find("piece_e1").GetComponent<MyName>(), e8 = GameObject.Find("piece_e8").GetComponent<MyName>();
		Assert.Equal("Uking", e1.myNameForSound);
		Assert.Equal("white", e1.color);
		Assert.Equal("Uking", e8.myNameForSound);
		Assert.Equal("black", e8.color);
		// A move list of length 4 and c0_sidemoves of -1 go with Black moving first.
		Assert.Equal(4, p.Engine.c0_moveslist.Length);
		Assert.Equal(-1, p.Engine.c0_sidemoves);
		Assert.True(p.Shows("Black's turn"), p.Screen);
		Assert.StartsWith("U;U;B;", b.memStatusString);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SettingsAreSaved()
	{
		Player p = new Player().Open();
		p.Click("Guest").Click("Settings");
		// The first two toggles turn sound and music off, and sliding to 4.2 shows Very hard and
		// stores aiStrength 5.
		ClickBlank("Toggle", 0);
		ClickBlank("Toggle", 1);
		p.Slide(0, 4.2f);
		Assert.True(p.Shows("Difficulty\nVery hard"), p.Screen);
		Assert.False(p.Menu.boolSound);
		Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
		Assert.False(p.Hub.ppScript.GetBool("sound"));
		Assert.False(p.Hub.ppScript.GetBool("music"));
		Assert.Equal(5, p.Hub.ppScript.GetInt("aiStrength"));
		// Reopening loads the saved prefs back into the menu.
		p.Open();
		Assert.False(p.Menu.boolSound);
		Assert.False(p.Menu.boolMusic);
		Assert.Equal(5f, p.Menu.mSliderValue);
		p.Click("Guest").Click("Settings");
		// Turning music back on brings the playlist volume back to 0.3.
		ClickBlank("Toggle", 1);
		Assert.Equal(0.3f, MasterAudio.PlaylistMasterVolume);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LanguageCyclesAndCreditsShow()
	{
		Player p = new Player().Open();
		// Clicking the "English" button cycles to Italian: the labels translate and "it" is
		// stored, and clicking "Italiano" cycles back.
		p.Click("Guest").Click("Settings").Click("English");
		Assert.True(p.Shows("Italiano") && p.Shows("Indietro") && p.Shows("Riconoscimenti"), p.Screen);
		Assert.False(p.Shows("Back"));
		Assert.Equal("it", p.Hub.ppScript.GetString("language", true));
		p.Click("Riconoscimenti");
		Assert.True(p.Shows("The Verdani Brothers") && p.Shows("PROGRAMMING"), p.Screen);
		p.Click("Indietro").Click("Italiano");
		Assert.True(p.Shows("English") && p.Shows("Back"), p.Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StatisticsShowThePrefs()
	{
		Player p = new Player().Open();
		string[] keys = { "win", "lose", "pate", "killedPieces", "killedPawn", "totMoves" };
		// Each key gets its own value, 3 to 8, so a swapped label shows up as a wrong number.
		for (int i = 0; i < keys.Length; i++)
			p.Hub.ppScript.SetInt(keys[i], 3 + i);
		p.Click("Guest").Click("Statistics");
		Assert.Equal("3", After("Matches won"));
		Assert.Equal("4", After("Matches lost"));
		Assert.Equal("5", After("Matches drawn"));
		Assert.Equal("6", After("Pieces captured"));
		// The pawn label includes its leading spaces, because After matches the control text
		// exactly.
		Assert.Equal("7", After("      Pawns"));
		Assert.Equal("8", After("Total moves"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GuestCannotBuy()
	{
		Player p = new Player().Open();
		p.Click("Guest");
		// The second blank button leads to the Humans army.
		ClickBlank("Button", 1);
		Assert.True(p.Shows("Humans"), p.Screen);
		p.Click("Buy");
		Assert.Contains("Guests cannot buy", p.Popup.popupMsg.text);
		// The army screen and the store both refuse to sell to a guest.
		p.Click("OK").Click("Store").Click("Buy");
		Assert.Contains("Guests cannot buy", p.Popup.popupMsg.text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BuyingIsUnpaidAndUnlocksNothing()
	{
		Player p = NewAccount();
		p.Type(0, "Buyer").Click("OK");
		Assert.True(Host.RunUntil(() => p.Shows("New single battle"), 10f), p.Screen);
		p.Click("New single battle");
		ClickBlank("Button", 0);
		p.Click("Buy");
		Assert.Equal("Buy this army?", p.Popup.popupMsg.text);
		// With unpaid answers the purchase leaves armyUnlocked as it was, with the second flag
		// still "0".
		p.Click("No").Click("Store").Click("Buy").Click("OK").Wait(1);
		Assert.Equal("0", p.Menu.ArmyUnlockedSplit[1]);
		Assert.Equal("1.0.0.0.0.0.0.0.0.0", p.Hub.ppScript.GetString("armyUnlocked"));
		Assert.True(p.Shows("Buy\nUndead"), p.Screen);
		try
		{
			// TestAnswersPaid is static and is reset in finally, so other tests still get unpaid
			// answers.
			UM_InAppPurchaseManager.TestAnswersPaid = true;
			p.Click("Buy").Click("OK").Wait(1);
		}
		finally { UM_InAppPurchaseManager.TestAnswersPaid = false; }
		// A paid answer sets the second army's flag.
		Assert.Equal("1.1.0.0.0.0.0.0.0.0", p.Hub.ppScript.GetString("armyUnlocked"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InputMistakesAreRefused()
	{
		Player p = new Player(Server.Url).Open();
		// An address without "@" is refused with a popup.
		p.Click("Email").Type(0, "anna.example.com").Click("Log in");
		Assert.Equal("Please enter a valid email address.", p.Popup.popupMsg.text);
		p.Click("OK");
		p = NewAccount();
		// A three-letter nickname is refused and nothing is saved; four letters are accepted and
		// stored.
		p.Type(0, "Ann").Click("OK").Wait(1);
		Assert.True(p.Shows("Choose your nickname"), p.Screen);
		Assert.Equal("", p.Hub.ppScript.GetString("player_name"));
		p.Type(0, "Anna").Click("OK");
		Assert.True(Host.RunUntil(() => p.Shows("New single battle"), 10f), p.Screen);
		Assert.Equal("Anna", p.Hub.ppScript.GetString("player_name"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PlayOnTheLastWorldStays()
	{
		Player p = new Player().Open();
		p.Click("Guest").Click("Next").Click("Next");
		// Three clicks on the first blank button step through the worlds. Play there leaves the
		// world screen up and the board disabled, while after the second blank button Play enables
		// the board.
		for (int i = 0; i < 3; i++)
			ClickBlank("Button", 0);
		p.Click("Play").Wait(1);
		Assert.True(p.Shows("Choose the world"), p.Screen);
		Assert.False(p.Board.enabled);
		ClickBlank("Button", 1);
		p.Click("Play").Wait(5);
		Assert.True(p.Board.enabled);
		Assert.Empty(Host.Errors);
	}
}
