using System;
using System.Collections.Generic;

namespace Match3Editor {
	/// <summary>
	/// The drop and obstacle limits a level sets.
	/// </summary>
	[Serializable]
	public class LimitData {
		public List<DropLimit> dropLimits = new List<DropLimit>();
		public List<ObstacleLimit> obstacleLimits = new List<ObstacleLimit>();
	}
}
