/*
 * Collects the squares whose drop may move, then reorders those drops among them until the board
 * has no ready match and has a swap hint. After that it plays the effect on each square. The model
 * changes first; each square's view switches to its new drop at the animation's trigger point. The
 * squares stay locked and the tracker entry stays registered until the last effect completes,
 * which also resets the hints.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Mixes the drops on the board when no move is left: the drops trade squares until the board
	/// has a move and no match, then each square plays the shuffle effect and shows its new drop.
	/// </summary>
	public class ShuffleManager : MonoBehaviour {
		private const int MaxAttempts = 100;

		public static ShuffleManager Instance;

		public GameObject shuffleAnimationPrefab;

		private void Awake() {
			Instance = this;
		}

		public void Shuffle() {
			List<SquareModel> squares = new List<SquareModel>();
			foreach (SquareModel square in BoardManager.Instance) {
				if (square.HasDrop() && !square.HasObstacle() && square.container.drop.allowShuffle && !BoardManager.Instance.IsLocked(square.pos)) {
					squares.Add(square);
				}
			}
			List<DropModel> drops = squares.ConvertAll(square => square.container.drop);
			// If all hundred tries fail, the last order stays, whether or not it has a match or a
			// move.
			for (int attempt = 0; attempt < MaxAttempts; attempt++) {
				drops.Shuffle();
				for (int i = 0; i < squares.Count; i++) {
					squares[i].container.drop = drops[i];
				}
				if (!squares.Exists(square => MatchManager.Instance.CheckInitialBoardMatches(square.pos)) && HintManager.Instance.FindSwapHint() != null) {
					break;
				}
			}

			BoardManager.Instance.LockSquares(squares.ConvertAll(square => square.pos), "Shuffle");
			string trackerKey = AnimationTracker.Instance.RegisterAnimation("Shuffle");
			int remaining = squares.Count;
			foreach (SquareModel square in squares) {
				// Each closure keeps its own square.
				SquareModel shuffled = square;
				GameObject animation = TrashMan.spawn(shuffleAnimationPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(square.pos), Quaternion.identity);
				animation.GetComponent<Animator>().Play("Shuffle", -1, 0f);
				// Update(0) applies the first frame at once, so a pooled object does not show its
				// earlier pose.
				animation.GetComponent<Animator>().Update(0f);
				ShuffleAnimationComponent animationComponent = animation.GetComponent<ShuffleAnimationComponent>();
				animationComponent.RegisterAnimationTriggerEvent(() => {
					ContainerManager.Instance.GetContainerController(shuffled).dropController.SetDrop(shuffled.container.drop);
				});
				animationComponent.RegisterAnimationCompleteEvent(() => {
					TrashMan.despawn(animation);
					BoardManager.Instance.UnlockSquare(shuffled.pos, "Shuffle");
					// All closures share this count; with three squares, the third completion
					// unregisters the tracker and resets the hints.
					remaining--;
					if (remaining == 0) {
						AnimationTracker.Instance.UnregisterAnimation(trackerKey);
						HintManager.Instance.Reset();
					}
				});
			}
			// With no squares, no completion ever fires, so the tracker and hints are released
			// here.
			if (squares.Count == 0) {
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				HintManager.Instance.Reset();
			}
		}
	}
}
