using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The level tutorials, read from the "Match3Tutorials" collection.
	/// </summary>
	public class Match3TutorialCollection : ScriptableObject {
		public List<Match3LevelTutorial> tutorials = new List<Match3LevelTutorial>();
	}
}
