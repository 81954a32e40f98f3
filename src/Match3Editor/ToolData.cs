using System;
using Match3;

namespace Match3Editor {
	/// <summary>
	/// What a tool of the level editor places: a drop, an obstacle, or both. Equal by value.
	/// </summary>
	[Serializable]
	public struct ToolData {
		public DropType DropType;
		public ObstacleType ObstacleType;
	}
}
