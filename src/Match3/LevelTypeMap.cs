using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// The levels of one type, in level order.
	/// </summary>
	public class LevelTypeMap {
		public SortedDictionary<int, LevelListByTestGroup> map = new SortedDictionary<int, LevelListByTestGroup>();
	}
}
