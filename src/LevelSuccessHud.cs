/*
 * Top bar showing star, coin and life counts, plus the time until the next life. It redraws on
 * every inventory change until destroyed, and its buttons open the lives and bank popups.
 */
using FluxCore;
using com.calnero.localization;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LevelSuccessHud : MonoBehaviour
{
  [Inject]
  private PopupManager popupManager;
  [Inject]
  private InventoryManager inventoryManager;
  [Inject]
  private LifeManager lifeManager;

  [SerializeField]
  private Button LifeButton;
  [SerializeField]
  private Button CoinButton;
  [SerializeField]
  private Button StarButton;
  [SerializeField]
  private Text Life;
  [SerializeField]
  private Text Coin;
  [SerializeField]
  private Text Star;
  [SerializeField]
  private TimeDifferenceUI Time;

  private LocalizedLabelUI timeLabel;

  void Start()
  {
    // The handler added here is removed in OnDestroy, so a destroyed bar is not updated.
    inventoryManager.OnInventoryProcess += UpdateInventoryProcess;
    timeLabel = Time.gameObject.GetComponent<LocalizedLabelUI>();

    LifeButton.onClick.AddListener(LifeButtonClick);
    StarButton.onClick.AddListener(StarButtonClick);
    CoinButton.onClick.AddListener(CoinButtonClick);

    // Draws the bar once at start, before any inventory event arrives.
    UpdateInventoryProcess();
  }

  void OnDestroy()
  {
    inventoryManager.OnInventoryProcess -= UpdateInventoryProcess;
  }

  private void UpdateInventoryProcess(ExchangeData exchange = null)
  {
    Star.text = inventoryManager.GetValue(ExchangeType.Score, ScoreType.Star).ToString();
    Coin.text = inventoryManager.GetValue(ExchangeType.Score, ScoreType.Coin).ToString();
#pragma warning disable CS0618
    Life.text = SingletonComponent<LifeManager>.Instance.GetLife().ToString();
#pragma warning restore CS0618
    DisplayLifeGain();
  }

  private void DisplayLifeGain()
  {
    // When no more lives can be gained, the label reads "full" and no countdown starts; otherwise
    // it counts down to the next life, with 0.5 passed as the second argument.
    if(SingletonComponent<LifeManager>.Instance.GetMaxGainAmount() == 0)
    {
        timeLabel.SetLocalizationTextKey("full");
    }
    else
    {
        timeLabel.SetLocalizationTextKey("cooldown");
        Time.SetCountdown(SingletonComponent<LifeManager>.Instance.GetNextUpdateRemainingTime(), 0.5f);
    }
  }

  private void LifeButtonClick()
  {
    popupManager.Show<LivesPopup>();
  }

  private void CoinButtonClick()
  {
    popupManager.Show<BankPopup>();
  }

  private void StarButtonClick()
  {
    // Tapping the star button only re-reads and shows the star count.
    Star.text = inventoryManager.GetValue(ExchangeType.Score, ScoreType.Star).ToString();
  }
}
