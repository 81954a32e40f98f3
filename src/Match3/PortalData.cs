using System;

namespace Match3 {
	/// <summary>
	/// A portal in level data: a piece at the bottom of the entry square comes out at the top of
	/// the exit square.
	/// </summary>
	[Serializable]
	public class PortalData {
		public int inCol;
		public int inRow;
		public int outCol;
		public int outRow;
	}
}
