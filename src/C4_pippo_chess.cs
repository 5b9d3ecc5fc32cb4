using UnityEngine;
using System.Collections.Generic;
using Rensavia.Chess.Model;

// The chess engine the board calls: the rules of Rensavia.Chess.Model and a material alpha-beta AI.
public class C4_pippo_chess : MonoBehaviour
{
	public int c0_sidemoves = 1;	// 1 = white to move, -1 = black; the caller flips it after c0_move_to
	public string c0_moveslist = "";	// moves played, 4 chars each: "e2e4e7e5"
	public string c0_become_from_engine = "Q";	// what a pawn promotes to in c0_move_to

	private Board board;
	private const int Mate = 100000;
	private int[] history;	// quiet moves that caused cut-offs, by from * 64 + to
	// Plies searched by strength 1..6 (index 0 unused); from strength 3 on captures are followed to the end.
	private static readonly int[] depthByStrength = { 1, 1, 2, 2, 3, 4, 5 };
	private const int NodeBudget = 600000;	// about two seconds of search under Mono
	private int nodesLeft;

	void Awake()
	{
		c0_start_position();
	}

	public void c0_start_position()
	{
		board = new Board();
		const string back = "RNBQKBNR";
		for (int f = 0; f < 8; f++)
		{
			board[f] = NewPiece(false, back[f]);
			board[8 + f] = NewPiece(false, 'p');
			board[48 + f] = NewPiece(true, 'p');
			board[56 + f] = NewPiece(true, back[f]);
		}
		board.WhiteLongCastling = board.WhiteShortCastling = board.BlackLongCastling = board.BlackShortCastling = true;
		board.EnPassantSquare = -1;
		c0_sidemoves = 1;
		c0_moveslist = "";
	}

	public string c0_D_what_at(string square)
	{
		int sq = Square(square);
		if (sq < 0 || board[sq] == null) return "";
		return (board[sq].IsWhite ? "w" : "b") + board[sq].Letter;
	}

	public bool c0_D_can_be_moved(string from, string to)
	{
		return FindMove(from, to) != null;
	}

	public void c0_move_to(string from, string to)
	{
		Move m = FindMove(from, to);
		if (m == null) return;
		if (m.Promotion != null)
		{
			string kind = c0_become_from_engine ?? "";
			m.Promotion = NewPiece(m.Piece.IsWhite, kind.Length == 1 && "RBN".Contains(kind) ? kind[0] : 'Q');
		}
		m.Make(board);
		c0_moveslist += from + to;
	}

	// The square whose piece the move from-to takes: the destination, or the pawn beside it en passant.
	public string c0_D_taken_at(string from, string to)
	{
		Move m = FindMove(from, to);
		return m != null ? Name(m.CapturedSquare) : to;
	}

	public string c0_get_next_moves()
	{
		string list = "";
		foreach (Move m in board.LegalMoves(c0_sidemoves == 1))
			list += Name(m.From) + Name(m.To) + ",";
		return list;
	}

	public bool c0_D_is_check_to_king(string colour)
	{
		return colour == "w" ? board.WhiteKingInCheck() : board.BlackKingInCheck();
	}

	public bool c0_D_is_mate_to_king(string colour)
	{
		return c0_D_is_check_to_king(colour) && board.LegalMoves(colour == "w").Count == 0;
	}

	public bool c0_D_is_pate_to_king(string colour)
	{
		return !c0_D_is_check_to_king(colour) && board.LegalMoves(colour == "w").Count == 0;
	}

	// The AI's move for side c0_sidemoves, "e7e5", or "" when it has none. Equal best moves are picked at random.
	public string c0_D_best_move(int strength)
	{
		strength = System.Math.Max(1, System.Math.Min(6, strength));
		int depth = depthByStrength[strength];
		history = new int[64 * 64];
		// The top strength first searches a ply less, and keeps that answer if the full search runs out of nodes.
		List<Move> best = null;
		for (int d = (strength == 6) ? depth - 1 : depth; d <= depth; d++)
		{
			nodesLeft = (strength == 6 && d == depth) ? NodeBudget : int.MaxValue;
			List<Move> found = BestMoves(d, strength >= 3);
			if (nodesLeft >= 0) best = found;
		}
		if (best.Count == 0) return "";
		Move pick = best[Random.Range(0, best.Count)];
		return Name(pick.From) + Name(pick.To);
	}

	// The equally best moves of side c0_sidemoves.
	private List<Move> BestMoves(int depth, bool quiesce)
	{
		bool white = c0_sidemoves == 1;
		List<Move> best = new List<Move>();
		int bestScore = -Mate - 1;
		foreach (Move m in Ordered(board.LegalMoves(white)))
		{
			m.Make(board);
			// The window starts just below the best score so that equal moves get exact scores.
			int score = -Search(!white, depth - 1, -Mate - 1, 1 - bestScore, 1, quiesce);
			m.TakeBack(board);
			if (nodesLeft < 0) break;
			if (score > bestScore)
			{
				bestScore = score;
				best.Clear();
			}
			if (score == bestScore) best.Add(m);
		}
		return best;
	}

