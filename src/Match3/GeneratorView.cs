/*
 * Shows the drop and obstacle types a generator's spawn pattern can produce as thumbnails, then
 * plays a spawn animation for one of them. SetPattern collects the distinct types, picks a
 * placeholder layout by their count, and instantiates one thumbnail per type, indexing them in two
 * dictionaries. AnimateSpawn hides that thumbnail and plays a pooled copy falling from its
 * position. When that copy's clip completes, it returns the copy to the pool and replays the
 * thumbnail's birth clip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Match3 {
	public class GeneratorView : MonoBehaviour {
		/// <summary>
		/// Each list holds the slot transforms for a layout of that many thumbnails, so a layout
		/// needs at least as many slots as items.
		/// </summary>
		public List<Transform> oneItemLayoutPlaceholders;
		public List<Transform> twoItemLayoutPlaceholders;
		public List<Transform> threeItemLayoutPlaceholders;
		public GameObject bomb;
		public GameObject fireworkV;
		public GameObject fireworkH;
		public GameObject plane;
		public GameObject rainbow;
		public GameObject icecream1;
		public GameObject coconut1;
		public GameObject coconut2;
		public GameObject coconut3;

		private SpawnPatternModel spawnPattern;
		/// <summary>
		/// Keyed by type so AnimateSpawn can find the thumbnail built by the last SetPattern.
		/// </summary>
		private Dictionary<DropType, GameObject> dropThumbnails = new Dictionary<DropType, GameObject>();
		private Dictionary<ObstacleType, GameObject> obstacleThumbnails = new Dictionary<ObstacleType, GameObject>();

		public void SetPattern(SpawnPatternModel spawnPattern) {
			this.spawnPattern = spawnPattern;
			dropThumbnails.Clear();
			obstacleThumbnails.Clear();
			// The sets drop duplicates, so a pattern listing Bomb five times still yields one
			// thumbnail, and the later dictionary Add calls never meet a repeated key.
			HashSet<DropType> dropTypes = new HashSet<DropType>();
			HashSet<ObstacleType> obstacleTypes = new HashSet<ObstacleType>();
			foreach (var item in spawnPattern.patternItems) {
				switch (item.dropType) {
					case DropType.Bomb:
					case DropType.FireworkHorizontal:
					case DropType.FireworkVertical:
					case DropType.Rainbow:
					case DropType.Plane:
						dropTypes.Add(item.dropType);
						break;
				}
				switch (item.obstacleType) {
					case ObstacleType.Coconut1:
					case ObstacleType.Coconut2:
					case ObstacleType.Coconut3:
					case ObstacleType.IceCream1:
						obstacleTypes.Add(item.obstacleType);
						break;
				}
			}
			List<Transform> layoutPlaceholders = oneItemLayoutPlaceholders;
			// Example: a pattern with Bomb, Plane and Coconut1 gives 2 + 1 = 3 items and the
			// three-slot layout. Any other count, including zero, logs an error and keeps the
			// one-item list.
			int itemCount = dropTypes.Count + obstacleTypes.Count;
			if (itemCount == 1) {
				layoutPlaceholders = oneItemLayoutPlaceholders;
			} else if (itemCount == 2) {
				layoutPlaceholders = twoItemLayoutPlaceholders;
			} else if (itemCount == 3) {
				layoutPlaceholders = threeItemLayoutPlaceholders;
			} else {
				Debug.LogError("GeneratorView: More than 3 items");
			}

			// Slots fill in order, drops first and then obstacles, each set in its enumeration
			// order; currPlaceholderId is shared across both loops.
			GameObject instance = null;
			int currPlaceholderId = 0;
			foreach (var item in dropTypes) {
				switch (item) {
					case DropType.Bomb:
						// The parent is passed to Instantiate and the local position is zeroed
						// afterwards, so the thumbnail sits on the slot's origin.
						instance = Instantiate(bomb, Vector3.zero, Quaternion.identity, layoutPlaceholders[currPlaceholderId]);
						instance.transform.localPosition = Vector3.zero;
						currPlaceholderId++;
						break;
					case DropType.FireworkHorizontal:
						instance = Instantiate(fireworkH, Vector3.zero, Quaternion.identity, layoutPlaceholders[currPlaceholderId]);
						instance.transform.localPosition = Vector3.zero;
						currPlaceholderId++;
						break;
					case DropType.FireworkVertical:
						instance = Instantiate(fireworkV, Vector3.zero, Quaternion.identity, layoutPlaceholders[currPlaceholderId]);
						instance.transform.localPosition = Vector3.zero;
						currPlaceholderId++;
						break;
					case DropType.Plane:
						instance = Instantiate(plane, Vector3.zero, Quaternion.identity, layoutPlaceholders[currPlaceholderId]);
						instance.transform.localPosition = Vector3.zero;
						currPlaceholderId++;
						break;
					case DropType.Rainbow:
						instance = Instantiate(rainbow, Vector3.zero, Quaternion.identity, layoutPlaceholders[currPlaceholderId]);
						instance.transform.localPosition = Vector3.zero;
						currPlaceholderId++;
						break;
				}
				dropThumbnails.Add(item, instance);
			}

			foreach (var item in obstacleTypes) {
				switch (item) {
					case ObstacleType.IceCream1:
						instance = Instantiate(icecream1, Vector3.zero, Quaternion.identity, layoutPlaceholders[currPlaceholderId]);
						instance.transform.localPosition = Vector3.zero;
						currPlaceholderId++;
						break;
					case ObstacleType.Coconut1:
						instance = Instantiate(coconut1, Vector3.zero, Quaternion.identity, layoutPlaceholders[currPlaceholderId]);
						instance.transform.localPosition = Vector3.zero;
						currPlaceholderId++;
						break;
					case ObstacleType.Coconut2:
						instance = Instantiate(coconut2, Vector3.zero, Quaternion.identity, layoutPlaceholders[currPlaceholderId]);
						instance.transform.localPosition = Vector3.zero;
						currPlaceholderId++;
						break;
					case ObstacleType.Coconut3:
						instance = Instantiate(coconut3, Vector3.zero, Quaternion.identity, layoutPlaceholders[currPlaceholderId]);
						instance.transform.localPosition = Vector3.zero;
						currPlaceholderId++;
						break;
				}
				obstacleThumbnails.Add(item, instance);
			}
		}

		/// <summary>
		/// dropType must be one of the thumbnails built by SetPattern, or the lookup throws
		/// KeyNotFoundException.
		/// </summary>
		public void AnimateSpawn(DropType dropType) {
			GameObject thumbnailObj = dropThumbnails[dropType];
			// The thumbnail is hidden while a pooled copy of the same prefab plays the fall clip
			// from the thumbnail's world position.
			thumbnailObj.SetActive(false);
			GameObject animationObj = null;
			switch (dropType) {
				case DropType.Bomb:
					animationObj = TrashMan.spawn(bomb, thumbnailObj.transform.position, Quaternion.identity);
					break;
				case DropType.FireworkHorizontal:
					animationObj = TrashMan.spawn(fireworkH, thumbnailObj.transform.position, Quaternion.identity);
					break;
				case DropType.FireworkVertical:
					animationObj = TrashMan.spawn(fireworkV, thumbnailObj.transform.position, Quaternion.identity);
					break;
				case DropType.Plane:
					animationObj = TrashMan.spawn(plane, thumbnailObj.transform.position, Quaternion.identity);
					break;
				case DropType.Rainbow:
					animationObj = TrashMan.spawn(rainbow, thumbnailObj.transform.position, Quaternion.identity);
					break;
			}
			// Play with layer -1 and time 0 restarts the clip, and Update(0) applies its first
			// frame before the next render.
			animationObj.GetComponent<Animator>().Play("GeneratorDropFall_A1", -1, 0);
			animationObj.GetComponent<Animator>().Update(0);
			// The completion handler despawns the copy, shows the thumbnail again and restarts its
			// birth clip; the empty fall handler replaces whatever an earlier spawn registered.
			animationObj.GetComponent<GeneratorThumbnailComponent>().RegisterAnimationCompleteEvent(delegate {
				TrashMan.despawn(animationObj);
				thumbnailObj.SetActive(true);
				thumbnailObj.GetComponent<Animator>().Play("GeneratorDropBorn_A1", -1, 0);
				thumbnailObj.GetComponent<Animator>().Update(0);
				thumbnailObj.GetComponent<GeneratorThumbnailComponent>().RegisterStartFallEvent(delegate {
				});
			});
		}

		/// <summary>
		/// Same steps as the drop overload, using the obstacle dictionary and prefabs.
		/// </summary>
		public void AnimateSpawn(ObstacleType obstacleType) {
			GameObject thumbnailObj = obstacleThumbnails[obstacleType];
			thumbnailObj.SetActive(false);
			GameObject animationObj = null;
			switch (obstacleType) {
				case ObstacleType.IceCream1:
					animationObj = TrashMan.spawn(icecream1, thumbnailObj.transform.position, Quaternion.identity);
					break;
				case ObstacleType.Coconut1:
					animationObj = TrashMan.spawn(coconut1, thumbnailObj.transform.position, Quaternion.identity);
					break;
				case ObstacleType.Coconut2:
					animationObj = TrashMan.spawn(coconut2, thumbnailObj.transform.position, Quaternion.identity);
					break;
				case ObstacleType.Coconut3:
					animationObj = TrashMan.spawn(coconut3, thumbnailObj.transform.position, Quaternion.identity);
					break;
			}
			animationObj.GetComponent<Animator>().Play("GeneratorDropFall_A1", -1, 0);
			animationObj.GetComponent<Animator>().Update(0);
			animationObj.GetComponent<GeneratorThumbnailComponent>().RegisterAnimationCompleteEvent(delegate {
				TrashMan.despawn(animationObj);
				thumbnailObj.SetActive(true);
				thumbnailObj.GetComponent<Animator>().Play("GeneratorDropBorn_A1", -1, 0);
				thumbnailObj.GetComponent<Animator>().Update(0);
				thumbnailObj.GetComponent<GeneratorThumbnailComponent>().RegisterStartFallEvent(delegate {
				});
			});
		}
	}
}
