#region Using directives

using System;

#endregion

namespace Rensavia.Chess.Model
{
    #region WhiteKing class

    /// <summary>
    /// Represents the white <see cref="IKing">king</see>.
    /// </summary>
    public sealed class WhiteKing : WhitePiece, IKing
    {
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public override bool MightMove(Board board, int from, int to)
        {
            // One step any way, or castling from e1 (60) to g1 (62) or c1 (58).
            return base.MightMove(board, from, to)
                && (
                    (Math.Abs(Board.File(from) - Board.File(to)) <= 1 && Math.Abs(Board.Rank(from) - Board.Rank(to)) <= 1)
                    || (from == 60 && to == 62 && board.WhiteShortCastling && MayCastle(board, from, 63, 61))
                    || (from == 60 && to == 58 && board.WhiteLongCastling && MayCastle(board, from, 56, 59))
                );
        }
        /// <summary>
        /// Generates a move from one square to another, if possible.
        /// </summary>
        internal override Move GenerateMove(Board board, int from, int to)
        {
            Move move = base.GenerateMove(board, from, to);

            if (move != null)
            {
                // Any king move drops both castling rights.
                move.MakeWhiteLongCastlingUnavail();
                move.MakeWhiteShortCastlingUnavail();
            }
            return move;
        }
        /// <summary>
        /// The rook of the king's colour stands on its corner, the squares between are empty and
        /// the king is neither in check nor passing an attacked square. Landing in check is
        /// refused by the king-safety test of the move itself.
        /// </summary>
        internal static bool MayCastle(Board board, int king, int rook, int passed)
        {
            bool white = board[king].IsWhite;
            return board[rook] is IRook && board[rook].IsWhite == white
                && board.IsPathClear(king, rook)
                && board.IsAttacked(king, !white) == false
                && board.IsAttacked(passed, !white) == false;
        }
    }

    #endregion
    #region BlackKing class

    /// <summary>
    /// Represents the black <see cref="IKing">king</see>.
    /// </summary>
    public sealed class BlackKing : BlackPiece, IKing
    {
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public override bool MightMove(Board board, int from, int to)
        {
            // One step any way, or castling from e8 (4) to g8 (6) or c8 (2).
            return base.MightMove(board, from, to)
                && (
                    (Math.Abs(Board.File(from) - Board.File(to)) <= 1 && Math.Abs(Board.Rank(from) - Board.Rank(to)) <= 1)
                    || (from == 4 && to == 6 && board.BlackShortCastling && WhiteKing.MayCastle(board, from, 7, 5))
                    || (from == 4 && to == 2 && board.BlackLongCastling && WhiteKing.MayCastle(board, from, 0, 3))
                );
        }
        /// <summary>
        /// Generates a move from one square to another, if possible.
        /// </summary>
        internal override Move GenerateMove(Board board, int from, int to)
        {
            Move move = base.GenerateMove(board, from, to);

            if (move != null)
            {
                move.MakeBlackLongCastlingUnavail();
                move.MakeBlackShortCastlingUnavail();
            }
            return move;
        }
    }

    #endregion
    #region WhitePawn class

    /// <summary>
    /// Represents a white <see cref="IPawn">pawn</see>, moving toward rank 8 (row 0).
    /// </summary>
    public sealed class WhitePawn : WhitePiece, IPawn
    {
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public override bool MightMove(Board board, int from, int to)
        {
            // A step to an empty square, two from rank 2 (row 6) over an empty one, or a
            // diagonal capture, en passant onto the square a black double step just passed.
            int df = Board.File(to) - Board.File(from), dr = Board.Rank(to) - Board.Rank(from);
            return base.MightMove(board, from, to)
                && (
                    (df == 0 && board[to] == null && (dr == -1 || (dr == -2 && Board.Rank(from) == 6 && board[from - 8] == null)))
                    || (Math.Abs(df) == 1 && dr == -1
                        && (board[to] is BlackPiece || (board[to] == null && to == board.EnPassantSquare && Board.Rank(to) == 2)))
                );
        }
    }

    #endregion
    #region BlackPawn class

    /// <summary>
    /// Represents a black <see cref="IPawn">pawn</see>, moving toward rank 1 (row 7).
    /// </summary>
    public sealed class BlackPawn : BlackPiece, IPawn
    {
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public override bool MightMove(Board board, int from, int to)
        {
            // Mirrors the white pawn: forward is row + 1, the double step starts on row 1.
            int df = Board.File(to) - Board.File(from), dr = Board.Rank(to) - Board.Rank(from);
            return base.MightMove(board, from, to)
                && (
                    (df == 0 && board[to] == null && (dr == 1 || (dr == 2 && Board.Rank(from) == 1 && board[from + 8] == null)))
                    || (Math.Abs(df) == 1 && dr == 1
                        && (board[to] is WhitePiece || (board[to] == null && to == board.EnPassantSquare && Board.Rank(to) == 5)))
                );
        }
    }

    #endregion
}
