using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The view of one obstacle: one sprite per stage, a hit effect, and the removal of a destroyed
	/// obstacle from its square.
	/// </summary>
	public class ObstacleController : MonoBehaviour {
		public SpriteRenderer spriteRenderer;
		/// <summary>
		/// The sprite of stage 1 first.
		/// </summary>
		public List<Sprite> stageSprites = new List<Sprite>();
		public Animator animator;
		/// <summary>
		/// The pooled effect played where the obstacle is hit; none for families without one.
		/// </summary>
		public GameObject particlePrefab;
		public float destroyDuration = 0.3f;

		private ObstacleModel obstacleModel;

		public void SetModel(ObstacleModel obstacleModel) {
			this.obstacleModel = obstacleModel;
		}

		public void UpdateView() {
			ShowStage(obstacleModel.durability);
		}

		/// <summary>
		/// Lower rows are drawn over higher ones.
		/// </summary>
		public void SetOrderLayer(SquarePosition position) {
			spriteRenderer.sortingOrder = -position.row;
		}

		/// <summary>
		/// Shows the stage the hit leaves; the caller then gives the decreased model. Every hit on
		/// a breadster counts for its goal.
		/// </summary>
		public void AnimateDecrease(SquarePosition position) {
			if (IsBreadster()) {
				TargetManager.Instance.AddToTarget(TargetType.Breadster);
			}
			PlayParticle();
			animator.Play("Decrease", -1, 0f);
			ShowStage(obstacleModel.durability - 1);
		}

		/// <summary>
		/// Takes the obstacle off its square at once, so no later hit finds it, and frees the
		/// square: a container left with neither drop nor obstacle goes, and what the obstacle held
		/// may fall or the square refills.
		/// The view plays its break, then returns to the pool. The last stage of a family counts
		/// for the family's goal; gnomes whose ice is gone leave.
		/// </summary>
		public void AnimateDestroy(SquarePosition position) {
			TargetManager.Instance.AddToTarget(IsBreadster() ? TargetType.Breadster : ObstacleManager.Instance.GetTargetTypeForObstacle(obstacleModel.type));
			PlayParticle();
			SquareModel square = BoardManager.Instance.GetSquare(position);
			if (GnomeManager.Instance.GetIceObstacle(position) == obstacleModel) {
				GnomeManager.Instance.RemoveIceObstacle(position);
				GnomeManager.Instance.RemoveIceObstacleObject(position);
			} else {
				ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
				square.container.obstacles.Remove(obstacleModel);
				containerController.obstacleControllers.Remove(obstacleModel);
				containerController.containerView.UpdateView();
				transform.SetParent(ObstacleManager.Instance.animationsRoot);
				if (ObstacleManager.Instance.IsHoney(obstacleModel.type)) {
					ObstacleManager.Instance.honeyBordersController.UpdateBordersAt(position);
				}
				if (obstacleModel.type == ObstacleType.Jam1) {
					ObstacleManager.Instance.jamBordersController.UpdateBordersAt(position);
				}
				if (!square.HasDrop() && !square.HasObstacle()) {
					ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(square));
				}
				GravityManager.Instance.CheckSquareGravity(position);
			}

			bool isJam = obstacleModel.type == ObstacleType.Jam1;
			string trackerKey = AnimationTracker.Instance.RegisterAnimation(gameObject, "ObstacleDestroy");
			animator.Play("Destroy", -1, 0f);
			DOTween.Sequence().AppendInterval(destroyDuration).OnComplete(() => {
				// The move that broke a jam waits for this animation before jam spreads; it then
				// spreads none.
				if (isJam) {
					JamManager.Instance.PreventAction();
				}
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				TrashMan.despawn(gameObject);
			});

			GnomeManager.Instance.CheckGnomes();
		}

		/// <summary>
		/// A coconut being landed on.
		/// </summary>
		public void AnimateClick() {
			animator.Play("Click", -1, 0f);
		}

		public void AnimateIceCreamFallStop() {
			animator.Play("FallStop", -1, 0f);
		}

		private bool IsBreadster() {
			return obstacleModel.type == ObstacleType.BreadsterDouble1 || obstacleModel.type == ObstacleType.BreadsterDouble2 || obstacleModel.type == ObstacleType.BreadsterSingle;
		}

		private void ShowStage(int stage) {
			spriteRenderer.sprite = stageSprites[Mathf.Clamp(stage, 1, stageSprites.Count) - 1];
		}

		private void PlayParticle() {
			if (particlePrefab == null) {
				return;
			}
			GameObject particle = TrashMan.spawn(particlePrefab, transform.position, Quaternion.identity);
			particle.transform.SetParent(ObstacleManager.Instance.animationsRoot);
			DOTween.Sequence().AppendInterval(destroyDuration).OnComplete(() => {
				TrashMan.despawn(particle);
			});
		}
	}
}
