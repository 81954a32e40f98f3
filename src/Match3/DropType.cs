namespace Match3 {
	/// <summary>
	/// RandomColor is only a request: the drop manager draws a colour from the level's drop set.
	/// </summary>
	public enum DropType {
		None,
		RandomColor,
		Color1,
		Color2,
		Color3,
		Color4,
		Color5,
		Color6,
		CookieAnimal1,
		CookieAnimal2,
		CookieAnimal3,
		Bomb,
		FireworkHorizontal,
		FireworkVertical,
		Rainbow,
		Plane,
		Almond
	}
}
