using UnityEngine;

namespace Match3Editor {
	/// <summary>
	/// The level editor's tool settings.
	/// </summary>
	public class ToolManager : MonoBehaviour {
		/// <summary>
		/// Shown for a tool that has no button.
		/// </summary>
		public Sprite DefaultAlphaSprite;
	}
}
