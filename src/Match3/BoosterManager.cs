using System;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Match3 {
	/// <summary>
	/// The boosters in a level: the pre-level boosters chosen before it start as power-ups on the
	/// board, and the hammer and rainbow hammer of the booster bar act on the next square tapped.
	/// Every booster used is taken from the inventory.
	/// </summary>
	public class BoosterManager : MonoBehaviour {
		[Inject]
		private InventoryManager inventoryManager;
		[Inject]
		private UnlockManager unlockManager;

		public static BoosterManager Instance;

		public BoosterItem hammerBoosterItem;
		public BoosterItem rainbowHammerBoosterItem;

		private bool hammerSelected;
		private bool rainbowHammerSelected;
		private HashSet<BoosterType> usedBoosters = new HashSet<BoosterType>();

		private void Awake() {
			Instance = this;
		}

		private void Start() {
			hammerBoosterItem.SetType(BoosterType.Hammer);
			rainbowHammerBoosterItem.SetType(BoosterType.RainbowHammer);
		}

		/// <summary>
		/// While a hammer is selected, a tap on the board (not on the interface) uses it there.
		/// </summary>
		private void Update() {
			if ((hammerSelected || rainbowHammerSelected) && Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()) {
				Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				UseHammer(BoardManager.Instance.RealPositionToSquarePosition(point - Vector3.one / 2));
			}
		}

		public bool IsHammerSelected() {
			return hammerSelected;
		}

		public bool IsRainbowHammerSelected() {
			return rainbowHammerSelected;
		}

		public void SetHammerSelection(bool isSelected) {
			hammerSelected = isSelected;
		}

		public void SetRainbowHammerSelection(bool isSelected) {
			rainbowHammerSelected = isSelected;
		}

		/// <summary>
		/// The pre-level boosters chosen for this level and not yet used.
		/// </summary>
		public bool IsAnyBoosterSelected() {
			return LevelManager.Instance.selectedBoostersToLoad.Count > 0;
		}

		/// <summary>
		/// Takes each chosen pre-level booster from the inventory and places its power-ups: a
		/// rainbow, a bomb and a firework, or two planes. onComplete runs once all have landed.
		/// </summary>
		public void ActivateBoosters(Action onComplete) {
			List<DropType> dropTypes = new List<DropType>();
			foreach (BoosterType boosterType in LevelManager.Instance.selectedBoostersToLoad) {
				inventoryManager.Process(new ExchangeData(ExchangeType.Booster, (int)boosterType, -1), 0, (int)boosterType);
				usedBoosters.Add(boosterType);
				switch (boosterType) {
					case BoosterType.Rainbow:
						dropTypes.Add(DropType.Rainbow);
						break;
					case BoosterType.BombAndFirework:
						dropTypes.Add(DropType.Bomb);
						dropTypes.Add(UnityEngine.Random.Range(0, 2) == 0 ? DropType.FireworkHorizontal : DropType.FireworkVertical);
						break;
					case BoosterType.DoublePlanes:
						dropTypes.Add(DropType.Plane);
						dropTypes.Add(DropType.Plane);
						break;
				}
			}
			LevelManager.Instance.selectedBoostersToLoad.Clear();
			CreatePowerUps(dropTypes.ToArray(), onComplete);
		}

		public void CreatePowerUps(DropType[] dropTypes) {
			CreatePowerUps(dropTypes, () => { });
		}

		/// <summary>
		/// Puts the power-ups on random squares holding a plain drop; with fewer such squares, the
		/// rest are not placed.
		/// </summary>
		private void CreatePowerUps(DropType[] dropTypes, Action onComplete) {
			List<SquareModel> squares = StateManager.Instance.RandomPowerUpPositions();
			int count = Mathf.Min(dropTypes.Length, squares.Count);
			int completeCount = 0;
			if (count == 0) {
				onComplete();
			}
			for (int i = 0; i < count; i++) {
				SquareModel square = squares[i];
				ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(square));
				DropManager.Instance.CreatePowerUp(square.pos, dropTypes[i], false, () => { }, () => {
					completeCount++;
					if (completeCount == count) {
						onComplete();
					}
				});
			}
		}

		/// <summary>
		/// Shows the new stock of the booster bar after a purchase.
		/// </summary>
		public void RefreshViewsAfterBuy() {
			hammerSelected = false;
			rainbowHammerSelected = false;
			hammerBoosterItem.RefreshAfterBuy();
			rainbowHammerBoosterItem.RefreshAfterBuy();
		}

		/// <summary>
		/// After a lost level: the first unlocked pre-level booster not used in it, or None.
		/// </summary>
		public BoosterType CheckRecommendation() {
			foreach (BoosterType boosterType in new[] { BoosterType.Rainbow, BoosterType.BombAndFirework, BoosterType.DoublePlanes }) {
				if (unlockManager.IsUnlocked(UnlockType.Booster, (int)boosterType) && !usedBoosters.Contains(boosterType)) {
					return boosterType;
				}
			}
			return BoosterType.None;
		}

		/// <summary>
		/// The hammer hits the square once: an obstacle or the gnome ice on it, else its drop; a
		/// power-up there fires. The rainbow hammer clears every drop of the tapped drop's colour.
		/// The booster is then used up and deselected.
		/// </summary>
		private void UseHammer(SquarePosition position) {
			SquareModel square = BoardManager.Instance.GetSquare(position);
			if (square.type != SquareType.Base || !square.HasDrop() && !square.HasObstacle() || BoardManager.Instance.IsLocked(position) || StateManager.Instance.IsUserActionsLocked()) {
				return;
			}
			if (!Match3TutorialManager.Instance.IsDoubleClickActionAllowed(position)) {
				return;
			}
			BoosterType boosterType = hammerSelected ? BoosterType.Hammer : BoosterType.RainbowHammer;
			if (hammerSelected) {
				if (square.HasObstacle() || GnomeManager.Instance.GetIceObstacle(position) != null) {
					TriggerRouter.Trigger(position, TriggerSource.Hammer);
				} else {
					PowerUpManager.Instance.TriggerByPowerUp(position, "Hammer");
				}
			} else {
				if (square.HasObstacle() || PowerUpManager.Instance.IsPowerUp(position) || !square.container.drop.isMatchable) {
					return;
				}
				PowerUpManager.Instance.rainbowConsumer.ConsumeRainbow(position, square.container.drop.type);
			}
			inventoryManager.Process(new ExchangeData(ExchangeType.Booster, (int)boosterType, -1), 0, (int)boosterType);
			hammerSelected = false;
			rainbowHammerSelected = false;
			hammerBoosterItem.ResetView();
			rainbowHammerBoosterItem.ResetView();
			HintManager.Instance.Reset();
			Match3TutorialManager.Instance.SendBoardDoubleClickAction();
		}
	}
}
