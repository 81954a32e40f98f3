/*
 * Pre-level popup that shows the level title and goals and lets the player pick boosters. It then
 * either loads the match-3 scene with the chosen boosters or returns when closed. Init must run
 * before Start, which reads the level and mode. After the show animation, CheckTutorial may dim
 * the screen and lift one booster above the dim as a one-time tutorial. OnClose undoes the HUD or
 * panel changes made in Start, unless Play was pressed.
 */
using System.Collections.Generic;
using DG.Tweening;
using FluxCore;
using com.calnero.localization;
using Match3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using UnityEngine.Events;

public class LevelEnterPopup : BasePopup
{
  [Inject]
  private LoadingManager _loadingManager;
  [Inject]
  private TutorialManager _tutorialManager;
  [Inject]
  private LocalizationManager _localizationManager;
  [Inject]
  private GameConfigurationManager _gameConfigurationManager;
  [Inject]
  private LevelManager _levelManager;
  [Inject]
  private MockScoreManager _mockScoreManager;

  [SerializeField]
  private Button CloseButton;
  [SerializeField]
  private Button PlayButton;
  [SerializeField]
  private Button RetryButton;
  [SerializeField]
  private Text LevelText;
  [SerializeField]
  private Transform TargetPanel;
  [SerializeField]
  private LevelTargetItem LevelTargetItemPrefab;

  public BoosterItem rainbowBoosterItem;
  public BoosterItem bombFireworkBoosterItem;
  public BoosterItem doublePlaneBoosterItem;

  public GameObject retryAudioSourceObj;

  public Image tutorialFade;
  public TutorialBubbleController tutorialBubble;

  private Transform previousParent;

  private int level;
  private List<TargetData> targets;
  private bool match3Mode;
  /// <summary>
  /// Set before hiding so that OnClose skips the close-without-playing path.
  /// </summary>
  private bool playButtonClicked;

  public void Init(int level, bool match3Mode = false)
  {
    this.level = level;
    this.match3Mode = match3Mode;
  }

  /// <summary>
  /// Only the three boosters shown here can be preselected; other types are ignored.
  /// </summary>
  public void PreSelectBoosters(List<BoosterType> boosterTypes)
  {
    foreach (BoosterType boosterType in boosterTypes)
    {
      switch (boosterType)
      {
        case BoosterType.BombAndFirework:
          bombFireworkBoosterItem.PreSelect();
          break;

        case BoosterType.Rainbow:
          rainbowBoosterItem.PreSelect();
          break;

        case BoosterType.DoublePlanes:
          doublePlaneBoosterItem.PreSelect();
          break;

        default:
          break;
      }
    }
  }
  public override void PlayShowAnimation(System.Action callback = null)
  {

        // The hint check runs once the show animation ends, then the caller's callback.
        base.PlayShowAnimation(() => {
          CheckTutorial();
          if (callback != null)
          {
            callback();
          }
        });
      }

