/*
 * Describes one wall by the two squares it separates and its durability.
 */
namespace Match3 {
	public class WallModel {
		public SquarePosition primaryPosition;
		public SquarePosition secondaryPosition;
		public int durability;
	}
}
