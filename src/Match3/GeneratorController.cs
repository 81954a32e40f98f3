/*
 * Drives one generator: SetPattern hands the spawn pattern to the view, and AnimateSpawn plays the
 * generator's action clip and the view's spawn animation. The selected drop is checked before the
 * obstacles, and at most one item animates per call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Match3 {
	public class GeneratorController : MonoBehaviour {
				public GeneratorView generatorView;

				public Animator animator;

				private SpawnPatternModel spawnPattern;

				public void SetPattern(SpawnPatternModel spawnPattern) {
					this.spawnPattern = spawnPattern;
					generatorView.SetPattern(spawnPattern);
				}

				public void AnimateSpawn(DropType selectedDrop, List<ObstacleType> selectedObstacles) {
					if (IsGeneratorType(selectedDrop)) {
						// Layer -1 and normalized time 0 restart the state from its first frame
						// even if it is already playing, and Update(0) applies that pose at once.
						animator.Play("Generator_Action", -1, 0);
						animator.Update(0);
						generatorView.AnimateSpawn(selectedDrop);
						return;
					}
					foreach (ObstacleType obstacleType in selectedObstacles) {
						if (IsGeneratorType(obstacleType)) {
							animator.Play("Generator_Action", -1, 0);
							animator.Update(0);
							generatorView.AnimateSpawn(obstacleType);
							return;
						}
					}
				}

				/// <summary>
				/// These sets must match the types GeneratorView.SetPattern builds thumbnails for,
				/// or the view's dictionary lookup throws.
				/// </summary>
				public bool IsGeneratorType(DropType dropType) {
					switch (dropType) {
						case DropType.Bomb:
						case DropType.FireworkHorizontal:
						case DropType.FireworkVertical:
						case DropType.Rainbow:
						case DropType.Plane:
							return true;
						default:
							return false;
					}
				}

				public bool IsGeneratorType(ObstacleType obstacleType) {
					switch (obstacleType) {
						case ObstacleType.Coconut1:
						case ObstacleType.Coconut2:
						case ObstacleType.Coconut3:
						case ObstacleType.IceCream1:
							return true;
						default:
							return false;
					}
				}
	}
}
