using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Match3 {
	/// <summary>
	/// The goal panel on the board's HUD: one item a goal, and in the bonus phase the coins won.
	/// </summary>
	public class TargetsView : MonoBehaviour {
		public TargetItemViewUI itemPrefab;
		public Transform itemsRoot;
		public GameObject coinItem;
		public Text coinText;

		[System.NonSerialized]
		public int extraCoinAmount;

		private Dictionary<TargetType, TargetItemViewUI> items = new Dictionary<TargetType, TargetItemViewUI>();

		public void Init(List<TargetModel> targets) {
			foreach (TargetItemViewUI item in items.Values) {
				Destroy(item.gameObject);
			}
			items.Clear();
			extraCoinAmount = 0;
			itemsRoot.gameObject.SetActive(true);
			coinItem.SetActive(false);
			foreach (TargetModel target in targets) {
				TargetItemViewUI item = Instantiate(itemPrefab, itemsRoot);
				item.SetDropType(target);
				items.Add(target.type, item);
			}
		}

		public void UpdateView(TargetModel target) {
			items[target.type].SetDropType(target);
		}

		public Vector3 GetItemPosition(TargetType type) {
			return items[type].transform.position;
		}

		/// <summary>
		/// Swaps the goals for the coin counter once the goals are met.
		/// </summary>
		public void SetCoinItemView() {
			itemsRoot.gameObject.SetActive(false);
			coinItem.SetActive(true);
			UpdateCoinView();
		}

		public void UpdateCoinView() {
			coinText.text = extraCoinAmount.ToString();
		}
	}
}
