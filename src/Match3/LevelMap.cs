/*
 * Sorts a level list into one map per level type, each holding one group per level number.
 */
using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// The levels of the level list by type, then by number.
	/// </summary>
	public class LevelMap {
		private Dictionary<LevelType, LevelTypeMap> maps = new Dictionary<LevelType, LevelTypeMap>();

		public LevelMap(List<LevelInfo> levels) {
			foreach (LevelInfo level in levels) {
				LevelListByTestGroup group;
				// Levels sharing type and number land in one group, in input order.
				if (!Get(level.type).map.TryGetValue(level.levelNo, out group)) {
					group = new LevelListByTestGroup();
					Get(level.type).map.Add(level.levelNo, group);
				}
				group.list.Add(level);
			}
		}

		/// <summary>
		/// Never returns null: an unseen type gets an empty map that stays in maps.
		/// </summary>
		public LevelTypeMap Get(LevelType type) {
			LevelTypeMap typeMap;
			if (!maps.TryGetValue(type, out typeMap)) {
				typeMap = new LevelTypeMap();
				maps.Add(type, typeMap);
			}
			return typeMap;
		}
	}
}
