/*
 * Drives one booster button on the level-entry screen, showing exactly one of three button states
 * from the booster's inventory count, unlock state and local selection flag. SetType or
 * SetTutorialMode set the state and call UpdateView, which rebuilds the view from scratch each
 * time. Click handlers change the selection, open the shop, or notify the match-3 tutorial, and
 * then call UpdateView again. Hammer and RainbowHammer also mirror their selection into
 * BoosterManager, and each stays locked while the other is selected. RefreshAfterBuy counts the
 * displayed number up to the new stock.
 */
using DG.Tweening;
using com.calnero.managers.inventoryManager;
using Match3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using UnityEngine.SceneManagement;

public class BoosterItem : MonoBehaviour
{
  [Inject]
  private InventoryManager inventoryManager;
  [Inject]
  private UnlockManager unlockManager;
  [Inject]
  private PopupManager popupManager;

  public Button enabledButton;
  public Button disabledButton;
  public Button selectedButton;
  public Text boosterCountText;
  public GameObject countObj;
  public GameObject plusObj;
  public Image tutorialArrow;
  public Match3SoundComponent amountIncreaseSound;
  /// <summary>
  /// Cached inventory count from the last UpdateView or AnimateIncrease; click handlers read it to
  /// decide between opening the shop and toggling selection.
  /// </summary>
  private int amount;
  private bool isSelected;

  private bool tutorialModeSet;
  /// <summary>
  /// One-shot action run on the next enabled-button click, then cleared along with tutorialModeSet.
  /// </summary>
  private System.Action tutorialCompleteCallback;

  private BoosterType boosterType;

  public void SetType(BoosterType boosterType)
  {
    this.boosterType = boosterType;
    UpdateView();
  }

  public void SetTutorialMode(System.Action tutorialCompleteCallback) {
    tutorialModeSet = true;
    this.tutorialCompleteCallback = tutorialCompleteCallback;
    UpdateView();
  }

  public void UpdateView()
  {
    // All three buttons are hidden first so that each branch below only has to turn one of them
    // back on.
    enabledButton.gameObject.SetActive(false);
    disabledButton.gameObject.SetActive(false);
    selectedButton.gameObject.SetActive(false);

    if(tutorialArrow != null)
    {
      // Kills the bobbing tween before hiding the arrow, so repeated UpdateView calls never stack
      // looping tweens.
      tutorialArrow.GetComponent<RectTransform>().DOKill();
      tutorialArrow.gameObject.SetActive(false);
    }


    amount = inventoryManager.GetValue(ExchangeType.Booster, (int)boosterType);
    if (unlockManager.IsUnlocked(UnlockType.Booster, (int)boosterType))
    {
      // An unlocked booster with zero stock shows the enabled button with a plus badge; clicking
      // it opens the shop.
      if (amount == 0)
      {
        countObj.SetActive(false);
        plusObj.SetActive(true);
        enabledButton.gameObject.SetActive(true);
      }
      else
      {
        countObj.SetActive(true);
        plusObj.SetActive(false);
        boosterCountText.text = amount.ToString();
        if (isSelected)
        {
          selectedButton.gameObject.SetActive(true);
        }
        else
        {
          enabledButton.gameObject.SetActive(true);
          if(tutorialModeSet) {
            tutorialArrow.gameObject.SetActive(true);
            // The arrow returns to the origin first because the tween below is relative to its
            // current position.
            tutorialArrow.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            // Moves the arrow 25 units down over 0.5 s and back, repeating forever, until the next
            // UpdateView kills it.
            tutorialArrow.GetComponent<RectTransform>().DOAnchorPosY(-25,0.5f).SetEase(Ease.Linear).SetRelative().SetLoops(-1, LoopType.Yoyo);
          }
        }
      }
    }
    else
    {
      disabledButton.gameObject.SetActive(true);
    }
  }

