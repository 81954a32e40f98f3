using System.Collections.Generic;
using DG.Tweening;

namespace Match3 {
	/// <summary>
	/// A bomb destroys the squares within two steps of it, ring by ring, and shakes the ring beyond;
	/// two bombs together reach three steps.
	/// </summary>
	public class BombConsumer : IPowerUpConsumer {
		private const float SelfReleaseTime = 0.3f;

		public void ConsumeBomb(SquarePosition position) {
			Blast(position, 2);
		}

		public void ConsumeBombBomb(SquarePosition primaryPosition, SquarePosition secondaryPosition, SquarePosition comboPosition) {
			BoardManager.Instance.LockSquare(primaryPosition, comboPosition + "ConsumeBombBomb");
			DOTween.Sequence().AppendInterval(SelfReleaseTime).OnComplete(() => {
				BoardManager.Instance.UnlockSquare(primaryPosition, comboPosition + "ConsumeBombBomb");
				GravityManager.Instance.CheckSquareGravity(primaryPosition);
			});
			Blast(comboPosition, 3);
		}

		/// <summary>
		/// The bomb's own square stays locked for a moment, so nothing falls into the blast.
		/// </summary>
		private void Blast(SquarePosition center, int radius) {
			string lockKey = center + "ConsumeBomb";
			string trackerKey = AnimationTracker.Instance.RegisterAnimation("ConsumeBomb " + center);
			BoardManager.Instance.LockSquare(center, lockKey);
			List<SquareModel> squares = new List<SquareModel>();
			foreach (SquareModel square in BoardManager.Instance) {
				int distance = square.pos.SingleDistanceTo(center);
				if (square.type != SquareType.None && distance > 0 && distance <= radius + 1) {
					squares.Add(square);
				}
			}
			foreach (SquareModel square in squares) {
				int stage = square.pos.SingleDistanceTo(center);
				if (stage <= radius) {
					TriggerByBomb(center, square.pos, stage);
				} else {
					Shake(center, square);
				}
			}
			PowerUpManager.Instance.ShakeAllAway(center, new ContainerShakeAwayParameters());
			DOTween.Sequence().AppendInterval(SelfReleaseTime).OnComplete(() => {
				BoardManager.Instance.UnlockSquare(center, lockKey);
				GravityManager.Instance.CheckSquareGravity(center);
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
			});
		}

		/// <summary>
		/// A drop in reach is destroyed by the blast wave of its ring; a power-up goes off; an
		/// obstacle or the ice under the drop takes a hit.
		/// </summary>
		private void TriggerByBomb(SquarePosition center, SquarePosition position, int stage) {
			SquareModel square = BoardManager.Instance.GetSquare(position);
			if (!BoardManager.Instance.IsLocked(position)) {
				if (PowerUpManager.Instance.IsPowerUp(position)) {
					if (GravityManager.Instance.IsStable(position) && !square.HasObstacle()) {
						PowerUpManager.Instance.UsePowerUp(position);
					}
				} else if (square.HasDrop() && !square.HasObstacle() && square.container.drop.affectedByPowerUp) {
					TargetManager.Instance.CreateDropTween(position, square.container.drop.type, 0f, 0f);
					string lockKey = position + "ConsumeBombRemoveDrop";
					BoardManager.Instance.LockSquare(position, lockKey);
					ContainerController controller = ContainerManager.Instance.GetContainerController(square);
					var containerGuid = ContainerManager.Instance.RemoveContainerAt(square);
					controller.dropController.AnimateBombStageDestroy(stage, true, center, position, () => {
						BoardManager.Instance.UnlockSquare(position, lockKey);
						GravityManager.Instance.CheckSquareGravity(position);
					}, () => {
						ContainerManager.Instance.DestroyContainerOf(containerGuid);
					});
				}
			}
			TriggerRouter.Trigger(position, TriggerSource.PowerUp);
			BoardManager.Instance.AnimateSquareView(position);
		}

		private void Shake(SquarePosition center, SquareModel square) {
			if (BoardManager.Instance.IsLocked(square.pos) || !square.HasDrop() || square.HasObstacle()) {
				return;
			}
			ContainerManager.Instance.GetContainerController(square).dropController.AnimateBombStageDestroy(3, false, center, square.pos, () => { }, () => { });
		}

		public void Clear() {
		}
	}
}
