#region Using directives

using System;

#endregion

namespace Rensavia.Chess.Model
{
    #region BlackBishop class

    /// <summary>
    /// Represents a black <see cref="IBishop">bishop</see>.
    /// </summary>
    public sealed class BlackBishop : BlackPiece, IBishop
    {
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public override bool MightMove(Board board, int from, int to)
        {
            // A diagonal with every square in between free.
            return base.MightMove(board, from, to)
                && (
                    Math.Abs(Board.File(from) - Board.File(to)) == Math.Abs(Board.Rank(from) - Board.Rank(to))
                    && board.IsPathClear(from, to)
                );
        }
    }

    #endregion
    #region BlackKnight class

    /// <summary>
    /// Represents a black <see cref="IKnight">knight</see>.
    /// </summary>
    public sealed class BlackKnight : BlackPiece, IKnight
    {
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public override bool MightMove(Board board, int from, int to)
        {
            // One file and two ranks, or two files and one rank.
            return base.MightMove(board, from, to)
                && (
                    Board.File(from) != Board.File(to)
                    && Board.Rank(from) != Board.Rank(to)
                    && Math.Abs(Board.File(from) - Board.File(to)) + Math.Abs(Board.Rank(from) - Board.Rank(to)) == 3
                );
        }
    }

    #endregion
    #region BlackRook class

    /// <summary>
    /// Represents a black <see cref="IRook">rook</see>.
    /// </summary>
    public sealed class BlackRook : BlackPiece, IRook
    {
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public override bool MightMove(Board board, int from, int to)
        {
            // Same file or same rank, with every square in between free.
            return base.MightMove(board, from, to)
                && (
                    (Board.File(from) == Board.File(to) || Board.Rank(from) == Board.Rank(to))
                    && board.IsPathClear(from, to)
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
                // A rook leaving a8 (0) clears long castling, one leaving h8 (7) short castling.
                if (from == 0) move.MakeBlackLongCastlingUnavail();
                else if (from == 7) move.MakeBlackShortCastlingUnavail();

                return move;
            }
            return null;
        }
    }

    #endregion
    #region BlackQueen class

    /// <summary>
    /// Represents a black <see cref="IQueen">queen</see>.
    /// </summary>
    public sealed class BlackQueen : BlackPiece, IQueen
    {
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public override bool MightMove(Board board, int from, int to)
        {
            // Rook lines or bishop diagonals, both needing a clear path.
            return base.MightMove(board, from, to)
                && (
                    (Board.File(from) == Board.File(to) || Board.Rank(from) == Board.Rank(to)
                     || Math.Abs(Board.File(from) - Board.File(to)) == Math.Abs(Board.Rank(from) - Board.Rank(to)))
                    && board.IsPathClear(from, to)
                );
        }
    }

    #endregion

    #region BlackPiece class

    /// <summary>
    /// Represents a special type of <see cref="Piece">piece</see>
    /// that can only be black.
    /// </summary>
    public abstract class BlackPiece : Piece
    {
        /// <summary>
        /// Generates a move from one square to another, if possible.
        /// </summary>
        internal override Move GenerateMove(Board board, int from, int to)
        {
            // Plays the move to reject any that leaves the black king in check, then takes it back.
            Move move = base.GenerateMove(board, from, to);

            if (move != null)
            {
                move.Make(board);

                bool result = (board.BlackKingInCheck() == false);

                move.TakeBack(board);

                return (result) ? move : null;
            }
            return null;
        }
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public override bool MightMove(Board board, int from, int to)
        {
            // A real displacement that does not land on another black piece.
            return (from != to && (board[to] is BlackPiece) == false);
        }
    }

    #endregion
}
