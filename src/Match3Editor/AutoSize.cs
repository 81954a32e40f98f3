/*
 * Keeps this RectTransform 85 units larger than Target in both dimensions every frame, and scales
 * it by one percent per scroll unit. Inc caps the scale at 1 and Dec floors it at 0.4.
 */
using UnityEngine;

namespace Match3Editor {
	public class AutoSize : MonoBehaviour {
		[SerializeField] RectTransform Target;
		private RectTransform rectTransform;

		void Start() {
			rectTransform = transform as RectTransform;
		}

		void Update() {
			rectTransform.sizeDelta = Target.sizeDelta + new Vector2(85, 85);
		}

		public void Inc(float scrollAmount) {
			rectTransform.localScale = rectTransform.localScale + Vector3.one * scrollAmount / 100;
			if (rectTransform.localScale.x > 1) {
				rectTransform.localScale = Vector3.one;
			}
		}

		public void Dec(float scrollAmount) {
			// Dec also adds, so it expects a negative amount; for example, scale 0.5 with -20
			// gives 0.3, which is raised to 0.4.
			rectTransform.localScale = rectTransform.localScale + Vector3.one * scrollAmount / 100;
			if (rectTransform.localScale.x < 0.4f) {
				rectTransform.localScale = Vector3.one * 0.4f;
			}
		}
	}
}
