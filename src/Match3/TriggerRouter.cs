namespace Match3 {
	/// <summary>
	/// Passes a hit on to what lies on a square: the obstacle on top, or else the gnome ice under
	/// the drop.
	/// </summary>
	public static class TriggerRouter {
		public static void Trigger(SquarePosition position, TriggerSource source) {
			if (!ObstacleManager.Instance.DecreaseObstacleDurability(position, source)) {
				GnomeManager.Instance.DecreaseIceDurability(position, source);
			}
		}

		/// <summary>
		/// A drop destroyed next to obstacles wears down those on the four neighbouring squares.
		/// </summary>
		public static void TriggerAround(SquarePosition position, TriggerSource source) {
			foreach (SquarePosition direction in new[] { SquarePosition.Up, SquarePosition.Down, SquarePosition.Left, SquarePosition.Right }) {
				ObstacleManager.Instance.DecreaseObstacleDurability(position + direction, source);
			}
		}
	}
}
