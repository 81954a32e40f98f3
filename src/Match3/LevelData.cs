using System;
using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// A level as its data file stores it (Resources/Levels/&lt;type&gt;/&lt;levelNo&gt;.json).
	/// squares go row by row from the bottom left: index = row * width + col; squares left out
	/// are plain cells with a random colour. Without a dropSet the default set is used.
	/// </summary>
	[Serializable]
	public class LevelData {
		public int width;
		public int height;
		public int moveLimit;
		public DropSet dropSet;
		public List<TargetData> targets = new List<TargetData>();
		public List<SquareData> squares = new List<SquareData>();
		public List<GnomeData> gnomes = new List<GnomeData>();
		public List<PortalData> portals = new List<PortalData>();
	}
}
