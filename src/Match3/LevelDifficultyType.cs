/*
 * The two difficulty kinds a level is marked with.
 */
namespace Match3 {
	public enum LevelDifficultyType {
		NormalLevel,
		HardLevel
	}
}
