namespace Match3 {
	/// <summary>
	/// A square's piece may move when it is on the board and nothing pins it. It is blocked below
	/// when the square under it is off the board, a hole, taken or behind a wall.
	/// </summary>
	public class GenericMovabilityChecker : IMovabiltyChecker {
		private IFallabilityChecker fallabilityChecker;

		public GenericMovabilityChecker(IFallabilityChecker fallabilityChecker) {
			this.fallabilityChecker = fallabilityChecker;
		}

		public bool IsMovable(SquareModel square) {
			return square.type != SquareType.None && square.CanMove();
		}

		/// <summary>
		/// An empty square below that is only locked for now does not block: it can still take the
		/// piece once it is free.
		/// </summary>
		public bool IsBlockedBelow(SquareModel square) {
			SquareModel below = BoardManager.Instance.GetSquare(square.pos + SquarePosition.Down);
			return !fallabilityChecker.IsFallable(below, square) && !(below.type != SquareType.None && below.IsEmpty() && BoardManager.Instance.IsLocked(below.pos));
		}
	}
}
