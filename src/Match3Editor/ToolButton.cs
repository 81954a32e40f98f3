using UnityEngine;
using UnityEngine.UI;

namespace Match3Editor {
	/// <summary>
	/// A tool of the level editor's panel, showing its sprite, with the limits set for what it
	/// places.
	/// </summary>
	[RequireComponent(typeof(Image))]
	public class ToolButton : MonoBehaviour {
		[SerializeField] ToolData ToolData;

		public DropLimit DropLimit = new DropLimit();
		public ObstacleLimit ObstacleLimit = new ObstacleLimit();

		void Awake() {
			DropLimit.dropType = ToolData.DropType;
			ObstacleLimit.obstacleType = ToolData.ObstacleType;
		}

		public ToolData GetToolData() {
			return ToolData;
		}

		public Sprite GetSprite() {
			return GetComponent<Image>().sprite;
		}
	}
}
