using UnityEngine;
using UnityEngine.UI;

namespace Match3 {
	/// <summary>
	/// A goal's icon (Resources/Sprites/Match3/Targets/&lt;TargetType&gt;) and, in play, how many are
	/// still needed, or a tick once the goal is met.
	/// </summary>
	public class TargetItemViewUI : MonoBehaviour {
		private const string SpritePath = "Sprites/Match3/Targets/";

		public Image icon;
		public Text amountText;
		public GameObject completeIcon;

		public void SetDropType(TargetType type, bool showAmount) {
			icon.sprite = Resources.Load<Sprite>(SpritePath + type);
			amountText.gameObject.SetActive(showAmount);
			completeIcon.SetActive(false);
		}

		public void SetDropType(TargetModel target) {
			SetDropType(target.type, !target.IsComplete());
			amountText.text = Mathf.Max(target.goal - target.current, 0).ToString();
			completeIcon.SetActive(target.IsComplete());
		}
	}
}
