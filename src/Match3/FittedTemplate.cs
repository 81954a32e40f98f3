namespace Match3 {
	/// <summary>
	/// A template placed on the board: its cell offsetPosition lies on the searched square.
	/// </summary>
	public class FittedTemplate {
		public MatchTemplate template;
		public SquarePosition offsetPosition;
	}
}
