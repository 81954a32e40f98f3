using UnityEngine;

namespace Match3Editor {
	/// <summary>
	/// Where the level editor's parts find each other.
	/// </summary>
	public class ServiceLocator : MonoBehaviour {
		public static ServiceLocator Instance;

		public ToolManager ToolManager;

		void Awake() {
			Instance = this;
		}
	}
}