  /// <summary>
  /// The SetType calls also refresh each booster's view, which makes earlier PreSelect calls
  /// visible.
  /// </summary>
  protected void Start()
  {
    CloseButton.onClick.AddListener(CloseButtonClicked);
    PlayButton.onClick.AddListener(PlayButtonClicked);
    RetryButton.onClick.AddListener(RetryButtonClicked);

    bombFireworkBoosterItem.SetType(BoosterType.BombAndFirework);
    doublePlaneBoosterItem.SetType(BoosterType.DoublePlanes);
    rainbowBoosterItem.SetType(BoosterType.Rainbow);

    // The hard-level check uses MockScoreManager's level, while the number shown is the level
    // passed to Init.
    if (_levelManager.IsHardLevel(_mockScoreManager.GetLevel(),LevelType.Master)) 
    {
      LevelText.text = _localizationManager.GetLocalizedString("ui.popup.levelenter.title.hardlevel") + " " + level;
    } 
    else 
    {
      LevelText.text = _localizationManager.GetLocalizedString("ui.popup.levelenter.title.level") + " " + level;
    }

    targets = _levelManager.GetTargetsFor(level, LevelType.Master);
    foreach (TargetData target in targets)
    {
      // Adds one goal item under the target panel per target, keeping the panel's layout
      // (worldPositionStays is false).
      LevelTargetItem levelTargetItem = Instantiate(LevelTargetItemPrefab, TargetPanel, false);
      levelTargetItem.Init(target);
    }

    RetryButton.gameObject.SetActive(match3Mode);
    PlayButton.gameObject.SetActive(!match3Mode);
    if (match3Mode)
    {
      // In match-3 mode the popup is opened over the board, so the side panels are hidden instead
      // of the HUD.
      var _leftPanel = SingletonComponent<SceneResourceHolder>.Instance.GetGameObjectOnScene("LeftPanel");
      if (_leftPanel != null)
      {
        _leftPanel.SetActive(false);
      }
      var _settingsPanel = SingletonComponent<SceneResourceHolder>.Instance.GetGameObjectOnScene("SettingsPanel");
      if (_settingsPanel != null)
      {
        _settingsPanel.SetActive(false);
      }
    }
    else
    {
      // The "LevelEnterPopup_Lock" key is paired with the Show call in OnClose.
      SingletonComponent<SceneResourceHolder>.Instance.Hud.Hide("LevelEnterPopup_Lock");
    }
    retryAudioSourceObj.SetActive(match3Mode);
  }

  private void CheckTutorial(){
    
    // Clears any dim or bubble left from before, so only the matching booster's tutorial is shown.
    tutorialFade.DOKill();
    tutorialFade.gameObject.SetActive(false);
    tutorialBubble.gameObject.SetActive(false);
    
    int currentLevel = _mockScoreManager.GetLevel();
    // The unlock levels come from configuration (defaults 13, 20 and 25). If two of them are
    // configured equal, only the first matching branch runs.
    if (currentLevel == _gameConfigurationManager.GetIntConfiguration("UnlockLevel.Booster.Rainbow", 13)) {
      if(!_tutorialManager.IsTutorialComplete(TutorialDataType.BoosterRainbowUse)) {
          ShowTutorialFade();
          tutorialBubble.SetText(_localizationManager.GetLocalizedString("puzzle.tutorial.booster.use.rainbow"));
          tutorialBubble.gameObject.SetActive(true);
          tutorialBubble.ShowBubble();

          previousParent = rainbowBoosterItem.transform.parent;
          // The booster is made a child of the dim overlay so it draws above the dim and stays
          // clickable. previousParent remembers where to put it back.
          rainbowBoosterItem.transform.SetParent(tutorialFade.transform);
          // Runs on the booster's first enabled-button click. It undims, marks the tutorial
          // complete so it will not show again, and restores the booster's parent.
          rainbowBoosterItem.SetTutorialMode(()=> {
            HideTutorialFade();
            tutorialBubble.HideBubble();
            _tutorialManager.CompleteTutorial(TutorialDataType.BoosterRainbowUse);
            rainbowBoosterItem.transform.SetParent(previousParent);
          });
      }
    }
    else if (currentLevel == _gameConfigurationManager.GetIntConfiguration("UnlockLevel.Booster.BombAndFirework", 20)) {
      if(!_tutorialManager.IsTutorialComplete(TutorialDataType.BoosterBombFireworkUse)) {
          ShowTutorialFade();
          tutorialBubble.SetText(_localizationManager.GetLocalizedString("puzzle.tutorial.booster.use.bombfirework"));
          tutorialBubble.gameObject.SetActive(true);
          tutorialBubble.ShowBubble();

          previousParent = bombFireworkBoosterItem.transform.parent;
          bombFireworkBoosterItem.transform.SetParent(tutorialFade.transform);
          bombFireworkBoosterItem.SetTutorialMode(()=> {
            HideTutorialFade();
            tutorialBubble.HideBubble();
            _tutorialManager.CompleteTutorial(TutorialDataType.BoosterBombFireworkUse);
            bombFireworkBoosterItem.transform.SetParent(previousParent);
          });
      }
    }
    else if (currentLevel == _gameConfigurationManager.GetIntConfiguration("UnlockLevel.Booster.DoublePlanes", 25)) {
      if(!_tutorialManager.IsTutorialComplete(TutorialDataType.BoosterDoublePlaneUse)) {
          ShowTutorialFade();
          tutorialBubble.SetText(_localizationManager.GetLocalizedString("puzzle.tutorial.booster.use.doubleplanes"));
          tutorialBubble.gameObject.SetActive(true);
          tutorialBubble.ShowBubble();

          previousParent = doublePlaneBoosterItem.transform.parent;
          doublePlaneBoosterItem.transform.SetParent(tutorialFade.transform);
          doublePlaneBoosterItem.SetTutorialMode(()=> {
            HideTutorialFade();
            tutorialBubble.HideBubble();
            _tutorialManager.CompleteTutorial(TutorialDataType.BoosterDoublePlaneUse);
            doublePlaneBoosterItem.transform.SetParent(previousParent);
          });
      }
    }
  }

