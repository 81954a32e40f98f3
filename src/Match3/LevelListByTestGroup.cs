using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// The variants of one level number, one per test group.
	/// </summary>
	public class LevelListByTestGroup {
		public List<LevelInfo> list = new List<LevelInfo>();

		/// <summary>
		/// The variant for the group, else the one for every group (ABCD), else the first.
		/// </summary>
		public LevelInfo Get(TestGroup group) {
			LevelInfo info = list.Find(l => l.group == group.ToString());
			if (info == null) {
				info = list.Find(l => l.group == TestGroup.ABCD.ToString());
			}
			return info ?? list[0];
		}
	}
}
