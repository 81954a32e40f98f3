namespace Match3 {
	/// <summary>
	/// Outlines the jam on the board.
	/// </summary>
	public class JamBordersController : ObstacleBordersController {
		protected override bool IsCovered(SquarePosition position) {
			return HasObstacle(position, o => o.type == ObstacleType.Jam1);
		}
	}
}
