using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Shows the gnome's sprite for its orientation; activeSprite is the one shown, which carries
	/// the animator.
	/// </summary>
	public class GnomeView : MonoBehaviour {
		public GameObject horizontalSprite;
		public GameObject verticalSprite;
		public GameObject activeSprite;

		private GnomeType gnomeType;

		public void SetGnomeType(GnomeType gnomeType) {
			this.gnomeType = gnomeType;
			horizontalSprite.SetActive(IsHorizontal());
			verticalSprite.SetActive(!IsHorizontal());
			activeSprite = IsHorizontal() ? horizontalSprite : verticalSprite;
		}

		public bool IsHorizontal() {
			return gnomeType == GnomeType.Horizontal;
		}
	}
}
