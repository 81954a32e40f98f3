using UnityEngine;
using UnityEngine.UI;

namespace Match3 {
	/// <summary>
	/// Shows the number of the level on the board, in the debug panel.
	/// </summary>
	public class LevelNameView : MonoBehaviour {
		public Text levelText;

		public void Set(string levelName) {
			levelText.text = levelName;
		}
	}
}
