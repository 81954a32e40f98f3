/*
 * Runs the out-of-moves popup, which offers extra moves for coins or ends the level as a loss.
 * Start wires the two buttons and spawns a booster shop HUD beside the popup. Init lists the
 * remaining targets and picks an offer based on how many extra-move purchases came before. Closing
 * records the failure, then sends the player to the main scene, a booster recommendation or the
 * level entry popup. Every exit goes through ClosePopup, which removes the HUD before hiding the
 * popup.
 */
using System.Collections.Generic;
using FluxCore;
using Match3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LevelOutOfMovesPopup : BasePopup
{
    [Inject] com.calnero.managers.inventoryManager.InventoryManager inventoryManager;
    [Inject] LifeManager lifeManager;
    [Inject] LoadingManager loadingManager;
    [Inject] Match3ResultTracker match3ResultTracker;
    
    [SerializeField] private Button CloseButton;
    [SerializeField] private Button PlayOnButton;
    [SerializeField] private Transform RemainPanel;
    
    [SerializeField] private LevelRemainItem LevelRemainItemPrefab;
    
    [SerializeField] private Text priceText;
    [SerializeField] private Text moreMoveCountText;


    /// <summary>
    /// Chooses which offer layout is shown and fills it from the same offer as the price and move
    /// texts.
    /// </summary>
    public OutOfMovesOfferLayoutsController offerLayoutsController;
    
    public GameObject boosterShopHudPrefab;
    private BoosterShopHud boosterShopHud;
    
    private int _level;
    private List<TargetModel> _targets;
    
    /// <summary>
    /// Set in Init and used by PlayButtonClicked, so Init must run before the play button can be
    /// used.
    /// </summary>
    private OutOfMovesOfferInfo offerInfo;

    void Start()
    {
        CloseButton.onClick.AddListener(CloseButtonClicked);
        PlayOnButton.onClick.AddListener(PlayButtonClicked);
        
        // The HUD goes under the popup's grandparent and becomes its last sibling, so it draws
        // above that parent's other children; it receives the popup and inventory managers before
        // Init and Show.
        boosterShopHud = Instantiate(boosterShopHudPrefab, transform.parent.parent).GetComponent<BoosterShopHud>();
        boosterShopHud.transform.SetAsLastSibling();
        boosterShopHud.popupManager = PopupManager;
        boosterShopHud.inventoryManager = inventoryManager;
        boosterShopHud.Init();
        boosterShopHud.Show();
    }
    
    public void Init()
    {
        foreach (var target in TargetManager.Instance.currentTargets)
        {
            LevelRemainItem targetItem = Instantiate(LevelRemainItemPrefab, RemainPanel, false);
            targetItem.Init(target);
            targetItem.GetComponent<Match3.TargetItemViewUI>().SetDropType(target);
        }
        
        // The offer index is the number of extra-move purchases so far plus one, so a player with
        // no earlier purchases gets offer 1 and a player with two gets offer 3.
        offerInfo = SingletonComponent<OutOfMovesOfferManager>.Instance.GetOfferInfo(MetricsManager.Instance.GetExtraMoveBuyCount() + 1);
        
        offerLayoutsController.SetOffer(offerInfo);
        
        priceText.text = offerInfo.coinPrice.ToString();
        moreMoveCountText.text = "+" + offerInfo.moveAmount;
    }


    private void CloseButtonClicked()
    {
        MetricsManager.Instance.SendLevelFailLogs();

        ClosePopup();
        
        SingletonComponent<LevelManager>.Instance.HideBoard();

        SingletonComponent<SceneResourceHolder>.Instance.GetGameObjectOnScene("LeftPanel").gameObject.SetActive(false);
        
        // Records a loss, along with the moves left and the level's move limit.
        match3ResultTracker.OnMatch3End(false, LimitManager.Instance.GetRemainingMoves(), SingletonComponent<LevelManager>.Instance.currentLevelData.moveLimit);

        // With zero lives the main scene loads. Otherwise a recommended booster gets its own
        // popup, and if there is none the level entry popup reopens for the same level.
        if (lifeManager.GetLife() == 0)
        {
            loadingManager.Load("MainScene");
        }
        else
        {
            BoosterType recommendationType = BoosterManager.Instance.CheckRecommendation();

            if (recommendationType != BoosterType.None)
            {
                PopupManager.Show<BoosterRecommendationPopup>().Init(recommendationType);
            }
            else
            {
                PopupManager.Show<LevelEnterPopup>().Init(SingletonComponent<LevelManager>.Instance.levelToLoad, true);
            }
        }
    }

    private void PlayButtonClicked()
    {
        // If the purchase fails, the bank popup opens on top and this popup stays open so the
        // player can buy again.
        var success = SingletonComponent<OutOfMovesOfferManager>.Instance.PurchaseOffer(offerInfo);
        
        if (success)
        {
            ClosePopup();
        }
        else
        {
            PopupManager.Show<BankPopup>();
        }
    }
    
    private void ClosePopup()
    {
        // No second tap reaches the buttons while the HUD slides out.
        CloseButton.interactable = false;
        PlayOnButton.interactable = false;
        // The HUD reference is cleared after it is destroyed, so a later call goes straight to
        // hiding the popup; the popup hides only once the HUD's hide animation calls back.
        if (boosterShopHud != null)
        {
            boosterShopHud.Hide(() =>
            {
                Destroy(boosterShopHud.gameObject);
                boosterShopHud = null;
                PopupManager.Hide<LevelOutOfMovesPopup>();
            });
        }
        else
        {
            PopupManager.Hide<LevelOutOfMovesPopup>();
        }
    }
}
