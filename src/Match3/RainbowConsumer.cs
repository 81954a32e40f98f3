using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// A rainbow takes every drop of one colour: the colour it was swapped with, or when tapped the
	/// most common one. With another power-up, every drop of that colour first turns into that
	/// power-up, and they all go off; two rainbows clear the whole board.
	/// </summary>
	public class RainbowConsumer : IPowerUpConsumer {
		private const float SelectTime = 0.5f;
		private const float FireTime = 0.15f;

		public void ConsumeRainbow(SquarePosition position, DropType selectedType) {
			if (!IsSelectable(selectedType)) {
				selectedType = GetMostCommonType();
			}
			List<SquarePosition> targets = GetTargets(selectedType);
			Select(position, targets, () => {
				foreach (SquarePosition target in targets) {
					DestroyByRainbow(target);
				}
			});
		}

		public void ConsumeRainbowBomb(SquarePosition rainbowPosition, SquarePosition bombPosition, SquarePosition comboPosition) {
			ConsumeRainbowPowerUp(rainbowPosition, bombPosition, () => DropType.Bomb);
		}

		public void ConsumeRainbowFirework(SquarePosition rainbowPosition, SquarePosition fireworkPosition, SquarePosition comboPosition) {
			ConsumeRainbowPowerUp(rainbowPosition, fireworkPosition, () => Random.Range(0, 2) == 0 ? DropType.FireworkHorizontal : DropType.FireworkVertical);
		}

		public void ConsumeRainbowPlane(SquarePosition rainbowPosition, SquarePosition planePosition, SquarePosition comboPosition) {
			ConsumeRainbowPowerUp(rainbowPosition, planePosition, () => DropType.Plane);
		}

		/// <summary>
		/// Every drop on the board goes, as if struck by a power-up.
		/// </summary>
		public void ConsumeRainbowRainbow(SquarePosition primaryPosition, SquarePosition secondaryPosition, SquarePosition comboPosition) {
			List<SquarePosition> targets = new List<SquarePosition>();
			foreach (SquareModel square in BoardManager.Instance) {
				if (square.type != SquareType.None && !square.pos.Equals(primaryPosition) && !square.pos.Equals(secondaryPosition)) {
					targets.Add(square.pos);
				}
			}
			Select(comboPosition, new List<SquarePosition>(), () => {
				GravityManager.Instance.CheckSquareGravity(primaryPosition);
				foreach (SquarePosition target in targets) {
					PowerUpManager.Instance.TriggerByPowerUp(target, "ConsumeRainbowRainbow");
				}
			});
		}

		/// <summary>
		/// The drops of the most common colour become the partner's power-up, then fire one after
		/// another. Each stays locked until it fires, so neither gravity nor the blasts before it
		/// move or set it off.
		/// </summary>
		private void ConsumeRainbowPowerUp(SquarePosition rainbowPosition, SquarePosition partnerPosition, System.Func<DropType> powerUpType) {
			List<SquarePosition> targets = GetTargets(GetMostCommonType());
			string fireKey = rainbowPosition + "ConsumeRainbowPowerUp";
			BoardManager.Instance.LockSquares(targets, fireKey);
			Select(rainbowPosition, targets, () => {
				GravityManager.Instance.CheckSquareGravity(partnerPosition);
				foreach (SquarePosition target in targets) {
					DropManager.Instance.CreatePowerUp(target, powerUpType(), true, () => { }, () => { });
				}
				string trackerKey = AnimationTracker.Instance.RegisterAnimation("ConsumeRainbowPowerUp " + rainbowPosition);
				Sequence sequence = DOTween.Sequence();
				foreach (SquarePosition target in targets) {
					sequence.AppendInterval(FireTime).AppendCallback(() => {
						BoardManager.Instance.UnlockSquare(target, fireKey);
						PowerUpManager.Instance.UsePowerUp(target, true);
					});
				}
				sequence.OnComplete(() => AnimationTracker.Instance.UnregisterAnimation(trackerKey));
			});
		}

		/// <summary>
		/// The rainbow's square and the chosen ones stay locked while the rainbow picks them; then
		/// they are freed and struck.
		/// </summary>
		private void Select(SquarePosition position, List<SquarePosition> targets, System.Action onSelected) {
			string lockKey = position + "ConsumeRainbow";
			string trackerKey = AnimationTracker.Instance.RegisterAnimation("ConsumeRainbow " + position);
			BoardManager.Instance.LockSquare(position, lockKey);
			BoardManager.Instance.LockSquares(targets, lockKey);
			foreach (SquarePosition target in targets) {
				ContainerManager.Instance.GetContainerController(target).dropController.AnimateRainbowDestroyIdle();
			}
			DOTween.Sequence().AppendInterval(SelectTime).OnComplete(() => {
				BoardManager.Instance.UnlockSquare(position, lockKey);
				foreach (SquarePosition target in targets) {
					BoardManager.Instance.UnlockSquare(target, lockKey);
				}
				GravityManager.Instance.CheckSquareGravity(position);
				onSelected();
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
			});
		}

		private void DestroyByRainbow(SquarePosition position) {
			SquareModel square = BoardManager.Instance.GetSquare(position);
			if (!square.HasDrop() || BoardManager.Instance.IsLocked(position)) {
				return;
			}
			TargetManager.Instance.CreateDropTween(position, square.container.drop.type, 0f, 0f);
			string lockKey = position + "RainbowRemoveDrop";
			BoardManager.Instance.LockSquare(position, lockKey);
			DropManager.Instance.DestroyDropByRainbow(position, () => {
				BoardManager.Instance.UnlockSquare(position, lockKey);
				GravityManager.Instance.CheckSquareGravity(position);
			}, () => { });
			TriggerRouter.Trigger(position, TriggerSource.PowerUp);
			BoardManager.Instance.AnimateSquareView(position);
		}

		/// <summary>
		/// The settled, uncovered drops of the colour that a rainbow may pick.
		/// </summary>
		private List<SquarePosition> GetTargets(DropType type) {
			List<SquarePosition> targets = new List<SquarePosition>();
			foreach (SquareModel square in BoardManager.Instance) {
				if (square.HasDrop() && !square.HasObstacle() && square.container.drop.type == type && square.container.drop.allowRainbowSelection
					&& !BoardManager.Instance.IsLocked(square.pos) && GravityManager.Instance.IsStable(square.pos)) {
					targets.Add(square.pos);
				}
			}
			return targets;
		}

		private bool IsSelectable(DropType type) {
			return DropModelFactory.Create(type).isMatchable;
		}

		private DropType GetMostCommonType() {
			Dictionary<DropType, int> counts = new Dictionary<DropType, int>();
			DropType mostCommon = DropType.None;
			foreach (SquareModel square in BoardManager.Instance) {
				if (square.HasDrop() && !square.HasObstacle() && square.container.drop.isMatchable) {
					DropType type = square.container.drop.type;
					int count;
					counts.TryGetValue(type, out count);
					counts[type] = count + 1;
					if (mostCommon == DropType.None || counts[type] > counts[mostCommon]) {
						mostCommon = type;
					}
				}
			}
			return mostCommon;
		}

		public void Clear() {
		}
	}
}
