using System;
using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// What a generator gives, in turn: each spawn takes the next item, starting over after the
	/// last.
	/// </summary>
	[Serializable]
	public class SpawnPatternModel {
		public List<SpawnPatternItem> patternItems = new List<SpawnPatternItem>();

		private int nextIndex;

		public SpawnPatternItem Next() {
			SpawnPatternItem item = patternItems[nextIndex];
			nextIndex = (nextIndex + 1) % patternItems.Count;
			return item;
		}
	}
}
