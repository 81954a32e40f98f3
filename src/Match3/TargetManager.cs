using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The level's goals. Collected drops and freed gnomes fly to the goal panel and count when they
	/// land; until then they are commits, counted only where input must not outrun them. When every
	/// goal is met the level completes.
	/// </summary>
	public class TargetManager : MonoBehaviour {
		public static TargetManager Instance;

		public TargetsView targetsView;
		/// <summary>
		/// The flying copy of a collected drop (a DropView).
		/// </summary>
		public GameObject dropTweenPrefab;
		public float tweenDuration = 0.6f;
		public int coinsPerPowerUp = 10;

		[System.NonSerialized]
		public List<TargetModel> currentTargets = new List<TargetModel>();

		private void Awake() {
			Instance = this;
		}

		public void InitLevel(List<TargetData> targets) {
			currentTargets.Clear();
			foreach (TargetData target in targets) {
				currentTargets.Add(new TargetModel(target));
			}
			targetsView.Init(currentTargets);
		}

		public bool IsTarget(TargetType type) {
			return GetTarget(type) != null;
		}

		/// <summary>
		/// Counts one toward the goal of that type, if the level has one.
		/// </summary>
		public void AddToTarget(TargetType type) {
			TargetModel target = GetTarget(type);
			if (target == null) {
				return;
			}
			target.current++;
			targetsView.UpdateView(target);
			if (currentTargets.TrueForAll(t => t.IsComplete())) {
				StateManager.Instance.CompleteLevel();
			}
		}

		/// <summary>
		/// Raises a goal, e.g. when jam spreads to one more square.
		/// </summary>
		public void AddToGoal(TargetType type, int amount) {
			TargetModel target = GetTarget(type);
			if (target == null) {
				return;
			}
			target.goal += amount;
			targetsView.UpdateView(target);
		}

		/// <summary>
		/// Whether the goal of that type still needs more, counting what is on its way.
		/// </summary>
		public bool CanAddWithCommits(TargetType type) {
			TargetModel target = GetTarget(type);
			return target != null && !target.IsCompleteWithCommits();
		}

		public bool CanAdd(DropType type) {
			return CanAddWithCommits(GetTargetType(type));
		}

		public bool AreTargetsCompleteWithCommits() {
			return currentTargets.Count > 0 && currentTargets.TrueForAll(t => t.IsCompleteWithCommits());
		}

		/// <summary>
		/// A drop the goals still need flies from its square to the goal panel and counts there.
		/// </summary>
		public void CreateDropTween(SquarePosition position, DropType type, float delay, float extraDuration) {
			TargetType targetType = GetTargetType(type);
			if (!CanAddWithCommits(targetType)) {
				return;
			}
			TargetModel target = GetTarget(targetType);
			target.commits++;
			GameObject tween = TrashMan.spawn(dropTweenPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
			tween.GetComponent<DropView>().SetDropType(DropModelFactory.Create(type));
			FlyToTarget(tween, target, delay, extraDuration, () => TrashMan.despawn(tween));
		}

		/// <summary>
		/// A freed gnome flies to the goal panel and leaves the board.
		/// </summary>
		public void CreateGnomeTween(GameObject gnome) {
			TargetModel target = GetTarget(TargetType.Gnome);
			if (target == null) {
				TrashMan.despawn(gnome);
				return;
			}
			target.commits++;
			FlyToTarget(gnome, target, 0f, 0f, () => TrashMan.despawn(gnome));
		}

		/// <summary>
		/// In the bonus phase every power-up fired adds coins to the level's reward.
		/// </summary>
		public void CreateCoinTween(SquarePosition position, DropType type) {
			targetsView.extraCoinAmount += coinsPerPowerUp;
			targetsView.UpdateCoinView();
		}

		private void FlyToTarget(GameObject flyer, TargetModel target, float delay, float extraDuration, System.Action onLanded) {
			string trackerKey = AnimationTracker.Instance.RegisterAnimation(flyer, "TargetTween " + target.type);
			DOTween.Sequence()
				.AppendInterval(delay)
				.Append(flyer.transform.DOMove(targetsView.GetItemPosition(target.type), tweenDuration + extraDuration).SetEase(Ease.InSine))
				.OnComplete(() => {
					AnimationTracker.Instance.UnregisterAnimation(trackerKey);
					target.commits--;
					onLanded();
					AddToTarget(target.type);
				});
		}

		private TargetModel GetTarget(TargetType type) {
			return currentTargets.Find(t => t.type == type);
		}

		/// <summary>
		/// The goal a drop counts for; None for drops no goal collects.
		/// </summary>
		private static TargetType GetTargetType(DropType type) {
			switch (type) {
				case DropType.Color1: return TargetType.Color1;
				case DropType.Color2: return TargetType.Color2;
				case DropType.Color3: return TargetType.Color3;
				case DropType.Color4: return TargetType.Color4;
				case DropType.Color5: return TargetType.Color5;
				case DropType.Color6: return TargetType.Color6;
				case DropType.CookieAnimal1:
				case DropType.CookieAnimal2:
				case DropType.CookieAnimal3:
					return TargetType.CookieAnimal;
				case DropType.Almond: return TargetType.Almond;
				default: return TargetType.None;
			}
		}
	}
}
