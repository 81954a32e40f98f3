/*
 * DropView finds this on its spawned cookie prefab and passes the drop type.
 */
using UnityEngine;

namespace Match3 {
	public class DropCookieAnimalView : MonoBehaviour {
		public SpriteRenderer spriteRenderer;

		public void SetType(DropType dropType) {
		}
	}
}
