using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Finds what fills an empty square: the first piece above it past any empty squares, or the
	/// spawn point that tops its column. Side falls come from a diagonal neighbour above, left or
	/// right at random.
	/// </summary>
	public class RandomDepthMovableSearcher : IMovableSearcher {
		private IFallabilityChecker fallabilityChecker;
		private IMovabiltyChecker movabilityChecker;

		public RandomDepthMovableSearcher(IFallabilityChecker fallabilityChecker, IMovabiltyChecker movabilityChecker) {
			this.fallabilityChecker = fallabilityChecker;
			this.movabilityChecker = movabilityChecker;
		}

		/// <summary>
		/// Null when the square is taken, or when a hole, a wall or a pinned piece stands above it
		/// before any piece or spawn point.
		/// </summary>
		public SquareModel FindMovableFor(SquarePosition position) {
			SquareModel current = BoardManager.Instance.GetSquare(position);
			if (current.type == SquareType.None || !current.IsEmpty()) {
				return null;
			}
			while (true) {
				if (SpawnManager.Instance.IsSpawnPoint(current.pos)) {
					return current;
				}
				SquareModel above = BoardManager.Instance.GetSquare(current.pos + SquarePosition.Up);
				if (above.type == SquareType.None || WallManager.Instance.IsWallBlockingBetween(current.pos, above.pos)) {
					return null;
				}
				if (!above.IsEmpty()) {
					return movabilityChecker.IsMovable(above) ? above : null;
				}
				current = above;
			}
		}

		/// <summary>
		/// A diagonal neighbour above whose piece is free, cannot drop straight down and may fall
		/// into the square.
		/// </summary>
		public SquareModel FindSideFallMovableFor(SquarePosition position) {
			SquareModel target = BoardManager.Instance.GetSquare(position);
			SquarePosition first = SquarePosition.TopLeft;
			SquarePosition second = SquarePosition.TopRight;
			if (Random.Range(0, 2) == 0) {
				first = SquarePosition.TopRight;
				second = SquarePosition.TopLeft;
			}
			foreach (SquarePosition side in new[] { first, second }) {
				SquareModel source = BoardManager.Instance.GetSquare(position + side);
				if (movabilityChecker.IsMovable(source)
					&& !BoardManager.Instance.IsLocked(source.pos)
					&& movabilityChecker.IsBlockedBelow(source)
					&& fallabilityChecker.IsFallable(target, source)) {
					return source;
				}
			}
			return null;
		}
	}
}
