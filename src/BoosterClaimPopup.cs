/*
 * Popup that gives the player a free booster of one type. Init sets the type, and Start uses it to
 * show the matching icon, read the amount from configuration and fill the localized title and
 * text. Both buttons only hide the popup. The reward is granted in OnClose, which also completes
 * the claim tutorial for that type and starts a fly-to tween.
 */
using com.calnero.localization;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using Match3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class BoosterClaimPopup : BasePopup
{
    [Inject]
    private InventoryManager inventoryManager;

    [Inject]
    private UITweenHelper uiTweenHelper;

    public GameObject bombFireworkObj;
    public GameObject doublePlaneObj;
    public GameObject rainbowObj;
    public GameObject hammerObj;
    public GameObject rainbowHammerObj;

    public Text popupTitle;
    public Text popupInfo;

    /// <summary>
    /// Set by Init, which must run before Start; otherwise the enum's default value is used.
    /// </summary>
    private BoosterType boosterType;
    /// <summary>
    /// Filled only in Start, and OnClose grants whatever it holds, so it stays 0 for a type with no
    /// case below.
    /// </summary>
    private int buyAmount;

    public void Start()
    {
        // All icons are hidden first so that only the one for boosterType is left visible.
        bombFireworkObj.gameObject.SetActive(false);
        doublePlaneObj.gameObject.SetActive(false);
        rainbowObj.gameObject.SetActive(false);
        hammerObj.gameObject.SetActive(false);
        rainbowHammerObj.gameObject.SetActive(false);

        switch (boosterType) {
            case BoosterType.BombAndFirework:
                bombFireworkObj.gameObject.SetActive(true);
                // Each type has its own configuration key, and 3 is passed as the default.
                buyAmount = SingletonComponent<GameConfigurationManager>.Instance.GetIntConfiguration("BuyAmount.Booster.BombAndFirework", 3);
                break;

            case BoosterType.DoublePlanes:
                doublePlaneObj.gameObject.SetActive(true);
                buyAmount = SingletonComponent<GameConfigurationManager>.Instance.GetIntConfiguration("BuyAmount.Booster.DoublePlanes", 3);
                break;

            case BoosterType.Rainbow:
                rainbowObj.gameObject.SetActive(true);
                buyAmount = SingletonComponent<GameConfigurationManager>.Instance.GetIntConfiguration("BuyAmount.Booster.Rainbow", 3);
                break;

            case BoosterType.Hammer:
                hammerObj.gameObject.SetActive(true);
                buyAmount = SingletonComponent<GameConfigurationManager>.Instance.GetIntConfiguration("BuyAmount.Booster.Hammer", 3);
                break;

            case BoosterType.RainbowHammer:
                rainbowHammerObj.gameObject.SetActive(true);
                buyAmount = SingletonComponent<GameConfigurationManager>.Instance.GetIntConfiguration("BuyAmount.Booster.RainbowHammer", 3);
                break;
        }

        // Keys end with the enum name, e.g. ui.popup.boostershop.title.Hammer for
        // BoosterType.Hammer.
        popupTitle.text = SingletonComponent<LocalizationManager>.Instance.GetLocalizedString("ui.popup.boostershop.title." + boosterType.ToString());
        popupInfo.text = SingletonComponent<LocalizationManager>.Instance.GetLocalizedString("ui.popup.boostershop.info." + boosterType.ToString());
    }

    public void Init(BoosterType boosterType)
    {
        this.boosterType = boosterType;
    }

    public void CloseButtonClicked()
    {
        // Closing counts as claiming, because the grant lives in OnClose.
        ClaimButtonClick();
    }

    public void ClaimButtonClick()
    {
        ClosePopup();
    }

    private void ClosePopup()
    {
        PopupManager.Hide<BoosterClaimPopup>();
    }

    public override void OnClose()
    {
        base.OnClose();

        // Marks the matching claim tutorial as done; any other booster type completes none.
        switch (boosterType) {
            case BoosterType.Hammer:
                SingletonComponent<TutorialManager>.Instance.CompleteTutorial(TutorialDataType.BoosterHammerClaim);
                break;
            case BoosterType.Rainbow:
                SingletonComponent<TutorialManager>.Instance.CompleteTutorial(TutorialDataType.BoosterRainbowClaim);
                break;
            case BoosterType.RainbowHammer:
                SingletonComponent<TutorialManager>.Instance.CompleteTutorial(TutorialDataType.BoosterRainbowHammerClaim);
                break;
            case BoosterType.BombAndFirework:
                SingletonComponent<TutorialManager>.Instance.CompleteTutorial(TutorialDataType.BoosterBombFireworkClaim);
                break;
            case BoosterType.DoublePlanes:
                SingletonComponent<TutorialManager>.Instance.CompleteTutorial(TutorialDataType.BoosterDoublePlaneClaim);
                break;
        }

        // Adds buyAmount boosters of this type; the booster id is also passed as the last
        // argument.
        inventoryManager.Process(new ExchangeData(ExchangeType.Booster, (int)boosterType, buyAmount), 100017, (int) boosterType);
        // For every type, the tween starts at bombFireworkObj's position and shows buyAmount.
        uiTweenHelper.CreateBoosterTween(boosterType, bombFireworkObj.transform.position, buyAmount);
    }
}
