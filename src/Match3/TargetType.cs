namespace Match3 {
	/// <summary>
	/// A level goal: power-ups to use, obstacles to clear (each family counts its last stage),
	/// drops to collect, gnomes to free.
	/// </summary>
	public enum TargetType {
		None,
		Bomb,
		Firework,
		Rainbow,
		Plane,
		Box,
		Biscuit,
		Chain,
		Barrel,
		Stone,
		Candle,
		Coconut,
		IceCube,
		Breadster,
		Honey,
		IceCream,
		Jam,
		Color1,
		Color2,
		Color3,
		Color4,
		Color5,
		Color6,
		CookieAnimal,
		Almond,
		Gnome
	}
}
