#region Using directives

using System;

#endregion

namespace Rensavia.Chess.Model
{
    #region WhiteBishop class

    /// <summary>
    /// Represents a white <see cref="IBishop">bishop</see>.
    /// </summary>
    public sealed class WhiteBishop : WhitePiece, IBishop
    {
        /// <summary>
        /// Creates a new white <see cref="IBishop">bishop</see>.
        /// </summary>
        public WhiteBishop()
        {

        }
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        /// <param name="board">The <see cref="Board"/> being analyzed.</param>
        /// <param name="from">The square from which the piece is moving.</param>
        /// <param name="to">The square to which the piece is moving.</param>
        /// <returns>
        /// true if the current piece might move from the square from to the square to;
        /// otherwise, false.
        /// </returns>
        public override bool MightMove(Board board, int from, int to)
        {
            // Equal file and rank distances mean a diagonal, e.g. 3 files and 3 ranks. The squares
            // in between must be empty.
            return base.MightMove(board, from, to)
                && (
                    Math.Abs(Board.File(from) - Board.File(to)) == Math.Abs(Board.Rank(from) - Board.Rank(to))
                    && board.IsPathClear(from, to)
                );
        }
    }

    #endregion
    #region WhiteKnight class

    /// <summary>
    /// Represents a white <see cref="IKnight">knight</see>.
    /// </summary>
    public sealed class WhiteKnight : WhitePiece, IKnight
    {
        /// <summary>
        /// Creates a new white <see cref="IKnight">knight</see>.
        /// </summary>
        public WhiteKnight()
        {

        }
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        /// <param name="board">The <see cref="Board"/> being analyzed.</param>
        /// <param name="from">The square from which the piece is moving.</param>
        /// <param name="to">The square to which the piece is moving.</param>
        /// <returns>
        /// true if the current piece might move from the square from to the square to;
        /// otherwise, false.
        /// </returns>
        public override bool MightMove(Board board, int from, int to)
        {
            // Only file and rank distances of 1 and 2 pass. For example, 1 file plus 2 ranks sums
            // to 3. 3 files plus 0 ranks also sums to 3, but the two inequality tests exclude it.
            return base.MightMove(board, from, to)
                && (
                    Board.File(from) != Board.File(to)
                    && Board.Rank(from) != Board.Rank(to)
                    && Math.Abs(Board.File(from) - Board.File(to)) + Math.Abs(Board.Rank(from) - Board.Rank(to)) == 3
                );
        }
    }

    #endregion
    #region WhiteRook class

    /// <summary>
    /// Represents a white <see cref="IRook">rook</see>.
    /// </summary>
    public sealed class WhiteRook : WhitePiece, IRook
    {
        /// <summary>
        /// Creates a new white <see cref="IRook">rook</see>.
        /// </summary>
        public WhiteRook()
        {

        }
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        /// <param name="board">The <see cref="Board"/> being analyzed.</param>
        /// <param name="from">The square from which the piece is moving.</param>
        /// <param name="to">The square to which the piece is moving.</param>
        /// <returns>
        /// true if the current piece might move from the square from to the square to;
        /// otherwise, false.
        /// </returns>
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
        /// <param name="board">The <see cref="Board"/> being analyzed.</param>
        /// <param name="from">The square from which the piece is moving.</param>
        /// <param name="to">The square to which the piece is moving.</param>
        /// <returns>
        /// A <see cref="Move"/> object representing the move being made,
        /// or null if the move is illegal.
        /// </returns>
        internal override Move GenerateMove(Board board, int from, int to)
        {
            Move move = base.GenerateMove(board, from, to);

            if (move != null)
            {
                // Castling rights are dropped only on a move that already passed the king-safety
                // test. A rook leaving square 56 clears long castling, and one leaving 63 clears
                // short castling.
                if (from == 56) move.MakeWhiteLongCastlingUnavail();
                else if (from == 63) move.MakeWhiteShortCastlingUnavail();

                return move;
            }
            return null;
        }
    }

    #endregion
    #region WhiteQueen class

    /// <summary>
    /// Represents a white <see cref="IQueen">queen</see>.
    /// </summary>
    public sealed class WhiteQueen : WhitePiece, IQueen
    {
        /// <summary>
        /// Creates a new white <see cref="IQueen">queen</see>.
        /// </summary>
        public WhiteQueen()
        {

        }
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        /// <param name="board">The <see cref="Board"/> being analyzed.</param>
        /// <param name="from">The square from which the piece is moving.</param>
        /// <param name="to">The square to which the piece is moving.</param>
        /// <returns>
        /// true if the current piece might move from the square from to the square to;
        /// otherwise, false.
        /// </returns>
        public override bool MightMove(Board board, int from, int to)
        {
            // Accepts rook lines or bishop diagonals, both needing a clear path.
            return base.MightMove(board, from, to)
                && (
                    (Board.File(from) == Board.File(to) || Board.Rank(from) == Board.Rank(to)
                     || Math.Abs(Board.File(from) - Board.File(to)) == Math.Abs(Board.Rank(from) - Board.Rank(to)))
                    && board.IsPathClear(from, to)
                );

        }
    }

    #endregion

    #region WhitePiece class

    /// <summary>
    /// Represents a special type of <see cref="Piece">piece</see>
    /// that can only be white.
    /// </summary>
    public abstract class WhitePiece : Piece
    {
        /// <summary>
        /// Generates a move from one square to another, if possible.
        /// </summary>
        /// <param name="board">The <see cref="Board"/> being analyzed.</param>
        /// <param name="from">The square from which the piece is moving.</param>
        /// <param name="to">The square to which the piece is moving.</param>
        /// <returns>
        /// A <see cref="Move"/> object representing the move being made,
        /// or null if the move is illegal.
        /// </returns>
        internal override Move GenerateMove(Board board, int from, int to)
        {
            // Base checks the geometry; this layer then plays the move on the board to reject any
            // move that leaves the white king in check.
            Move move = base.GenerateMove(board, from, to);

            if (move != null)
            {
                move.Make(board);

                // The check must be read while the move is applied. TakeBack must run before
                // returning so the caller's board is unchanged whichever way the test goes.
                bool result = (board.WhiteKingInCheck() == false);

                move.TakeBack(board);

                return (result) ? move : null;
            }
            return null;
        }
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        /// <param name="board">The <see cref="Board"/> being analyzed.</param>
        /// <param name="from">The square from which the piece is moving.</param>
        /// <param name="to">The square to which the piece is moving.</param>
        /// <returns>
        /// true if the current piece might move from the square from to the square to;
        /// otherwise, false.
        /// </returns>
        public override bool MightMove(Board board, int from, int to)
        {
            // Every white move needs a real displacement and must not land on another white piece.
            // Squares holding black pieces pass here as captures.
            return (from != to && (board[to] is WhitePiece) == false);
        }
    }

    #endregion
}
