using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// A plane strikes the four squares around it, then flies to one square the goals need and
	/// strikes it; with a firework or a bomb it carries that power-up there and fires it. Two
	/// planes send out three.
	/// </summary>
	public class PlaneConsumer : IPowerUpConsumer {
		private const float FlightTime = 0.6f;
		private const float TakeOffTime = 0.3f;

		public void ConsumePlane(SquarePosition position) {
			TakeOff(position);
			StrikeAround(position);
			Fly(position, target => PowerUpManager.Instance.TriggerByPowerUp(target, "ConsumePlane"));
		}

		public void ConsumePlaneFirework(SquarePosition planePosition, SquarePosition fireworkPosition, DropType fireworkType, SquarePosition comboPosition) {
			TakeOff(planePosition, fireworkPosition);
			StrikeAround(comboPosition);
			Fly(comboPosition, target => PowerUpManager.Instance.fireworkConsumer.ConsumeFireworkPowerUp(target, fireworkType));
		}

		public void ConsumePlaneBomb(SquarePosition planePosition, SquarePosition bombPosition, SquarePosition comboPosition) {
			TakeOff(planePosition, bombPosition);
			StrikeAround(comboPosition);
			Fly(comboPosition, target => PowerUpManager.Instance.bombConsumer.ConsumeBomb(target));
		}

		public void ConsumePlanePlane(SquarePosition primaryPosition, SquarePosition secondaryPosition, SquarePosition comboPosition) {
			TakeOff(primaryPosition, secondaryPosition);
			StrikeAround(comboPosition);
			for (int i = 0; i < 3; i++) {
				Fly(comboPosition, target => PowerUpManager.Instance.TriggerByPowerUp(target, "ConsumePlanePlane"));
			}
		}

		/// <summary>
		/// The squares the planes leave stay locked for a moment, then refill.
		/// </summary>
		private void TakeOff(params SquarePosition[] positions) {
			string trackerKey = AnimationTracker.Instance.RegisterAnimation("PlaneTakeOff " + positions[0]);
			foreach (SquarePosition position in positions) {
				BoardManager.Instance.LockSquare(position, position + "PlaneTakeOff");
			}
			DOTween.Sequence().AppendInterval(TakeOffTime).OnComplete(() => {
				foreach (SquarePosition position in positions) {
					BoardManager.Instance.UnlockSquare(position, position + "PlaneTakeOff");
					GravityManager.Instance.CheckSquareGravity(position);
				}
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
			});
		}

		private void StrikeAround(SquarePosition position) {
			foreach (SquarePosition direction in new[] { SquarePosition.Up, SquarePosition.Down, SquarePosition.Left, SquarePosition.Right }) {
				if (BoardManager.Instance.ValidatePosition(position + direction)) {
					PowerUpManager.Instance.TriggerByPowerUp(position + direction, "ConsumePlane");
				}
			}
		}

		/// <summary>
		/// The target is chosen on take-off and kept locked until the plane lands on it.
		/// </summary>
		private void Fly(SquarePosition position, System.Action<SquarePosition> onLanded) {
			SquarePosition target = ChooseTarget(position);
			if (target == null) {
				return;
			}
			if (DebugManager.Instance.enablePlaneTargetDebug) {
				Debug.Log("Plane " + position + " targets " + target);
			}
			string lockKey = position + "ConsumePlane" + target;
			string trackerKey = AnimationTracker.Instance.RegisterAnimation("ConsumePlane " + position + " " + target);
			BoardManager.Instance.LockSquare(target, lockKey);
			DOTween.Sequence().AppendInterval(FlightTime).OnComplete(() => {
				BoardManager.Instance.UnlockSquare(target, lockKey);
				onLanded(target);
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
			});
		}

		/// <summary>
		/// A free square with an obstacle or a drop the goals still need, or else any free square
		/// with something on it, chosen at random; null when there is none.
		/// </summary>
		private SquarePosition ChooseTarget(SquarePosition position) {
			List<SquarePosition> goals = new List<SquarePosition>();
			List<SquarePosition> others = new List<SquarePosition>();
			foreach (SquareModel square in BoardManager.Instance) {
				if (square.IsEmpty() || BoardManager.Instance.IsLocked(square.pos) || square.pos.SingleDistanceTo(position) <= 1) {
					continue;
				}
				ObstacleModel obstacle = ObstacleManager.Instance.GetPriorObstacle(square);
				if ((obstacle != null && ObstacleManager.Instance.IsTarget(obstacle.type)) || (square.HasDrop() && TargetManager.Instance.CanAdd(square.container.drop.type))) {
					goals.Add(square.pos);
				} else {
					others.Add(square.pos);
				}
			}
			List<SquarePosition> candidates = goals.Count > 0 ? goals : others;
			return candidates.Count > 0 ? candidates[Random.Range(0, candidates.Count)] : null;
		}

		public void Clear() {
		}
	}
}
