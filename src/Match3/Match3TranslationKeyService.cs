namespace Match3 {
	/// <summary>
	/// The localization key of a goal's sentence, e.g. "ui.match3.target.Box.many" for breaking
	/// several boxes and "ui.match3.target.Box.one" for a single one.
	/// </summary>
	public static class Match3TranslationKeyService {
		public static string GetKey(TargetType type, int goal) {
			return "ui.match3.target." + type + (goal == 1 ? ".one" : ".many");
		}
	}
}
