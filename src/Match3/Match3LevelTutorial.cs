using System;
using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// The moves a level teaches, in order, with the text shown while they are awaited.
	/// </summary>
	[Serializable]
	public class Match3LevelTutorial {
		public int levelNo;
		public string textKey;
		public List<Match3TutorialStep> steps = new List<Match3TutorialStep>();
	}
}
