namespace Match3 {
	/// <summary>
	/// A goal while the level runs. commits counts pieces already on their way to the goal panel;
	/// they are added to current when they land.
	/// </summary>
	public class TargetModel {
		public TargetType type;
		public int goal;
		public int current;
		public int commits;

		public TargetModel(TargetData data) {
			type = data.type;
			goal = data.goal;
		}

		public bool IsComplete() {
			return current >= goal;
		}

		public bool IsCompleteWithCommits() {
			return current + commits >= goal;
		}
	}
}
