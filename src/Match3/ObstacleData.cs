/*
 * Serializable holder of one obstacle type; the empty constructor leaves the default.
 */
using System;

namespace Match3 {
	[Serializable]
	public class ObstacleData {
		public ObstacleType obstacleType;

		public ObstacleData() {
		}

		public ObstacleData(ObstacleType type) {
			obstacleType = type;
		}
	}
}
