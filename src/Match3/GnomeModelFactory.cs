namespace Match3 {
	public class GnomeModelFactory {
		/// <summary>
		/// The covered squares start with the base square, then its right or upper neighbour.
		/// </summary>
		public static GnomeModel Create(SquarePosition position, GnomeType gnomeType) {
			GnomeModel model = new GnomeModel();
			model.basePosition = position;
			model.type = gnomeType;
			model.templatePositions.Add(position);
			if (gnomeType == GnomeType.Horizontal) {
				model.templatePositions.Add(position + SquarePosition.Right);
			} else if (gnomeType == GnomeType.Vertical) {
				model.templatePositions.Add(position + SquarePosition.Up);
			}
			return model;
		}
	}
}
