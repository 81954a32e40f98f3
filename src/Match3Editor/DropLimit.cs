using System;
using Match3;

namespace Match3Editor {
	/// <summary>
	/// How many drops of one type a level may have on the board at once; 0 means no limit.
	/// </summary>
	[Serializable]
	public class DropLimit {
		public DropType dropType;
		public int limit;

		public bool IsDefault() {
			return limit == 0;
		}

		public void Clear() {
			limit = 0;
		}
	}
}
