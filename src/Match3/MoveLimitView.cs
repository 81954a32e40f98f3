using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Match3 {
	/// <summary>
	/// The moves left on the board's HUD.
	/// </summary>
	public class MoveLimitView : MonoBehaviour {
		public Text movesText;

		public void UpdateMoveLimitView() {
			movesText.text = LimitManager.Instance.GetRemainingMoves().ToString();
		}

		/// <summary>
		/// A short punch of the counter when moves are added or spent in the bonus phase.
		/// </summary>
		public void Shake() {
			UpdateMoveLimitView();
			transform.localScale = Vector3.one;
			DOTween.Sequence()
				.Append(transform.DOScale(1.2f, 0.1f))
				.Append(transform.DOScale(1f, 0.1f));
		}
	}
}
