using System;

namespace Match3 {
	/// <summary>
	/// One out-of-moves offer of the "OutOfMovesOffers" collection: its price in coins, the moves and
	/// power-ups it gives, the order it is offered in, from which level and to which test groups.
	/// </summary>
	[Serializable]
	public class OutOfMovesOfferInfo {
		public int id;
		public int order;
		public int minLevel;
		public int coinPrice;
		public int moveAmount;
		public int planeAmount;
		public int bombAmount;
		public int rainbowAmount;
		public int fireworkAmount;
		public bool testGroupA;
		public bool testGroupB;
		public bool testGroupC;
	}
}
