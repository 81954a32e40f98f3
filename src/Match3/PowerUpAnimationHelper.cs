using System;
using System.Collections.Generic;
using DG.Tweening;
using FluxCore;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The flights of the power-ups: firework projectiles that cross the board square by square,
	/// reporting each square as they reach it, and the timings of the firework combos.
	/// </summary>
	public class PowerUpAnimationHelper : MonoBehaviour {
		public GameObject fireworkEffectPrefab;
		public GameObject fireworkProjectilePrefab;
		/// <summary>
		/// Seconds a projectile takes from one square to the next.
		/// </summary>
		public float fireworkStepTime = 0.04f;
		public float fireworkLaunchTime = 0.1f;
		public float comboStepTime = 0.3f;

		private Dictionary<GameObject, Tween> projectileTweens = new Dictionary<GameObject, Tween>();

		/// <summary>
		/// The burst where a firework is fired; the effect removes itself.
		/// </summary>
		public void AnimateFireworkPowerUpEffect(DropType fireworkType, SquarePosition position) {
			GameObject effect = Instantiate(fireworkEffectPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
			if (fireworkType == DropType.FireworkVertical) {
				effect.transform.Rotate(0f, 0f, 90f);
			}
		}

		/// <summary>
		/// Two projectiles leave the square in opposite directions along the firework's line. After
		/// the launch, onStep gets index 0 once for each direction (+1 then -1), then -1 and +1, -2
		/// and +2... as the projectiles reach those squares, out to the far edge of the board; then
		/// onComplete. Returns the projectiles: [0] goes the negative way, [1] the positive way.
		/// </summary>
		public List<GameObject> AnimateFirework(DropType fireworkType, SquarePosition position, Action onLaunch, Action<int, int> onStep, Action onComplete) {
			LevelModel level = SingletonComponent<LevelManager>.Instance.currentLevel;
			int steps = Mathf.Max(level.width, level.height);
			SquarePosition direction = fireworkType == DropType.FireworkVertical ? SquarePosition.Up : SquarePosition.Right;
			Vector3 start = BoardManager.Instance.SquarePositionToRealGlobalPosition(position);
			string trackerKey = AnimationTracker.Instance.RegisterAnimation("AnimateFirework " + position);

			List<GameObject> projectiles = new List<GameObject>();
			foreach (int sign in new[] { -1, 1 }) {
				GameObject projectile = TrashMan.spawn(fireworkProjectilePrefab, start, Quaternion.identity);
				projectile.transform.Rotate(0f, 0f, direction.Angle() + (sign < 0 ? 180f : 0f));
				Vector3 end = BoardManager.Instance.SquarePositionToRealGlobalPosition(position + direction * (sign * steps));
				projectileTweens[projectile] = DOTween.Sequence()
					.AppendInterval(fireworkLaunchTime)
					.Append(projectile.transform.DOMove(end, fireworkStepTime * steps).SetEase(Ease.Linear))
					.OnComplete(() => {
						projectileTweens.Remove(projectile);
						TrashMan.despawn(projectile);
					});
				projectiles.Add(projectile);
			}

			Sequence sequence = DOTween.Sequence().AppendInterval(fireworkLaunchTime).AppendCallback(() => {
				onLaunch();
				onStep(0, 1);
				onStep(0, -1);
			});
			for (int i = 1; i <= steps; i++) {
				int index = i;
				sequence.AppendInterval(fireworkStepTime).AppendCallback(() => {
					onStep(-index, -1);
					onStep(index, 1);
				});
			}
			sequence.OnComplete(() => {
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				onComplete();
			});
			return projectiles;
		}

		/// <summary>
		/// A projectile stopped by an obstacle goes out where it is.
		/// </summary>
		public void FailFirework(GameObject projectile) {
			Tween tween;
			if (projectileTweens.TryGetValue(projectile, out tween)) {
				tween.Kill();
				projectileTweens.Remove(projectile);
				TrashMan.despawn(projectile);
			}
		}

		/// <summary>
		/// The two fireworks meet on the secondary square, then fire.
		/// </summary>
		public void AnimateFireworkFirework(SquarePosition primaryPosition, SquarePosition secondaryPosition, Action onFire) {
			AnimateCombo(new[] { onFire });
		}

		/// <summary>
		/// A bomb and a firework fire three lines each way in turn: the middle row, the rows above
		/// and below, the middle column, the columns either side; then the combo ends.
		/// </summary>
		public void AnimateComboBombFirework(SquarePosition position, SquarePosition direction, Action middleRow, Action sideRows, Action middleColumn, Action sideColumns, Action onComplete) {
			AnimateCombo(new[] { middleRow, sideRows, middleColumn, sideColumns, onComplete });
		}

		private void AnimateCombo(Action[] steps) {
			string trackerKey = AnimationTracker.Instance.RegisterAnimation("AnimateCombo");
			Sequence sequence = DOTween.Sequence();
			foreach (Action step in steps) {
				sequence.AppendInterval(comboStepTime).AppendCallback(() => step());
			}
			sequence.OnComplete(() => AnimationTracker.Instance.UnregisterAnimation(trackerKey));
		}
	}
}
