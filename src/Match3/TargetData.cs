using System;

namespace Match3 {
	/// <summary>
	/// One goal of a level as the level data stores it, e.g. {"type":"Color1","goal":20}.
	/// </summary>
	[Serializable]
	public class TargetData {
		public TargetType type;
		public int goal;
	}
}
