using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// A shape of equal drops, as cell offsets from its first cell. A higher priority wins when
	/// shapes overlap.
	/// </summary>
	public class MatchTemplate {
		public List<SquarePosition> positions = new List<SquarePosition>();
		public int priority;

		public MatchTemplate(int priority, params SquarePosition[] positions) {
			this.priority = priority;
			this.positions.AddRange(positions);
		}
	}
}
