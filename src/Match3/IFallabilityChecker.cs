namespace Match3 {
	/// <summary>
	/// Whether what sits on one square may fall into another.
	/// </summary>
	public interface IFallabilityChecker {
		bool IsFallable(SquareModel to, SquareModel from);
	}
}
