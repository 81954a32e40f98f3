/*
 * Implements the wall checker for a board with no walls: no pair of squares is ever blocked, and
 * there is never a wall model.
 */
namespace Match3 {
	public class NullWallBlockChecker : IWallBlockChecker {
		public bool IsWallBlockingBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition) {
			return false;
		}

		public WallModel GetWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition) {
			return null;
		}
	}
}
