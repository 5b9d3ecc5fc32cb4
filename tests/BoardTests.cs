using System;
using System.Linq;
using System.Text;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

// The board side of a game against the AI (Part E): pieces, mate, resume, replay, surrender.
public class BoardTests
{
	// The position of the engine as Program.Board draws the piece objects.
	static string EngineBoard(C4_pippo_chess e)
	{
		StringBuilder sb = new StringBuilder();
		for (int r = 8; r >= 1; r--)
		{
			sb.Append(r).Append(' ');
			for (int f = 0; f < 8; f++)
			{
				string c = e.c0_D_what_at("" + (char)('a' + f) + r);
				char k = c.Length == 0 ? '.' : char.ToLower(c[1]);
				sb.Append(c.StartsWith("w") ? char.ToUpper(k) : k);
			}
			sb.AppendLine();
		}
		return sb.AppendLine("  abcdefgh").ToString();
	}

	// One piece object per engine piece, each standing on its square.
	static void Agrees(Player p)
	{
		Assert.Equal(EngineBoard(p.Engine), p.BoardText);
		GameObject[] pieces = Host.AllObjects.Where(o => o.name.StartsWith("piece_") && o.activeInHierarchy).ToArray();
		Assert.Equal(EngineBoard(p.Engine).Count(char.IsLetter) - 8, pieces.Length);
		foreach (GameObject o in pieces)
			Assert.True(Vector3.Distance(o.transform.position, p.Board.PiecePosition(o.name.Substring(6))) < 0.3f, o.name);
		Assert.Empty(Host.Errors);
	}

	// A new player signed up by email, on the menu of single and online battles.
	static Player SignUp(string savedGame = null, Player p = null)
	{
		p = p ?? new Player(Server.Url).Open();
		if (savedGame != null) p.Hub.ppScript.SetString("player_status", savedGame);
		p.Click("Email").Type(0, Guid.NewGuid().ToString("N").Substring(0, 8) + "@b.com").Type(1, "pw").Click("Log in").Wait(2);
		return p.Type(0, "Tester").Click("OK").Wait(2);
	}

	// A saved game ("<white army>;<black army>;<side>;e2,e4;..."), resumed from the menu.
	static Player Resume(string savedGame, Player p = null)
	{
		return SignUp(savedGame, p).Click("New single battle").Click("Resume").Wait(5);
	}

	[Fact]
	public void CaptureCastlingPromotion()
	{
		// White's pawn on g7 beside the rook on h8; king and rook ready to castle short.
		Player p = Resume("O;O;W;g2,g4;h7,h5;g4,h5;g8,f6;h5,h6;f6,g8;h6,g7;g8,f6;g1,f3;a7,a6;f1,g2;a6,a5;");
		Agrees(p);
		p.Move("g7", "h8").WaitForAnswer();
		Assert.Equal("wQ", p.Engine.c0_D_what_at("h8"));
		Agrees(p);
		p.Move("e1", "g1").WaitForAnswer();
		Assert.Equal("wKwR", p.Engine.c0_D_what_at("g1") + p.Engine.c0_D_what_at("f1"));
		Agrees(p);
		// The queen takes the bishop with check, the king takes her back.
		p.Move("h8", "f8").WaitForAnswer();
		Assert.Equal("bK", p.Engine.c0_D_what_at("f8"));
		Agrees(p);
	}

	// The AI's answer, replaced by this one ("b4,c3") once the AI has chosen.
	static void Answer(Player p, string move)
	{
		BoardInit b = p.Board;
		Assert.True(Host.RunUntil(() => b.answer.Length > 0, 30f), "the AI answers");
		b.answer = move;
		p.WaitForAnswer();
	}

	[Fact]
	public void EnPassantBothWaysAndNoFalseCastling()
	{
		// Black has just played d7-d5 beside white's e5 pawn; the white king stands on e2, the queen on e1.
		Player p = Resume("O;O;W;e2,e4;b7,b5;e4,e5;b5,b4;d2,d3;a7,a6;c1,g5;a6,a5;e1,e2;h7,h6;d1,e1;d7,d5;");
		p.Move("e5", "d6");
		Assert.Equal("", p.Engine.c0_D_what_at("d5"));
		Assert.Equal(1, p.Hub.ppScript.GetInt("killedPawn"));
		Agrees(p);
		Answer(p, "a5,a4");
		p.Move("c2", "c4");
		Answer(p, "b4,c3");
		Assert.Equal("", p.Engine.c0_D_what_at("c4"));
		Agrees(p);
		// The queen's e1-c1 is no castling: the a1 rook stays.
		p.Move("e1", "c1").WaitForAnswer();
		Assert.Equal("wR", p.Engine.c0_D_what_at("a1"));
		Agrees(p);
	}

