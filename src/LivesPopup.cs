/*
 * Popup showing the player's lives. Start caches the popup's size, hides the rest of the HUD and
 * draws the state through DisplayLifeGain. It redraws on every LifeManager.OnLifeUpdate until
 * OnClose unsubscribes. At zero lives a gem refill button appears and the popup keeps its full
 * height. Otherwise the button is hidden and the popup shrinks by the button's height. The send
 * and ask buttons open LifeRequestPopup in the matching mode and close this popup.
 */
using Assets.Scripts.Game;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.logManager;
using FluxCore;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LivesPopup : BasePopup
{
    [Inject] LifeManager lifeManager;
    [Inject] InventoryManager inventoryManager;

    [SerializeField] Button            RefillButton;
    [SerializeField] Button            CloseButton;
    [SerializeField] Button            SendLifeButton;
    [SerializeField] Button            AskForLifeButton;
    [SerializeField] LocalizedLabelUI  Title;
    [SerializeField] Text              Life;
    [SerializeField] Text              RefillCost;
    [SerializeField] TimeDifferenceUI  Time;
    [SerializeField] GameObject        LivesFull;
    [SerializeField] GameObject        NextIn;

    const            string PopupName               = "LivesPopup";
    const            string FullTitleTranslation     = "ui.popup.lives.title.full";
    const            string RefillTitleTranslation   = "ui.popup.lives.title.refill";

    float initialHeight;
    float initialWidth;
    RectTransform rectTransform;
    RectTransform refillRectTransform;

    /// <summary>
    /// Set through Init; when true, closing this popup reopens NoStarPopup.
    /// </summary>
    bool _openedByGetMoreStarPopup;

    /// <summary>
    /// The cost's Value is negative and RefillCost shows it negated, so -900 is displayed as 900.
    /// </summary>
    ExchangeData _refillCost = new ExchangeData((ExchangeType)CurrencyTypes.GEM, 1, -900);

    public void Init(bool openedByGetMoreStarPopup)
    {
        _openedByGetMoreStarPopup = openedByGetMoreStarPopup;
    }

    /// <summary>
    /// The size is read before UpdateLivesProcess runs, because DisplayLifeGain resizes relative to
    /// these initial values and would otherwise shrink from an already shrunk size.
    /// </summary>
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        refillRectTransform = RefillButton.GetComponent<RectTransform>();

        initialHeight = rectTransform.sizeDelta.y;
        initialWidth = rectTransform.sizeDelta.x;

        CloseButton.onClick.AddListener(Close);
        SendLifeButton.onClick.AddListener(SendLife);
        AskForLifeButton.onClick.AddListener(AskForLives);

        // Paired with ShowAllExceptTop in OnClose under the same PopupName.
        SceneResourceHolder.Instance.Hud.HideAllExceptTop(PopupName);
        UpdateLivesProcess();
        lifeManager.OnLifeUpdate += UpdateLivesProcess;
    }

    void Close()
    {
        this.PopupManager.Hide<LivesPopup>();
    }

    public override void OnClose()
    {
        base.OnClose();
        if (_openedByGetMoreStarPopup)
        {
            this.PopupManager.Show<NoStarPopup>();
        }
        lifeManager.OnLifeUpdate -= UpdateLivesProcess;
        SceneResourceHolder.Instance.Hud.ShowAllExceptTop(PopupName);
    }

    void UpdateLivesProcess()
    {
        DisplayLifeGain();
    }

    /// <summary>
    /// If Process returns true the purchase is logged, the listener is removed and lives are raised
    /// by GetMaxGainAmount before closing. If it returns false, BankPopup is shown and this popup
    /// stays open.
    /// </summary>
    void RefillLives()
    {
        if (inventoryManager.Process(_refillCost, (int)MoneySpentType.LIFE, 0))
        {
            LogManager.Instance.logAction((int)MoneySpentType.LIFE, 0, null, null);
            RefillButton.onClick.RemoveAllListeners();
            lifeManager.GainLife(lifeManager.GetMaxGainAmount(),0);
            Close();
        }
        else
        {
            // no enough gold
            this.PopupManager.Show<BankPopup>();
        }
    }

    /// <summary>
    /// Opens LifeRequestPopup in ask mode (isSend false) and then closes this popup; SendLife does
    /// the same with isSend true.
    /// </summary>
    void AskForLives()
    {
        this.PopupManager.Show<LifeRequestPopup>(new LifeRequestPopupData("LifeRequestPopup", false));
        Close();
    }

    void SendLife()
    {
        this.PopupManager.Show<LifeRequestPopup>(new LifeRequestPopupData("LifeRequestPopup", true));
        Close();
    }

    /// <summary>
    /// A GetMaxGainAmount of 0 selects the full layout without count or countdown. Any other value
    /// shows the current count and a countdown to the next life.
    /// </summary>
    void DisplayLifeGain()
    {
        var lifes = lifeManager.GetLife();

        if (lifeManager.GetMaxGainAmount() == 0)
        {
            LivesFull.gameObject.SetActive(true);
            NextIn.gameObject.SetActive(false);
            Life.gameObject.SetActive(false);
            Title.SetLocalizationTextKey(FullTitleTranslation);
        }
        else
        {
            Title.SetLocalizationTextKey(RefillTitleTranslation);
            LivesFull.gameObject.SetActive(false);
            NextIn.gameObject.SetActive(true);
            Life.gameObject.SetActive(true);
            Life.text = lifes.ToString();
            var remainingSeconds = lifeManager.GetNextUpdateRemainingTime();
            Time.SetCountdown(remainingSeconds, .5f);
        }

        // Only at zero lives is the refill offered. In other cases the height drops by the refill
        // button's height, e.g. 600 minus 100 gives 500, while the width stays the same.
        if (lifes == 0)
        {
            RefillButton.gameObject.SetActive(true);
            // This runs on every life update while lives stay at zero, so the listener is taken off
            // first to keep a single one.
            RefillButton.onClick.RemoveListener(RefillLives);
            RefillButton.onClick.AddListener(RefillLives);
            RefillCost.text = (_refillCost.Value * -1).ToString();
            rectTransform.sizeDelta = new Vector2(initialWidth, initialHeight);
        }
        else
        {
            rectTransform.sizeDelta = new Vector2(initialWidth, initialHeight - refillRectTransform.sizeDelta.y);
            RefillButton.gameObject.SetActive(false);
        }
    }
}
