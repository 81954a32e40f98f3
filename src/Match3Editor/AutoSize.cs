using UnityEngine;

namespace Match3Editor {
	public class AutoSize : MonoBehaviour {
		[SerializeField] RectTransform Target;
		private RectTransform transform;

		void Start() {
			transform = base.transform as RectTransform;
		}

		void Update() {
			// Padding is kept at 85 units per axis beyond the target on every frame.
			transform.sizeDelta = Target.sizeDelta + new Vector2(85, 85);
		}

		public void Inc(float scrollAmount) {
			// Scale grows by scrollAmount divided by 100 and is capped at 1. A scroll of 10 adds
			// 0.1.
			transform.localScale = transform.localScale + Vector3.one * scrollAmount / 100;
			if (transform.localScale.x > 1) {
				transform.localScale = Vector3.one;
			}
		}

		public void Dec(float scrollAmount) {
			// The sum is taken as-is, so callers pass a negative amount to shrink. The minimum is
			// 0.4.
			transform.localScale = transform.localScale + Vector3.one * scrollAmount / 100;
			if (transform.localScale.x < 0.4f) {
				transform.localScale = Vector3.one * 0.4f;
			}
		}
	}
}
