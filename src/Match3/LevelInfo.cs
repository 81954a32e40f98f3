using System;

namespace Match3 {
	/// <summary>
	/// A level's entry in the level list (Resources/Levels/LevelList.json); group is a TestGroup
	/// name.
	/// </summary>
	[Serializable]
	public class LevelInfo {
		public int levelNo;
		public LevelType type;
		public string group = "ABCD";
		public LevelDifficultyType difficultyType;
	}
}
