/*
 * Tests the engine's rules and AI directly through a C4_pippo_chess component, without the scenes.
 * Engine calls Host.Reset, adds the component to a new "Chess" object and runs one Host.Frame
 * before returning it. Play checks each move's legality before making it and then flips the side.
 * Squares are read back as a colour letter plus a piece letter, such as "wK", with "" for an empty
 * square.
 */
using System.Diagnostics;
using UnityEngine;
using Xunit;

// The chess rules and the AI through the engine component the board calls (Part C).
public class EngineTests
{
	static C4_pippo_chess Engine()
	{
		Host.Reset();
		C4_pippo_chess c0 = new GameObject("Chess").AddComponent<C4_pippo_chess>();
		Host.Frame();
		return c0;
	}

	// Plays "e2e4" moves as BoardMovePieces does: c0_move_to, then the caller flips the side.
	static C4_pippo_chess Play(C4_pippo_chess c0, params string[] moves)
	{
		foreach (string m in moves)
		{
			Assert.True(c0.c0_D_can_be_moved(m.Substring(0, 2), m.Substring(2, 2)), m + " is legal");
			c0.c0_move_to(m.Substring(0, 2), m.Substring(2, 2));
			// Negating keeps the sign alternating move by move, so after an even number of moves
			// it is back at its starting value, as the game test's check for 1 after two moves
			// shows.
			c0.c0_sidemoves = -c0.c0_sidemoves;
		}
		return c0;
	}

	[Fact]
	public void StartPositionAndMoves()
	{
		C4_pippo_chess c0 = Engine();
		Assert.Equal("wK", c0.c0_D_what_at("e1"));
		Assert.Equal("bp", c0.c0_D_what_at("d7"));
		Assert.Equal("", c0.c0_D_what_at("e4"));
		// Each move in the list ends with a comma, as "g1f3," shows, so 20 moves split into 21
		// pieces with an empty last one, hence the minus one.
		Assert.Equal(20, c0.c0_get_next_moves().Split(',').Length - 1);
		Assert.Contains("g1f3,", c0.c0_get_next_moves());
		Play(c0, "e2e4");
		// The move list is the 4-character moves run together with no separator, so two moves give
		// a length of 8.
		Assert.Equal("e2e4", c0.c0_moveslist);
		Assert.Equal("wp", c0.c0_D_what_at("e4"));
		Assert.Equal("", c0.c0_D_what_at("e2"));
		Assert.DoesNotContain("e2", c0.c0_get_next_moves());
	}

	[Fact]
	public void IllegalMovesAreRefused()
	{
		C4_pippo_chess c0 = Engine();
		Assert.False(c0.c0_D_can_be_moved("e2", "e5"));
		Assert.False(c0.c0_D_can_be_moved("f1", "c4"));
		Assert.False(c0.c0_D_can_be_moved("e1", "e2"));
		// The start position has no piece on e4 to move.
		Assert.False(c0.c0_D_can_be_moved("e4", "e5"));
		// In check only a move that answers it: 2.Bb5+ is blocked by c6, not ignored by Nf6.
		Play(c0, "e2e4", "d7d6", "f1b5");
		Assert.True(c0.c0_D_is_check_to_king("b"));
		Assert.False(c0.c0_D_can_be_moved("g8", "f6"));
		Assert.True(c0.c0_D_can_be_moved("c7", "c6"));
	}

