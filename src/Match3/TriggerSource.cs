namespace Match3 {
	/// <summary>
	/// What hit a cell: a drop destroyed next to it, a power-up blast on it, or the hammer booster.
	/// </summary>
	public enum TriggerSource {
		DropDestroy,
		PowerUp,
		Hammer
	}
}
