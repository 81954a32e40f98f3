using System;
using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// One cell in a level file: its type, its starting drop (none means a random colour) and the
	/// obstacles on it, walls included.
	/// </summary>
	[Serializable]
	public class SquareData {
		public SquareType squareType = SquareType.Base;
		public DropData drop;
		public List<ObstacleData> obstacles = new List<ObstacleData>();
		public bool isExitPoint;
		public bool isSpawnPoint;
		/// <summary>
		/// What the square gives when it is a generator; null for other squares.
		/// </summary>
		public SpawnPatternModel spawnPattern;
	}
}
