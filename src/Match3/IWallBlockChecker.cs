namespace Match3 {
	/// <summary>
	/// Answers whether walls stand between two squares.
	/// </summary>
	public interface IWallBlockChecker {
		bool IsWallBlockingBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition);

		WallModel GetWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition);
	}
}
