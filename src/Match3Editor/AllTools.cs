/*
 * Collects the ToolButton components under ToolParent once in Start, so every method depends on
 * Start having run. It maps a ToolData to its button's sprite, falling back to the tool manager's
 * default sprite, and moves drop and obstacle limits between the buttons and a LimitData.
 */
using System.Collections.Generic;
using Match3;
using UnityEngine;

namespace Match3Editor {
	public class AllTools : MonoBehaviour {
		[SerializeField] Transform ToolParent;

		List<ToolButton> _buttons;

		void Start() {
			_buttons = new List<ToolButton>(ToolParent.GetComponentsInChildren<ToolButton>());
		}

		public Sprite GetSprite(ToolData toolData) {
			var toolButton = _buttons.Find((button) => button.GetToolData().Equals(toolData));
			if (toolButton == null) {
				return ServiceLocator.Instance.ToolManager.DefaultAlphaSprite;
			}

			return toolButton.GetSprite();
		}

		public LimitData GetLimitData() {
			var data = new LimitData();
			foreach (var toolButton in _buttons) {
				// A button with an obstacle type gives only its obstacle limit, even when its drop
				// limit is also set.
				if (!toolButton.GetToolData().ObstacleType.Equals(ObstacleType.None) && !toolButton.ObstacleLimit.IsDefault()) {
					data.obstacleLimits.Add(toolButton.ObstacleLimit);
				} else if (!toolButton.GetToolData().DropType.Equals(DropType.None) && !toolButton.DropLimit.IsDefault()) {
					data.dropLimits.Add(toolButton.DropLimit);
				}
			}

			return data;
		}

		public void SetLimitData(LimitData limitData) {
			// A null LimitData leaves every button unchanged.
			if (limitData != null) {
				foreach (var toolButton in _buttons) {
					// Clearing first means buttons missing from the data end up with default
					// limits.
					toolButton.DropLimit.Clear();
					toolButton.ObstacleLimit.Clear();
				}

				foreach (var limit in limitData.dropLimits) {
					var button =
						_buttons.Find(
							(ToolButton b) =>
								limit.dropType.Equals(b.GetToolData().DropType)
						);
					// With duplicate types the last limit wins; a type with no matching button
					// makes Find return null, and the assignment then throws.
					button.DropLimit = limit;
				}


				foreach (var limit in limitData.obstacleLimits) {
					var button =
						_buttons.Find(
							(ToolButton b) =>
								limit.obstacleType.Equals(b.GetToolData().ObstacleType)
						);
					button.ObstacleLimit = limit;
				}
			}
		}
	}
}
