/*
 * Kinds of board square; None squares get no background view.
 */
namespace Match3 {
	public enum SquareType {
		None,
		Base,
		Undefined
	}
}
