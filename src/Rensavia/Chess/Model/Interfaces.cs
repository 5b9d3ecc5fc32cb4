namespace Rensavia.Chess.Model
{
    #region Piece type interfaces

    /// <summary>Marks a bishop.</summary>
    public interface IBishop { }
    /// <summary>Marks a knight.</summary>
    public interface IKnight { }
    /// <summary>Marks a rook.</summary>
    public interface IRook { }
    /// <summary>Marks a queen.</summary>
    public interface IQueen { }
    /// <summary>Marks a king.</summary>
    public interface IKing { }
    /// <summary>Marks a pawn.</summary>
    public interface IPawn { }

    #endregion
}