  private void ShowTutorialFade(){
    tutorialFade.gameObject.SetActive(true);
    // Starts from transparent black and fades to half opacity over 0.25 s. DOKill stops any
    // running hide, whose completion would otherwise deactivate the overlay.
    tutorialFade.color = new Color(0,0,0,0);
    tutorialFade.DOKill();
    tutorialFade.DOFade(0.5f, 0.25f);
  }

  private void HideTutorialFade() {
    tutorialFade.DOKill();
    tutorialFade
      .DOFade(0f, 0.25f)
      .OnComplete(()=> {
        // The overlay is deactivated only after the fade-out finishes, so it never vanishes
        // abruptly.
        tutorialFade.gameObject.SetActive(false);
      });
  }
  public void RefreshViewsAfterBuy()
  {
    // Each item stops any count animation still running and animates from its cached count to the
    // new inventory count.
    bombFireworkBoosterItem.RefreshAfterBuy();
    doublePlaneBoosterItem.RefreshAfterBuy();
    rainbowBoosterItem.RefreshAfterBuy();
  }

  private void CloseButtonClicked()
  {
    PopupManager.Hide<LevelEnterPopup>();
  }

  private void PlayButtonClicked()
  {
    playButtonClicked = true;
    PopupManager.Hide<LevelEnterPopup>();

    // The level to load comes from MockScoreManager, not from the level passed to Init.
    _levelManager.levelToLoad = _mockScoreManager.GetLevel();

    // The list is cleared and rebuilt from the current selections, so picks from an earlier entry
    // do not carry over.
    _levelManager.selectedBoostersToLoad.Clear();
    if (bombFireworkBoosterItem.IsSelected())
    {
      _levelManager.selectedBoostersToLoad.Add(BoosterType.BombAndFirework);
    }
    if (doublePlaneBoosterItem.IsSelected())
    {
      _levelManager.selectedBoostersToLoad.Add(BoosterType.DoublePlanes);
    }
    if (rainbowBoosterItem.IsSelected())
    {
      _levelManager.selectedBoostersToLoad.Add(BoosterType.Rainbow);
    }

    _loadingManager.Load("Match3Scene", null);
  }

  private void RetryButtonClicked()
  {
    // Retry uses the same path as Play, reloading the match-3 scene with the selected boosters.
    PlayButtonClicked();
  }

  public override void OnClose()
  {
    base.OnClose();
    if (!playButtonClicked)
    {
      // Closing without playing goes back to the main scene in match-3 mode; otherwise it restores
      // the HUD hidden in Start.
      if (match3Mode)
      {
        _loadingManager.Load("MainScene", null);
      }
      else
      {
        SingletonComponent<SceneResourceHolder>.Instance.Hud.Show("LevelEnterPopup_Lock");
      }
    }
  }
}
