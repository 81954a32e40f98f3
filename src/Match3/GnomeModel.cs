using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// A gnome on the board: its base square and every square it covers.
	/// </summary>
	public class GnomeModel {
		public SquarePosition basePosition;
		public GnomeType type;
		public List<SquarePosition> templatePositions = new List<SquarePosition>();
	}
}