	[Fact]
	public void Castling()
	{
		C4_pippo_chess c0 = Play(Engine(), "e2e4", "e7e5", "g1f3", "g8f6", "f1c4", "f8c5", "e1g1", "e8g8");
		Assert.Equal("wK", c0.c0_D_what_at("g1"));
		Assert.Equal("wR", c0.c0_D_what_at("f1"));
		Assert.Equal("", c0.c0_D_what_at("h1"));
		Assert.Equal("bK", c0.c0_D_what_at("g8"));
		Assert.Equal("bR", c0.c0_D_what_at("f8"));

		// Refused: once the king has moved, through an attacked square, out of check.
		c0 = Play(Engine(), "e2e4", "e7e5", "g1f3", "b8c6", "f1c4", "g8f6", "e1e2", "f8c5", "e2e1", "d7d6");
		Assert.False(c0.c0_D_can_be_moved("e1", "g1"));
		// With the e-pawn gone, the bishop on a6 attacks f1 across the open diagonal, which the
		// king would cross.
		c0 = Play(Engine(), "e2e4", "b7b6", "g2g3", "c8a6", "g1f3", "e7e6", "f1g2", "d7d6");
		Assert.False(c0.c0_D_can_be_moved("e1", "g1"));
		c0 = Play(Engine(), "e2e4", "d7d5", "g1f3", "d5e4", "f1c4", "d8d2");
		Assert.True(c0.c0_D_is_check_to_king("w"));
		Assert.False(c0.c0_D_can_be_moved("e1", "g1"));
	}

	[Fact]
	public void EnPassantAndPromotion()
	{
		C4_pippo_chess c0 = Play(Engine(), "e2e4", "a7a6", "e4e5", "d7d5", "e5d6");
		Assert.Equal("", c0.c0_D_what_at("d5"));
		Assert.Equal("wp", c0.c0_D_what_at("d6"));
		// Only right after the double step.
		c0 = Play(Engine(), "e2e4", "a7a6", "e4e5", "d7d5", "h2h3", "h7h6");
		Assert.False(c0.c0_D_can_be_moved("e5", "d6"));

		c0 = Play(Engine(), "h2h4", "g7g5", "h4g5", "g8f6", "g5g6", "f6e4", "g6g7", "e4f6");
		// This is set before g7h8 is played, so the pawn is promoted to a knight.
		c0.c0_become_from_engine = "N";
		Play(c0, "g7h8");
		Assert.Equal("wN", c0.c0_D_what_at("h8"));
		Assert.Equal("", c0.c0_D_what_at("g7"));
	}

	[Fact]
	public void CheckMateAndStalemate()
	{
		C4_pippo_chess c0 = Play(Engine(), "f2f3", "e7e5", "g2g4", "d8h4");
		Assert.True(c0.c0_D_is_mate_to_king("w"));
		Assert.False(c0.c0_D_is_pate_to_king("w"));
		// With no legal move left, the move list is the empty string.
		Assert.Equal("", c0.c0_get_next_moves());

		// The ten-move stalemate: black to move, not in check, no legal move.
		c0 = Play(Engine(), "e2e3", "a7a5", "d1h5", "a8a6", "h5a5", "h7h5", "h2h4", "a6h6", "a5c7", "f7f6",
			"c7d7", "e8f7", "d7b7", "d8d3", "b7b8", "d3h7", "b8c8", "f7g6", "c8e6");
		Assert.False(c0.c0_D_is_check_to_king("b"));
		Assert.True(c0.c0_D_is_pate_to_king("b"));
		Assert.False(c0.c0_D_is_mate_to_king("b"));
	}

	[Fact]
	public void AITakesAFreePieceAndAnswersInTime()
	{
		// 2...Qg5?? leaves the queen to the knight.
		C4_pippo_chess c0 = Play(Engine(), "e2e4", "e7e5", "g1f3", "d8g5");
		Assert.Equal("f3g5", c0.c0_D_best_move(2));
		c0 = Play(Engine(), "e2e4", "e7e5", "g1f3", "b8c6", "f1c4", "g8f6", "d2d3");
		Stopwatch sw = Stopwatch.StartNew();
		string move = c0.c0_D_best_move(6);
		Assert.True(sw.Elapsed.TotalSeconds < 10, "the top strength answers within seconds");
		// The first letter of a piece code is its colour, and black is to move after seven moves,
		// so the chosen move must start from a black piece.
		Assert.Equal("b", c0.c0_D_what_at(move.Substring(0, 2)).Substring(0, 1));
		Assert.True(c0.c0_D_can_be_moved(move.Substring(0, 2), move.Substring(2, 2)));
	}
}
