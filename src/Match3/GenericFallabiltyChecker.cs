namespace Match3 {
	/// <summary>
	/// A piece may fall into a board square that is empty and not locked, when it may move and no
	/// wall stands between the two squares.
	/// </summary>
	public class GenericFallabiltyChecker : IFallabilityChecker {
		public bool IsFallable(SquareModel to, SquareModel from) {
			return to.type != SquareType.None
				&& to.IsEmpty()
				&& !BoardManager.Instance.IsLocked(to.pos)
				&& from.CanMove()
				&& !WallManager.Instance.IsWallBlockingBetween(from.pos, to.pos);
		}
	}
}
