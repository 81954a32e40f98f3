namespace Match3 {
	/// <summary>
	/// The player's test group; ABCD marks content shown to every group.
	/// </summary>
	public enum TestGroup {
		A,
		B,
		C,
		D,
		ABCD
	}
}
