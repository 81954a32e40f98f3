/*
 * Gameplay flags for one drop, set per type by DropModelFactory; matching compares only the type
 * and ignores every flag.
 */
using UnityEngine;

namespace Match3 {
	public class DropModel {
		public DropType type;
		public bool isMatchable = false;
		public bool allowRainbowSelection = false;
		public bool isPowerUp = false;
		public bool isMovable = true;
		public bool isSwapable = true;
		public bool affectedByPowerUp = true;
		public bool allowShuffle = true;

		public DropModel(DropType type) {
			this.type = type;
		}

		public bool IsMatch(DropType dropType) {
			return type == dropType;
		}

		public bool IsMatch(DropModel dropModel) {
			return IsMatch(dropModel.type);
		}
	}
}
