using com.calnero.core.assetloader;
using com.calnero.localization;
using com.calnero.managers.inventoryManager;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Match3 {
	/// <summary>
	/// Tutorials in a level. A level tutorial allows only its next move on the board until all its
	/// moves are made. At the unlock level of the hammer or rainbow hammer, a booster tutorial has
	/// the player select it and use it once; it is then complete for good.
	/// </summary>
	public class Match3TutorialManager : MonoBehaviour {
		private const int DefaultBoosterUnlockLevel = 50000;
		private const string CollectionPath = "Match3Tutorials";

		[Inject]
		private TutorialManager tutorialManager;
		[Inject]
		private InventoryManager inventoryManager;
		[Inject]
		private UnlockManager unlockManager;

		public static Match3TutorialManager Instance;

		public GameObject tutorialPanel;
		public Text tutorialText;

		private Match3TutorialCollection collection;
		private Match3LevelTutorial levelTutorial;
		private int stepIndex;
		private int completedLevelNo;
		private BoosterType boosterTutorial = BoosterType.None;
		private bool boosterSelected;

		private void Awake() {
			Instance = this;
		}

		private void Start() {
			AssetLoaderService.AssetLoader.ReadCollection<Match3TutorialCollection>(CollectionPath, c => collection = c);
		}

		/// <summary>
		/// Whether a tutorial runs or waits to start in the current level.
		/// </summary>
		public bool HasTutorial() {
			return levelTutorial != null || boosterTutorial != BoosterType.None || FindLevelTutorial() != null || FindBoosterTutorial() != BoosterType.None;
		}

		/// <summary>
		/// Starts the level's tutorial, or else its booster tutorial: the booster's button shows
		/// its arrow. Hints stay off while either runs, since they would point at other moves.
		/// </summary>
		public void StartTutorials() {
			levelTutorial = FindLevelTutorial();
			stepIndex = 0;
			if (levelTutorial != null) {
				tutorialText.text = LocalizationManager.Instance.GetLocalizedString(levelTutorial.textKey);
				tutorialPanel.SetActive(true);
				HintManager.Instance.DisableHints();
				return;
			}
			boosterTutorial = FindBoosterTutorial();
			boosterSelected = false;
			if (boosterTutorial == BoosterType.Hammer) {
				BoosterManager.Instance.hammerBoosterItem.SetTutorialMode(() => { });
				HintManager.Instance.DisableHints();
			} else if (boosterTutorial == BoosterType.RainbowHammer) {
				BoosterManager.Instance.rainbowHammerBoosterItem.SetTutorialMode(() => { });
				HintManager.Instance.DisableHints();
			}
		}

		public bool IsSwapActionAllowed(SquarePosition position, SquarePosition targetPosition) {
			if (boosterTutorial != BoosterType.None) {
				return false;
			}
			if (levelTutorial == null) {
				return true;
			}
			Match3TutorialStep step = levelTutorial.steps[stepIndex];
			SquarePosition stepPosition = SquarePosition.New(step.col, step.row);
			SquarePosition stepTarget = SquarePosition.New(step.targetCol, step.targetRow);
			return position.Equals(stepPosition) && targetPosition.Equals(stepTarget) || position.Equals(stepTarget) && targetPosition.Equals(stepPosition);
		}

		/// <summary>
		/// A tap on the board: a double click, or the use of a hammer.
		/// </summary>
		public bool IsDoubleClickActionAllowed(SquarePosition position) {
			if (boosterTutorial != BoosterType.None) {
				return boosterSelected;
			}
			if (levelTutorial == null) {
				return true;
			}
			Match3TutorialStep step = levelTutorial.steps[stepIndex];
			return step.col == step.targetCol && step.row == step.targetRow && position.Equals(SquarePosition.New(step.col, step.row));
		}

		public bool IsBoosterSelectionAllowed() {
			if (boosterTutorial != BoosterType.None) {
				return !boosterSelected;
			}
			return levelTutorial == null;
		}

		public void SendBoardSwapAction() {
			CompleteStep();
		}

		public void SendBoardDoubleClickAction() {
			CompleteStep();
		}

		public void SendHammerSelectionAction() {
			boosterSelected = true;
		}

		public void SendRainbowHammerSelectionAction() {
			boosterSelected = true;
		}

		/// <summary>
		/// The level tutorial moves on to its next move and ends after the last; a booster
		/// tutorial ends with the booster's use. Hints come back when a tutorial ends.
		/// </summary>
		private void CompleteStep() {
			if (boosterTutorial != BoosterType.None) {
				tutorialManager.CompleteTutorial(boosterTutorial == BoosterType.Hammer ? TutorialDataType.HammerTutorial : TutorialDataType.RainbowHammerTutorial);
				boosterTutorial = BoosterType.None;
				HintManager.Instance.EnableHints();
			} else if (levelTutorial != null) {
				stepIndex++;
				if (stepIndex == levelTutorial.steps.Count) {
					completedLevelNo = levelTutorial.levelNo;
					levelTutorial = null;
					tutorialPanel.SetActive(false);
					HintManager.Instance.EnableHints();
				}
			}
		}

		private Match3LevelTutorial FindLevelTutorial() {
			int levelNo = LevelManager.Instance.currentLevelNo;
			if (collection == null || levelNo == completedLevelNo) {
				return null;
			}
			return collection.tutorials.Find(t => t.levelNo == levelNo);
		}

		/// <summary>
		/// The hammer or rainbow hammer when the level is its unlock level, the player has one and
		/// its tutorial was never completed.
		/// </summary>
		private BoosterType FindBoosterTutorial() {
			if (IsBoosterTutorialDue(BoosterType.Hammer, TutorialDataType.HammerTutorial)) {
				return BoosterType.Hammer;
			}
			if (IsBoosterTutorialDue(BoosterType.RainbowHammer, TutorialDataType.RainbowHammerTutorial)) {
				return BoosterType.RainbowHammer;
			}
			return BoosterType.None;
		}

		private bool IsBoosterTutorialDue(BoosterType boosterType, TutorialDataType tutorialDataType) {
			int unlockLevel = GameConfigurationManager.Instance.GetIntConfiguration("UnlockLevel.Booster." + boosterType, DefaultBoosterUnlockLevel);
			return LevelManager.Instance.currentLevelNo == unlockLevel
				&& !tutorialManager.IsTutorialComplete(tutorialDataType)
				&& unlockManager.IsUnlocked(UnlockType.Booster, (int)boosterType)
				&& inventoryManager.GetValue(ExchangeType.Booster, (int)boosterType) > 0;
		}
	}
}
