/*
 * Serializable wrapper around a list of out-of-moves offers.
 */
using System;
using System.Collections.Generic;

namespace Match3 {
	[Serializable]
	public class OutOfMovesOfferCollection {
		public List<OutOfMovesOfferInfo> OutOfMovesOffers = new List<OutOfMovesOfferInfo>();
	}
}
