using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// The loaded board: a square for every position of width x height (holes are of type None),
	/// and the gnomes.
	/// </summary>
	public class LevelModel {
		public int width;
		public int height;
		public Dictionary<SquarePosition, SquareModel> squares = new Dictionary<SquarePosition, SquareModel>();
		public List<GnomeModel> gnomes = new List<GnomeModel>();
	}
}
