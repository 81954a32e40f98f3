namespace Match3 {
	/// <summary>
	/// A gnome lies over two squares: across, from its base square to the right, or upright, from
	/// its base square upwards.
	/// </summary>
	public enum GnomeType {
		None,
		Horizontal,
		Vertical
	}
}
