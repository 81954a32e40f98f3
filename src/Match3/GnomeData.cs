/*
 * Serializable grid position and gnome type; ToString formats x=2, y=5 as "[2,5] " followed by the
 * type name.
 */
using UnityEngine;

namespace Match3 {
	[System.Serializable]
	public class GnomeData {
		public int x;
		public int y;
		public GnomeType gnomeType;

		public GnomeData() {
		}

		public GnomeData(int x, int y, GnomeType type) {
			this.x = x;
			this.y = y;
			this.gnomeType = type;
		}

		public override string ToString() {
			return string.Format("[{0},{1}] {2}", x, y, gnomeType.ToString());
		}
	}
}
