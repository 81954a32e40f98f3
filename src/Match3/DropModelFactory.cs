/*
 * Builds a DropModel and sets its flags from the type: colours are matchable and shuffleable,
 * power-ups are flagged as such, and cookie animals and almonds get identical inert flags.
 * isMovable and isSwapable stay true for every type.
 */
using UnityEngine;

namespace Match3 {
	public class DropModelFactory {
		public static DropModel Create(DropType dropType) {
			DropModel model = new DropModel(dropType);
			switch (dropType) {
				case DropType.Color1:
				case DropType.Color2:
				case DropType.Color3:
				case DropType.Color4:
				case DropType.Color5:
				case DropType.Color6:
					// Color
					model.isMatchable = true;
					model.affectedByPowerUp = true;
					model.allowShuffle = true;
					model.allowRainbowSelection = true;
					break;
				case DropType.CookieAnimal1:
				case DropType.CookieAnimal2:
				case DropType.CookieAnimal3:
					model.isMatchable = false;
					model.affectedByPowerUp = false;
					model.allowShuffle = false;
					model.allowRainbowSelection = false;
					break;
				// Power-ups can be picked by rainbow selection but are never matched or shuffled.
				case DropType.Bomb:
				case DropType.FireworkHorizontal:
				case DropType.FireworkVertical:
				case DropType.Rainbow:
				case DropType.Plane:
					model.isMatchable = false;
					model.affectedByPowerUp = true;
					model.allowShuffle = false;
					model.allowRainbowSelection = true;
					model.isPowerUp = true;
					break;
				case DropType.Almond:
					model.isMatchable = false;
					model.affectedByPowerUp = false;
					model.allowShuffle = false;
					model.allowRainbowSelection = false;
					break;
			}
			// A type without a case, such as DropType.None, is returned with the DropModel
			// defaults unchanged.
			return model;
		}
	}
}
