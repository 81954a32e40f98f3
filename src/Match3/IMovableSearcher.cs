namespace Match3 {
	/// <summary>
	/// Finds the square whose piece should fill an empty square: from above, or sliding in from the
	/// side.
	/// </summary>
	public interface IMovableSearcher {
		SquareModel FindMovableFor(SquarePosition position);
		SquareModel FindSideFallMovableFor(SquarePosition position);
	}
}
