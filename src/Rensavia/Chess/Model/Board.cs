#region Using directives

using System;
using System.Collections.Generic;

#endregion

namespace Rensavia.Chess.Model
{
    #region Board class

    /// <summary>
    /// A chess board: squares 0 = a8 … 7 = h8 … 56 = a1 … 63 = h1, castling rights and the
    /// en-passant square.
    /// </summary>
    public sealed class Board
    {
        private readonly Piece[] squares = new Piece[64];
        private int whiteKing = 60, blackKing = 4;
        // Knight jumps, then the eight directions (rook lines 0-3, bishop diagonals 4-7).
        private static readonly int[] knightFile = { 1, 2, 2, 1, -1, -2, -2, -1 };
        private static readonly int[] knightRank = { -2, -1, 1, 2, 2, 1, -1, -2 };
        private static readonly int[] lineFile = { 0, 0, 1, -1, 1, 1, -1, -1 };
        private static readonly int[] lineRank = { 1, -1, 0, 0, 1, -1, 1, -1 };
        // For each square: its knight jumps, and the squares along each direction, nearest first.
        private static readonly int[][] jumps = new int[64][];
        private static readonly int[][][] rays = new int[64][][];

        static Board()
        {
            for (int sq = 0; sq < 64; sq++)
            {
                List<int> jump = new List<int>();
                rays[sq] = new int[8][];
                for (int i = 0; i < 8; i++)
                {
                    int f = File(sq), r = Rank(sq);
                    if (OnBoard(f + knightFile[i], r + knightRank[i])) jump.Add((r + knightRank[i]) * 8 + f + knightFile[i]);
                    List<int> ray = new List<int>();
                    for (f += lineFile[i], r += lineRank[i]; OnBoard(f, r); f += lineFile[i], r += lineRank[i]) ray.Add(r * 8 + f);
                    rays[sq][i] = ray.ToArray();
                }
                jumps[sq] = jump.ToArray();
            }
        }

        /// <summary>Castling rights still held.</summary>
        public bool WhiteLongCastling, WhiteShortCastling, BlackLongCastling, BlackShortCastling;
        /// <summary>The square a pawn may capture en passant on this move, or -1.</summary>
        public int EnPassantSquare = -1;

        /// <summary>The piece on a square, or null when empty.</summary>
        public Piece this[int square]
        {
            get { return squares[square]; }
            set
            {
                squares[square] = value;
                if (value != null && value.Letter == 'K')
                {
                    if (value.IsWhite) whiteKing = square;
                    else blackKing = square;
                }
            }
        }
        /// <summary>The file of a square, 0 = a … 7 = h.</summary>
        public static int File(int square) { return square % 8; }
        /// <summary>The row of a square, 0 = rank 8 … 7 = rank 1.</summary>
        public static int Rank(int square) { return square / 8; }

        /// <summary>
        /// true if the squares strictly between from and to, on one line or diagonal, are empty.
        /// </summary>
        public bool IsPathClear(int from, int to)
        {
            int df = File(to) - File(from), dr = Rank(to) - Rank(from);
            if (from == to || (df != 0 && dr != 0 && Math.Abs(df) != Math.Abs(dr))) return false;
            int step = Math.Sign(dr) * 8 + Math.Sign(df);
            for (int sq = from + step; sq != to; sq += step)
                if (squares[sq] != null) return false;
            return true;
        }
        /// <summary>true if the white king is attacked.</summary>
        public bool WhiteKingInCheck() { return KingInCheck(true); }
        /// <summary>true if the black king is attacked.</summary>
        public bool BlackKingInCheck() { return KingInCheck(false); }

        private bool KingInCheck(bool white)
        {
            int k = white ? whiteKing : blackKing;
            Piece p = squares[k];
            if (p == null || p.Letter != 'K' || p.IsWhite != white)
            {
                k = Array.FindIndex(squares, q => q != null && q.Letter == 'K' && q.IsWhite == white);
                if (k < 0) return false;
            }
            return IsAttacked(k, !white);
        }
        /// <summary>
        /// true if a piece of the given colour attacks the square.
        /// </summary>
        public bool IsAttacked(int square, bool byWhite)
        {
            foreach (int sq in jumps[square])
            {
                Piece p = squares[sq];
                if (p != null && p.Letter == 'N' && p.IsWhite == byWhite) return true;
            }
            // The first piece met along each direction: a slider of that direction, or next to
            // the square a king, or a pawn on the diagonal it captures along.
            int pawnRank = byWhite ? 1 : -1;
            for (int i = 0; i < 8; i++)
            {
                int[] ray = rays[square][i];
                for (int k = 0; k < ray.Length; k++)
                {
                    Piece p = squares[ray[k]];
                    if (p == null) continue;
                    if (p.IsWhite == byWhite
                        && (p.Letter == 'Q' || p.Letter == (i < 4 ? 'R' : 'B')
                            || (k == 0 && (p.Letter == 'K' || (p.Letter == 'p' && i >= 4 && lineRank[i] == pawnRank)))))
                        return true;
                    break;
                }
            }
            return false;
        }
        /// <summary>
        /// The legal moves of one side; with capturesOnly, only captures and promotions.
        /// </summary>
        public List<Move> LegalMoves(bool white, bool capturesOnly = false)
        {
            List<Move> moves = new List<Move>();
            for (int from = 0; from < 64; from++)
            {
                Piece p = squares[from];
                if (p == null || p.IsWhite != white) continue;
                int f = File(from), r = Rank(from);
                switch (p.Letter)
                {
                    case 'p':
                        int dir = white ? -1 : 1;
                        for (int df = -1; df <= 1; df++)
                            if (OnBoard(f + df, r + dir)) Try(moves, p, from, (r + dir) * 8 + f + df, capturesOnly);
                        if (OnBoard(f, r + 2 * dir)) Try(moves, p, from, from + 16 * dir, capturesOnly);
                        break;
                    case 'N':
                        foreach (int to in jumps[from]) Try(moves, p, from, to, capturesOnly);
                        break;
                    case 'K':
                        for (int i = 0; i < 8; i++)
                            if (rays[from][i].Length > 0) Try(moves, p, from, rays[from][i][0], capturesOnly);
                        if (f == 4) { Try(moves, p, from, from + 2, capturesOnly); Try(moves, p, from, from - 2, capturesOnly); }
                        break;
                    default:
                        int first = p.Letter == 'B' ? 4 : 0, last = p.Letter == 'R' ? 4 : 8;
                        for (int i = first; i < last; i++)
                            foreach (int to in rays[from][i])
                            {
                                Try(moves, p, from, to, capturesOnly);
                                if (squares[to] != null) break;
                            }
                        break;
                }
            }
            return moves;
        }

        // Asks the piece for a move to a candidate square (the piece's rules decide).
        private void Try(List<Move> moves, Piece p, int from, int to, bool capturesOnly)
        {
            if (capturesOnly && squares[to] == null && !(p.Letter == 'p' && (to < 8 || to >= 56 || to == EnPassantSquare))) return;
            Move m = p.GenerateMove(this, from, to);
            if (m != null) moves.Add(m);
        }
        private static bool OnBoard(int f, int r) { return f >= 0 && f < 8 && r >= 0 && r < 8; }
    }

    #endregion
}
