/*
 * Drives the in-game debug panel. Dropdown and button handlers change the sprite sets used by
 * drops and board squares, toggle per-square debug views, spawn random power-ups, step through or
 * pick levels, and unlock boosters. The GetSelected getters read back the chosen set indices.
 * Changing a set resets hints and asks the board or the drop views to redraw.
 */
using FluxCore;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Match3 {
  public class DebugManager : MonoBehaviour {
    [Inject] private PopupManager popupManager;
    [Inject] private UnlockManager unlockManager;

    /// <summary>
    /// Set in Awake. Other code reaches the debug settings through this field, so it stays null
    /// until this component has woken.
    /// </summary>
    public static DebugManager Instance;

    public GameObject DebugUI;
    public LevelNameView levelName;

    public Dropdown emptyProbabilityDropdown;
    public Dropdown obstacleProbabilityDropdown;
    public Dropdown dropSetDropdown;
    public Dropdown boardSetDropdown;

    /// <summary>
    /// Indexed by the drop set dropdown's value, so the list order must match the dropdown options.
    /// </summary>
    public List<DropViewSet> dropViewSets = new List<DropViewSet>();
    public List<BoardSet> boardSets = new List<BoardSet>();

    public DebugActionMode actionMode;
    public bool enableSquareDebug = false;
    public bool enablePlaneTargetDebug = false;

    public int emptySquareProbability = 10;
    public int obstacleSquareProbability = 10;

    private int selectedDropSet = 0;

    private int selectedBoardSet = 0;

    /// <summary>
    /// Stores the new index and resets hints. Then it redraws the view of every square holding a
    /// drop, so each one shows sprites from the newly chosen set.
    /// </summary>
    public void ChangeSelectedDropSet() {
      selectedDropSet = dropSetDropdown.value;
      HintManager.Instance.Reset();
      foreach (SquareModel square in SingletonComponent<LevelManager>.Instance.currentLevel.squares.Values) {
        if (square.HasDrop()) {
          ContainerManager.Instance.GetContainerController(square).dropController.view.RefreshView();
        }
      }
    }

    /// <summary>
    /// Same steps as the drop set change, but the board is redrawn through BoardManager.
    /// </summary>
    public void ChangeSelectedBoardSet() {
      selectedBoardSet = boardSetDropdown.value;
      HintManager.Instance.Reset();
      BoardManager.Instance.RefreshBoardViews();
    }

    public List<Sprite> GetSelectedDropViewSprites() {
      return dropViewSets[selectedDropSet].sprites;
    }

    public List<Sprite> GetSelectedDropViewGlows() {
      return dropViewSets[selectedDropSet].glows;
    }

    public List<Sprite> GetSelectedBoardSprites() {
      return boardSets[selectedBoardSet].sprites;
    }

    private void Awake() {
      Instance = this;
    }

    /// <summary>
    /// Flips the panel's visibility and refreshes the level number shown, both when opening and
    /// when closing.
    /// </summary>
    public void ShowDebugUI() {
      DebugUI.SetActive(!DebugUI.activeSelf);
      levelName.Set(SingletonComponent<LevelManager>.Instance.currentLevelNo.ToString());
    }

    /// <summary>
    /// Sets the SquareDebugView component on every square view to match the new flag.
    /// </summary>
    public void ToggleSquareDebug() {
      enableSquareDebug = !enableSquareDebug;
      foreach (SquareView squareView in BoardManager.Instance.boardSquaresController.boardSquaresView.squareObjects.Values) {
        SquareDebugView squareDebugView = squareView.GetComponent<SquareDebugView>();
        squareDebugView.enabled = enableSquareDebug;
      }
    }

    public void TogglePlaneTargetDebug() {
      enablePlaneTargetDebug = !enablePlaneTargetDebug;
    }

    public void StartTutorials() {
      Match3TutorialManager.Instance.StartTutorials();
    }

    /// <summary>
    /// Turns up to three random base squares into power-ups. Squares without a container, or
    /// already holding a power-up, are not candidates.
    /// </summary>
    public void RandomPowerUps() {
      List<SquareModel> baseSquares = new List<SquareModel>();
      foreach (SquareModel square in BoardManager.Instance) {
        if (square.type == SquareType.Base && ContainerManager.Instance.HasContainerAt(square.pos)) {
          if (square.HasDrop() && PowerUpManager.Instance.IsPowerUp(square.container.drop)) {
            continue;
          };
          baseSquares.Add(square);
        }
      }

      baseSquares.Shuffle();
      int spawnCount = Mathf.Min(baseSquares.Count, 3);

      for (int i = 0; i < spawnCount; i++) {
        SquareModel square = baseSquares[i];
        // The old container is removed and destroyed first, so CreateDrop builds a fresh one on
        // the emptied square.
        ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(square));
        // The int overload of Range excludes 13, giving 0 to 12. The chances are: Bomb 4 in 13,
        // horizontal Firework 4 in 13, vertical Firework 2 in 13, Rainbow 2 in 13, Plane 1 in 13.
        int randomPowerUp = UnityEngine.Random.Range(0, 13);
        if (randomPowerUp < 4) {
          DropManager.Instance.CreateDrop(square.pos, DropType.Bomb, true);
        } else if (randomPowerUp < 8) {
          DropManager.Instance.CreateDrop(square.pos, DropType.FireworkHorizontal, true);
        } else if (randomPowerUp < 10) {
          DropManager.Instance.CreateDrop(square.pos, DropType.FireworkVertical, true);
        } else if (randomPowerUp < 12) {
          DropManager.Instance.CreateDrop(square.pos, DropType.Rainbow, true);
        } else {
          DropManager.Instance.CreateDrop(square.pos, DropType.Plane, true);
        }
      }
    }

    public void OpenLevelSelectionPopup() {
      LevelSelectionPopup popup = popupManager.Show<LevelSelectionPopup>();
      popup.Init();
    }

    /// <summary>
    /// Starts one past the current level, capped at the debug level count. It then walks upward
    /// past numbers with no level data, stopping at 500. For example, current level 7 with level 8
    /// missing loads 9.
    /// </summary>
    public void NextLevel() {
      int minLevel = SingletonComponent<LevelManager>.Instance.currentLevelNo + 1;

      int max = SingletonComponent<LevelManager>.Instance.GetDebugLevelCount(LevelType.Master);
      minLevel = Mathf.Min(minLevel, max);

      for (; SingletonComponent<LevelManager>.Instance.GetLevelData(minLevel, LevelType.Master) == null && minLevel < 500; minLevel++) {

      }

      SingletonComponent<LevelManager>.Instance.LoadLevel(minLevel, LevelType.Master);
      levelName.Set(minLevel.ToString());
    }

    /// <summary>
    /// Mirror of NextLevel. Starts one below the current level but at least 1, then walks downward
    /// past missing levels until data is found or the number reaches 0.
    /// </summary>
    public void PreviousLevel() {
      int maxLevel = SingletonComponent<LevelManager>.Instance.currentLevelNo - 1;
      int min = 1;
      maxLevel = Mathf.Max(maxLevel, min);

      for (; SingletonComponent<LevelManager>.Instance.GetLevelData(maxLevel, LevelType.Master) == null && maxLevel > 0; maxLevel--) {

      }

      SingletonComponent<LevelManager>.Instance.LoadLevel(maxLevel, LevelType.Master);
      levelName.Set(maxLevel.ToString());
    }

    public void ChangeActionMode() {
      ActionSelectionPopup popup = popupManager.Show<ActionSelectionPopup>();
      popup.Init();
    }

    /// <summary>
    /// Dropdown index times ten, so index 3 gives 30.
    /// </summary>
    public void ChangeEmptyProbability() {
      emptySquareProbability = emptyProbabilityDropdown.value * 10;
    }

    public void ChangeObstacleProbability() {
      obstacleSquareProbability = obstacleProbabilityDropdown.value * 10;
    }

    /// <summary>
    /// Unlocks five booster types, each by its enum value cast to int.
    /// </summary>
    public void UnlockBoosters() {
      unlockManager.Unlock(UnlockType.Booster, (int)BoosterType.BombAndFirework);
      unlockManager.Unlock(UnlockType.Booster, (int)BoosterType.RainbowHammer);
      unlockManager.Unlock(UnlockType.Booster, (int)BoosterType.DoublePlanes);
      unlockManager.Unlock(UnlockType.Booster, (int)BoosterType.Hammer);
      unlockManager.Unlock(UnlockType.Booster, (int)BoosterType.Rainbow);
    }

    public void LoadTestLevel() {
      SingletonComponent<LevelManager>.Instance.LoadTestLevel();
    }
  }

  [Serializable]
  public class DropViewSet {
    public List<Sprite> sprites;
    public List<Sprite> glows;
  }

  [Serializable]
  public class BoardSet {
    public List<Sprite> sprites;
  }
}