  public void OnEnabledButtonClick()
  {
    if(amount == 0) {
      // With zero stock, the hammer types do not open the shop while a tutorial is running or user
      // actions are locked.
      if((this.boosterType == BoosterType.Hammer || this.boosterType == BoosterType.RainbowHammer) && (Match3TutorialManager.Instance.HasTutorial() || StateManager.Instance.IsUserActionsLocked())) {
        return;
      }

      isSelected = false;
      var boosterShopPopup = popupManager.Show<BoosterShopPopup>();
      boosterShopPopup.Init(this.boosterType);
      if(SceneManager.GetActiveScene().name == "Match3Scene") {
        // Input is locked while the shop is open, but only inside the match-3 scene.
        StateManager.Instance.LockUserActions();
      }
    } else if(this.boosterType == BoosterType.Hammer) {
      if(!Match3TutorialManager.Instance.HasTutorial()) {
        ToggleSelection();
      } else {
        if(Match3TutorialManager.Instance.IsBoosterSelectionAllowed()) {
          ToggleSelection();
          // The tutorial is told about the hammer selection only after the toggle is allowed and
          // has run.
          Match3TutorialManager.Instance.SendHammerSelectionAction();
        }
      }
    } else if(this.boosterType == BoosterType.RainbowHammer) {
      if(!Match3TutorialManager.Instance.HasTutorial()) {
        ToggleSelection();
      } else {
        if(Match3TutorialManager.Instance.IsBoosterSelectionAllowed()) {
          ToggleSelection();
          Match3TutorialManager.Instance.SendRainbowHammerSelectionAction();
        }
      }
    } else {
      ToggleSelection();
    }

    // Fires on any enabled-button click that gets this far, shop or toggle, and fires only once
    // because it is then cleared.
    if(tutorialCompleteCallback != null) {
      tutorialCompleteCallback();
      tutorialModeSet = false;
      tutorialCompleteCallback = null;
    }

    UpdateView();
  }

  public void OnDisabledButtonClick()
  {
    isSelected = false;
    UpdateView();
  }

  public void OnSelectedButtonClick()
  {
    // Neither hammer can be deselected while a tutorial is running.
    if(this.boosterType == BoosterType.Hammer) {
     if(!Match3TutorialManager.Instance.HasTutorial()) {
        ToggleSelection();
      }
    } else if(this.boosterType == BoosterType.RainbowHammer) {
     if(!Match3TutorialManager.Instance.HasTutorial()) {
        ToggleSelection();
      }
    } else {
      ToggleSelection();
    }

    UpdateView();
  }
  void ToggleSelection() {
    // The hammer toggles only if the tutorial allows selection, the rainbow hammer is not
    // selected, and input is unlocked; otherwise the click does nothing.
    if(this.boosterType == BoosterType.Hammer && Match3TutorialManager.Instance.IsBoosterSelectionAllowed()) {
      if(!BoosterManager.Instance.IsRainbowHammerSelected() && !StateManager.Instance.IsUserActionsLocked()) {
        isSelected = !isSelected;
        BoosterManager.Instance.SetHammerSelection(isSelected);
      }
    } else if(this.boosterType == BoosterType.RainbowHammer && Match3TutorialManager.Instance.IsBoosterSelectionAllowed()) {
      if(!BoosterManager.Instance.IsHammerSelected() && !StateManager.Instance.IsUserActionsLocked()) {
        isSelected = !isSelected;
        BoosterManager.Instance.SetRainbowHammerSelection(isSelected);
      }
    } else {
      // Other booster types flip their flag without any external checks.
      isSelected = !isSelected;
    }
  }

  public bool IsSelected()
  {
    return isSelected;
  }

  public void ResetView()
  {
    isSelected = false;
    UpdateView();
  }

  /// <summary>
  /// Sets the flag without refreshing; the view shows it on the next UpdateView, for example the
  /// one inside SetType.
  /// </summary>
  public void PreSelect()
  {
    isSelected = true;
  }

  public void RefreshAfterBuy()
  {
    isSelected = false;
    // Stops any count animation still running so two never write the text at once.
    StopAllCoroutines();
    StartCoroutine(AnimateIncrease());
  }

  private System.Collections.IEnumerator AnimateIncrease()
  {
    int oldValue = amount;
    int newValue = inventoryManager.GetValue(ExchangeType.Booster, (int)boosterType);
    // The count is stored before the first wait, so clicks during the animation already see the
    // new stock.
    amount = newValue;
    if (oldValue != newValue)
    {
      countObj.SetActive(true);
      plusObj.SetActive(false);
      enabledButton.gameObject.SetActive(true);
      boosterCountText.text = oldValue.ToString();

      yield return new WaitForSeconds(0.25f);
      // Example: old 0 and new 3 shows 0, then 1, 2 and 3, each with a sound and a 0.25 s wait. If
      // the new value is lower, the loop is skipped. If the value is unchanged, nothing is
      // redrawn.
      for (int i = oldValue + 1; i <= newValue; i++)
      {
        boosterCountText.text = i.ToString();
        amountIncreaseSound.PlayAudio();
        yield return new WaitForSeconds(0.25f);
      }

      UpdateView();
    }
  }
}
