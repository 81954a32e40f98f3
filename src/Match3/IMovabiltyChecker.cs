namespace Match3 {
	/// <summary>
	/// Whether the piece on a square may move, and whether it can never drop straight down.
	/// </summary>
	public interface IMovabiltyChecker {
		bool IsMovable(SquareModel square);
		bool IsBlockedBelow(SquareModel square);
	}
}
