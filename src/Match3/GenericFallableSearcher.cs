using UnityEngine;

namespace Match3 {
	/// <summary>
	/// A piece falls straight down when it can. When the square below can never take it, it slides
	/// down to a side, left or right at random, into a square that nothing reaches from above.
	/// </summary>
	public class GenericFallableSearcher : IFallableSearcher {
		private IFallabilityChecker fallabilityChecker;
		private IMovableSearcher movableSearcher;

		public GenericFallableSearcher(IFallabilityChecker fallabilityChecker) {
			this.fallabilityChecker = fallabilityChecker;
		}

		public void SetMovableSearcher(IMovableSearcher movableSearcher) {
			this.movableSearcher = movableSearcher;
		}

		public SquareModel FindFallableFor(SquareModel square) {
			SquareModel below = BoardManager.Instance.GetSquare(square.pos + SquarePosition.Down);
			if (fallabilityChecker.IsFallable(below, square)) {
				return below;
			}
			// A square below that is locked while it empties or fills may take the piece later; the
			// piece waits.
			if (below.type != SquareType.None && below.IsEmpty() && !WallManager.Instance.IsWallBlockingBetween(square.pos, below.pos)) {
				return null;
			}
			SquarePosition first = SquarePosition.BottomLeft;
			SquarePosition second = SquarePosition.BottomRight;
			if (Random.Range(0, 2) == 0) {
				first = SquarePosition.BottomRight;
				second = SquarePosition.BottomLeft;
			}
			foreach (SquarePosition side in new[] { first, second }) {
				SquareModel target = BoardManager.Instance.GetSquare(square.pos + side);
				if (fallabilityChecker.IsFallable(target, square) && movableSearcher.FindMovableFor(target.pos) == null) {
					return target;
				}
			}
			return null;
		}
	}
}
