#region Using directives

using System;

#endregion

namespace Rensavia.Chess.Model
{
    #region Move class

    /// <summary>
    /// A move that can be made on a <see cref="Board"/> and taken back, restoring it exactly.
    /// </summary>
    public sealed class Move
    {
        /// <summary>The squares the piece moves from and to.</summary>
        public readonly int From, To;
        /// <summary>The moving piece.</summary>
        public readonly Piece Piece;
        /// <summary>The captured piece (null for none) and the square it stood on.</summary>
        public readonly Piece Captured;
        public readonly int CapturedSquare;
        private readonly int rookFrom = -1, rookTo = -1;
        private readonly int enPassantAfter = -1;
        // Castling rights this move drops: white long, white short, black long, black short.
        private bool dropWL, dropWS, dropBL, dropBS;
        // Board state saved by Make for TakeBack.
        private bool savedWL, savedWS, savedBL, savedBS;
        private int savedEnPassant;

        /// <summary>
        /// Reads capture, en passant, castling rook and promotion off the board as it is now.
        /// </summary>
        internal Move(Board board, int from, int to)
        {
            From = from;
            To = to;
            Piece = board[from];
            CapturedSquare = to;
            if (Piece.Letter == 'p')
            {
                // A diagonal step to the empty en-passant square takes the pawn beside.
                if (board[to] == null && to == board.EnPassantSquare && Board.File(from) != Board.File(to))
                    CapturedSquare = Board.Rank(from) * 8 + Board.File(to);
                if (Math.Abs(to - from) == 16) enPassantAfter = (from + to) / 2;
                if (Board.Rank(to) == 0) Promotion = new WhiteQueen();
                else if (Board.Rank(to) == 7) Promotion = new BlackQueen();
            }
            else if (Piece.Letter == 'K' && Math.Abs(to - from) == 2)
            {
                rookFrom = (to > from) ? from + 3 : from - 4;
                rookTo = (from + to) / 2;
            }
            Captured = board[CapturedSquare];
            // Taking a rook on its home square drops that side's castling right.
            if (Captured != null && Captured.Letter == 'R')
            {
                if (to == 0) dropBL = true;
                else if (to == 7) dropBS = true;
                else if (to == 56) dropWL = true;
                else if (to == 63) dropWS = true;
            }
        }
        /// <summary>The piece a pawn promotes to (a queen by default), or null.</summary>
        public Piece Promotion { get; set; }

        /// <summary>The move drops white's long castling right.</summary>
        public void MakeWhiteLongCastlingUnavail() { dropWL = true; }
        /// <summary>The move drops white's short castling right.</summary>
        public void MakeWhiteShortCastlingUnavail() { dropWS = true; }
        /// <summary>The move drops black's long castling right.</summary>
        public void MakeBlackLongCastlingUnavail() { dropBL = true; }
        /// <summary>The move drops black's short castling right.</summary>
        public void MakeBlackShortCastlingUnavail() { dropBS = true; }

        /// <summary>
        /// Plays the move on the board.
        /// </summary>
        public void Make(Board board)
        {
            savedWL = board.WhiteLongCastling;
            savedWS = board.WhiteShortCastling;
            savedBL = board.BlackLongCastling;
            savedBS = board.BlackShortCastling;
            savedEnPassant = board.EnPassantSquare;

            board[CapturedSquare] = null;
            board[From] = null;
            board[To] = Promotion ?? Piece;
            if (rookFrom >= 0)
            {
                board[rookTo] = board[rookFrom];
                board[rookFrom] = null;
            }
            if (dropWL) board.WhiteLongCastling = false;
            if (dropWS) board.WhiteShortCastling = false;
            if (dropBL) board.BlackLongCastling = false;
            if (dropBS) board.BlackShortCastling = false;
            board.EnPassantSquare = enPassantAfter;
        }
        /// <summary>
        /// Takes the move back, restoring the board as it was before <see cref="Make"/>.
        /// </summary>
        public void TakeBack(Board board)
        {
            if (rookFrom >= 0)
            {
                board[rookFrom] = board[rookTo];
                board[rookTo] = null;
            }
            board[To] = null;
            board[CapturedSquare] = Captured;
            board[From] = Piece;

            board.WhiteLongCastling = savedWL;
            board.WhiteShortCastling = savedWS;
            board.BlackLongCastling = savedBL;
            board.BlackShortCastling = savedBS;
            board.EnPassantSquare = savedEnPassant;
        }
    }

    #endregion
}
