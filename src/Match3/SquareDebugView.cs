using UnityEngine;

namespace Match3 {
	/// <summary>
	/// While enabled, writes over the square its position and whether it is locked ("L"), empty
	/// ("E") or unstable ("U").
	/// </summary>
	public class SquareDebugView : MonoBehaviour {
		public SquareView squareView;
		public TextMesh text;

		private void OnEnable() {
			text.gameObject.SetActive(true);
		}

		private void OnDisable() {
			text.gameObject.SetActive(false);
		}

		private void Update() {
			SquareModel square = squareView.square;
			text.text = square.pos.ToString()
				+ (BoardManager.Instance.IsLocked(square.pos) ? " L" : "")
				+ (square.IsEmpty() ? " E" : (square.container.stable ? "" : " U"));
		}
	}
}
