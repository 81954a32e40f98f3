namespace Match3 {
	/// <summary>
	/// Finds the square a piece falls into, if any.
	/// </summary>
	public interface IFallableSearcher {
		SquareModel FindFallableFor(SquareModel square);
		void SetMovableSearcher(IMovableSearcher movableSearcher);
	}
}
