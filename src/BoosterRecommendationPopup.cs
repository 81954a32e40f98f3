/*
 * Popup that suggests one booster before a level. Init sets the type, and Start shows its icon and
 * localized info text. Use goes back to the level entry popup with that booster pre-selected if
 * the player owns one, and otherwise opens the booster shop for it. Close goes back to the level
 * entry popup without a selection.
 */
using System.Collections.Generic;
using com.calnero.localization;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using Match3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class BoosterRecommendationPopup : BasePopup
{
    [Inject]
    private InventoryManager inventoryManager;
    [Inject]
    private LifeManager lifeManager;

    public GameObject bombFireworkObj;
    public GameObject doublePlaneObj;
    public GameObject rainbowObj;

    public Text popupTitle;
    public Text popupInfo;

    private BoosterType boosterType;

    public void Init(BoosterType boosterType)
    {
        this.boosterType = boosterType;
    }

    public void Start()
    {
        // Only three types have an icon, so any other type shows none; popupTitle is not set here.
        bombFireworkObj.gameObject.SetActive(false);
        doublePlaneObj.gameObject.SetActive(false);
        rainbowObj.gameObject.SetActive(false);

        switch (boosterType) {
            case BoosterType.BombAndFirework:
                bombFireworkObj.gameObject.SetActive(true);
                break;

            case BoosterType.DoublePlanes:
                doublePlaneObj.gameObject.SetActive(true);
                break;

            case BoosterType.Rainbow:
                rainbowObj.gameObject.SetActive(true);
                break;
        }

        popupInfo.text = SingletonComponent<LocalizationManager>.Instance.GetLocalizedString("ui.popup.boosterrecommendation.info." + boosterType.ToString());
    }


    public void CloseButtonClicked()
    {
        ClosePopup();
    }

    public void UseButtonClicked()
    {
        // Pre-selection requires owning at least one of this booster.
        if (inventoryManager.GetValue(ExchangeType.Booster, (int)boosterType) > 0){
            
            // ClosePopup already shows and initializes LevelEnterPopup; the next lines call Show
            // and Init again and then pre-select the booster.
            ClosePopup();

            var levelEnterPopup = PopupManager.Show<LevelEnterPopup>();
            levelEnterPopup.Init(SingletonComponent<LevelManager>.Instance.levelToLoad, true);
            levelEnterPopup.PreSelectBoosters(new List<BoosterType> { boosterType});
        }
        else{
            // This popup is not hidden here, so the shop opens on top of it.
            PopupManager.Show<BoosterShopPopup>().Init(boosterType);
        }
    }

    private void ClosePopup()
    {
        PopupManager.Hide<BoosterRecommendationPopup>();
        var levelEnterPopup = PopupManager.Show<LevelEnterPopup>();
        levelEnterPopup.Init(SingletonComponent<LevelManager>.Instance.levelToLoad, true);
    }
}
