namespace Match3 {
	/// <summary>
	/// Master levels are the ones players get; Test levels are tried out by the designers.
	/// </summary>
	public enum LevelType {
		Master,
		Test
	}
}
