using System;

namespace Match3 {
	/// <summary>
	/// One piece a generator gives: a drop (RandomColor for a colour of the level's drop set), an
	/// obstacle, or a drop under an obstacle.
	/// </summary>
	[Serializable]
	public class SpawnPatternItem {
		public DropType dropType;
		public ObstacleType obstacleType;
	}
}
