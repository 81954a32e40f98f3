namespace Match3 {
	/// <summary>
	/// Outlines the honey on the board.
	/// </summary>
	public class HoneyBordersController : ObstacleBordersController {
		protected override bool IsCovered(SquarePosition position) {
			return HasObstacle(position, o => ObstacleManager.Instance.IsHoney(o.type));
		}
	}
}