	#region Search

	// Negamax alpha-beta on material; a mate scores Mate less the plies to it, a stalemate 0.
	private int Search(bool white, int depth, int alpha, int beta, int ply, bool quiesce)
	{
		if (--nodesLeft < 0) return 0;
		bool inCheck = white ? board.WhiteKingInCheck() : board.BlackKingInCheck();
		// Leaves in check are looked at for mate.
		List<Move> moves = (depth > 0 || inCheck) ? board.LegalMoves(white) : null;
		if (moves != null && moves.Count == 0) return inCheck ? ply - Mate : 0;
		if (depth <= 0) return quiesce ? Quiesce(white, alpha, beta) : Material(white);
		foreach (Move m in Ordered(moves))
		{
			m.Make(board);
			int score = -Search(!white, depth - 1, -beta, -alpha, ply + 1, quiesce);
			m.TakeBack(board);
			if (score >= beta)
			{
				if (m.Captured == null) history[m.From * 64 + m.To] += depth * depth;
				return score;
			}
			if (score > alpha) alpha = score;
		}
		return alpha;
	}

	// Follows captures and promotions until the position is quiet.
	private int Quiesce(bool white, int alpha, int beta)
	{
		if (--nodesLeft < 0) return 0;
		int stand = Material(white);
		if (stand >= beta) return stand;
		if (stand > alpha) alpha = stand;
		foreach (Move m in Ordered(board.LegalMoves(white, true)))
		{
			// Skipped: captures that cannot lift the score to alpha, and a bigger piece taking a defended smaller one.
			if (m.Promotion == null && (stand + Value(m.Captured.Letter) + 200 <= alpha
				|| (Value(m.Piece.Letter) > Value(m.Captured.Letter) && board.IsAttacked(m.To, !white)))) continue;
			m.Make(board);
			int score = -Quiesce(!white, -beta, -alpha);
			m.TakeBack(board);
			if (score >= beta) return score;
			if (score > alpha) alpha = score;
		}
		return alpha;
	}

	// Captures first, most valuable victim by least valuable attacker, promotions with them; then quiet moves by history.
	private List<Move> Ordered(List<Move> moves)
	{
		moves.Sort((a, b) => Order(b) - Order(a));
		return moves;
	}

	private int Order(Move m)
	{
		if (m.Captured == null && m.Promotion == null) return history[m.From * 64 + m.To];
		return (1 << 24) + (m.Captured != null ? 10 * Value(m.Captured.Letter) - Value(m.Piece.Letter) : 0) + (m.Promotion != null ? 8000 : 0);
	}

	private int Material(bool white)
	{
		int sum = 0;
		for (int sq = 0; sq < 64; sq++)
		{
			Piece p = board[sq];
			if (p != null) sum += p.IsWhite == white ? Value(p.Letter) : -Value(p.Letter);
		}
		return sum;
	}

	private static int Value(char letter)
	{
		switch (letter)
		{
			case 'p': return 100;
			case 'N': return 300;
			case 'B': return 310;
			case 'R': return 500;
			case 'Q': return 900;
		}
		return 0;
	}

	#endregion

	private Move FindMove(string from, string to)
	{
		int f = Square(from), t = Square(to);
		if (f < 0 || t < 0 || board[f] == null) return null;
		return board[f].GenerateMove(board, f, t);
	}

	// "a8" = 0 ... "h1" = 63; -1 for a bad name.
	private static int Square(string name)
	{
		if (name == null || name.Length != 2 || name[0] < 'a' || name[0] > 'h' || name[1] < '1' || name[1] > '8') return -1;
		return ('8' - name[1]) * 8 + (name[0] - 'a');
	}

	private static string Name(int sq)
	{
		return "" + (char)('a' + Board.File(sq)) + (char)('8' - Board.Rank(sq));
	}

	private static Piece NewPiece(bool white, char letter)
	{
		switch (letter)
		{
			case 'p': return white ? (Piece)new WhitePawn() : new BlackPawn();
			case 'N': return white ? (Piece)new WhiteKnight() : new BlackKnight();
			case 'B': return white ? (Piece)new WhiteBishop() : new BlackBishop();
			case 'R': return white ? (Piece)new WhiteRook() : new BlackRook();
			case 'Q': return white ? (Piece)new WhiteQueen() : new BlackQueen();
		}
		return white ? (Piece)new WhiteKing() : new BlackKing();
	}
}
