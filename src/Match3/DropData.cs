/*
 * Serializable holder for one drop type; the empty constructor leaves it at the enum default.
 */
using System;

namespace Match3 {
	[Serializable]
	public class DropData {
		public DropType dropType;

		public DropData() {
		}

		public DropData(DropType type) {
			dropType = type;
		}
	}
}
