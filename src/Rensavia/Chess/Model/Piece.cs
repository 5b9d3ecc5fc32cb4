namespace Rensavia.Chess.Model
{
    #region Piece class

    /// <summary>
    /// A chess piece. Pieces hold no state, so one instance may stand on many boards.
    /// </summary>
    public abstract class Piece
    {
        /// <summary>true for a <see cref="WhitePiece"/>.</summary>
        public readonly bool IsWhite;
        /// <summary>The type letter: 'p', 'N', 'B', 'R', 'Q' or 'K'.</summary>
        public readonly char Letter;

        /// <summary>
        /// Reads colour and type off the concrete class.
        /// </summary>
        protected Piece()
        {
            IsWhite = this is WhitePiece;
            Letter = this is IPawn ? 'p' : this is IKnight ? 'N' : this is IBishop ? 'B'
                : this is IRook ? 'R' : this is IQueen ? 'Q' : 'K';
        }
        /// <summary>
        /// Determines whether the current piece might move from one square to another.
        /// </summary>
        public abstract bool MightMove(Board board, int from, int to);
        /// <summary>
        /// Generates a move from one square to another: a new <see cref="Move"/> when
        /// <see cref="MightMove"/> holds, else null.
        /// </summary>
        internal virtual Move GenerateMove(Board board, int from, int to)
        {
            return MightMove(board, from, to) ? new Move(board, from, to) : null;
        }
    }

    #endregion
}
