using System;

namespace Match3 {
	/// <summary>
	/// The one move a tutorial step allows: a swap of two squares, or a tap on one square when
	/// both are the same.
	/// </summary>
	[Serializable]
	public class Match3TutorialStep {
		public int col;
		public int row;
		public int targetCol;
		public int targetRow;
	}
}