	[Fact]
	public void MateEndsAndCountsOnce()
	{
		Player p = Resume("O;O;W;e2,e4;e7,e5;f1,c4;b8,c6;d1,h5;g8,f6;");
		MasterAudio.LastEvents.Clear();
		p.Move("h5", "f7").Wait(3);
		Assert.True(p.Board.gameOver && p.Board.finito);
		Assert.Single(MasterAudio.LastEvents, "SoundWin");
		Assert.True(p.Popup.popup);
		Assert.Equal("Checkmate!\nYou won!", p.Popup.popupMsg.text);
		Assert.DoesNotContain("Surrender", p.Screen);
		p.Click("OK").Click("Back to menu").Click("OK").Click("Statistics");
		Assert.Equal(1, p.Hub.ppScript.GetInt("win"));
		Assert.Equal(0, p.Hub.ppScript.GetInt("lose"));
		int won = Host.Controls.FindIndex(c => c.Text == "Matches won");
		Assert.Equal("1", Host.Controls[won + 1].Text);
		// The finished game is not offered again.
		p.Click("Back").Click("New single battle");
		Assert.True(p.Shows("Choose your army"), p.Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LossAndStalemateCount()
	{
		Player p = new Player(Server.Url).Open();
		p.Hub.ppScript.SetInt("aiStrength", 2);
		p = Resume("O;O;W;f2,f3;e7,e5;", p);
		MasterAudio.LastEvents.Clear();
		p.Move("g2", "g4").WaitForAnswer().Wait(2);
		Assert.Equal("bQ", p.Engine.c0_D_what_at("h4"));
		Assert.DoesNotContain("SoundWin", MasterAudio.LastEvents);
		Assert.Equal("Checkmate!\nYou lost!", p.Popup.popupMsg.text);
		p.Click("OK").Click("Back to menu").Click("OK");
		// Sam Loyd's stalemate in ten: the queen's last move leaves black no move.
		p.Hub.ppScript.SetString("player_status", "O;O;W;e2,e3;a7,a5;d1,h5;a8,a6;h5,a5;h7,h5;h2,h4;a6,h6;a5,c7;f7,f6;c7,d7;e8,f7;d7,b7;d8,d3;b7,b8;d3,h7;b8,c8;f7,g6;");
		p.Click("Home").Click("New single battle").Click("Resume").Wait(5).Move("c8", "e6").Wait(2);
		Assert.True(p.Board.gameOver);
		Assert.Equal("Stalemate: it's a draw.", p.Popup.popupMsg.text);
		Assert.Equal(new[] { 0, 1, 1 }, new[] { "win", "lose", "pate" }.Select(k => p.Hub.ppScript.GetInt(k)));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BackToMenuAndResume()
	{
		Player p = SignUp().Click("New single battle").Click("Next").Click("Next").Click("Play").Wait(5);
		p.Click("Back to menu");
		Assert.Equal("Make your first move before leaving.", p.Popup.popupMsg.text);
		p.Click("OK").Move("e2", "e4").WaitForAnswer();
		string saved = p.Board.memStatusString, board = p.BoardText;
		p.Click("Back to menu").Click("OK");
		Assert.Null(p.BoardText);
		// The app starts again, signs in by itself and offers the game, Back below Resume.
		p.Open().Wait(2).Click("New single battle");
		Assert.True(p.Control("Back").Rect.y >= p.Control("Resume").Rect.yMax, p.Screen);
		p.Click("Resume").Wait(5);
		Assert.Equal(saved, p.Board.memStatusString);
		Assert.Equal(board, p.BoardText);
		Agrees(p);
		p.Move("d2", "d4").WaitForAnswer();
		Assert.Equal(16, p.Engine.c0_moveslist.Length);
	}

	[Fact]
	public void ReplayShowsTheLastAnswer()
	{
		Player p = new Player().Open().GuestGame();
		p.Move("e2", "e4");
		string before = p.BoardText;
		p.WaitForAnswer().Click("Replay");
		Assert.False(p.Board.textReplay.enabled || p.Board.waitForAnimationMove);
		p.Wait(5);
		string saved = p.Board.memStatusString, after = p.BoardText, moves = p.Engine.c0_moveslist;
		p.Click("Replay");
		Assert.True(p.Board.waitForAnimationMove);
		Assert.Equal(before, p.BoardText);
		Assert.True(p.Board.textReplay.enabled);
		Assert.Equal("Replay", p.Board.textReplay.text);
		Assert.Equal(0.5f, Time.timeScale);
		p.WaitForAnswer();
		Assert.False(p.Board.textReplay.enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(saved, p.Board.memStatusString);
		Assert.Equal(after, p.BoardText);
		Assert.Equal(moves, p.Engine.c0_moveslist);
		Assert.Equal(1, p.Board.moving);
		Agrees(p);
	}

	[Fact]
	public void SurrenderEndsTheGame()
	{
		Player p = Resume("O;O;W;e2,e4;e7,e5;");
		p.Click("Surrender").Click("No");
		Assert.True(p.Board.enabled && !p.Popup.popup);
		p.Click("Surrender").Click("OK");
		Assert.False(p.Board.enabled);
		Assert.Null(p.BoardText);
		Assert.Equal("", p.Hub.ppScript.GetString("player_status"));
		p.Click("New single battle");
		Assert.True(p.Shows("Choose your army"), p.Screen);
		Assert.Empty(Host.Errors);
	}
}
