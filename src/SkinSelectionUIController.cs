/*
 * Runs a skin-picking panel for one map item or for a whole skin set. Show or ShowSetSelection
 * records the skins that are active, fills the item buttons and slides the panel in. Tapping a
 * button previews that skin on the live item or items through SetSkin. Confirm runs ConfirmSkin
 * for each item: it unlocks a free first skin or charges the price, then marks the skin as
 * selected. Cancel, a tap on other UI, or interacting with a non-skinned item puts the recorded
 * skin back. Every exit goes through StartHideSequence, which turns the component off, unhooks the
 * interaction signal and destroys the panel once the slide-out ends.
 */
using System.Collections.Generic;
using com.calnero.managers.inventoryManager;
using com.calnero.puzzlecafe;
using com.calnero.sounds;
using DG.Tweening;
using FluxCore;
using FluxCore.Interfaces;
using FluxCore.Util;
using UnityEngine;
using Zenject;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkinSelectionUIController : MonoBehaviour
{
    [Inject]
    private SkinSelectionSignal   skinSelectionSignal;
    [Inject]
    private AreaLoader            areaLoader;
    [Inject]
    private AreaDataManager       areaDataManager;
    [Inject]
    private InventoryManager      inventoryManager;
    [Inject]
    private UITweenHelper         uiTweenHelper;
    [Inject]
    private SoundManager          soundManager;
    [Inject]
    private CutsceneManager       cutsceneManager;
    
    public  Button                cancelButton;
    public  Button                confirmButton;
    public  List<SkinSelectionSkinItemUIController>
                                  skinItemControllerList = new List<SkinSelectionSkinItemUIController>();
    public  GameObject            selectionBase;
    
    /// <summary>
    /// Set to true by ShowSetSelection and to false by Show. Every branch below uses it to choose
    /// between skinController and skinControllerList.
    /// </summary>
    private bool                  isInMultipleSkinSetMode;
    private SkinSetData           skinSetData;
    private MapItemSkinController skinController;
    private List<MapItemSkinController> skinControllerList;
    /// <summary>
    /// Active skin index of each set member, captured by ShowSetSelection and kept parallel to
    /// skinControllerList; cancel skips negative entries.
    /// </summary>
    private List<int>             skinControllerSelectedIndexList;
    /// <summary>
    /// Skin that was active on skinController when Prepare ran; cancel and outside interactions
    /// restore it. Stays -1 until Prepare runs.
    /// </summary>
    private int                   skinControllerSelectedIndex = -1;
    /// <summary>
    /// Position of the highlighted button in skinItemControllerList. It is also passed as the skin
    /// index to SetSkin and ConfirmSkin, so button order has to match skin order.
    /// </summary>
    private int                   selectedIndex = -1;
    private bool                  isTutorialShown;
    
    /// <summary>
    /// Rest positions captured in Awake; the show and hide tweens are offset 200 units from these.
    /// </summary>
    private Vector2               selectionBasePos;
    private Vector2               cancelButtonPos;
    private Vector2               confirmButtonPos;

    //------------------------------------------------------------------------------------------------------------------

    private void Awake()
    {   
        // Removed again in StartHideSequence, so the panel only reacts to map item taps while it
        // is open.
        ItemInteractionManager.Instance.interactionSignal += OnItemInteraction;
        
        // Read before any tween has moved the elements, so these are the laid-out positions.
        selectionBasePos   = selectionBase.GetComponent<RectTransform>().anchoredPosition;
        cancelButtonPos    = cancelButton.GetComponent<RectTransform>().anchoredPosition;
        confirmButtonPos   = confirmButton.GetComponent<RectTransform>().anchoredPosition;

        cancelButton.onClick.AddListener(OnCancelButtonClick);
        confirmButton.onClick.AddListener(OnConfirmButtonClick);

        foreach (var skinItemController in skinItemControllerList)
        {
            // Each button reports itself; OnSkinItemSelect finds its index by its position in the
            // list.
            skinItemController.OnSelect += OnSkinItemSelect;
        }
    }

    //------------------------------------------------------------------------------------------------------------------

    private void Update()
    {
        // Only the first touch, at its Began phase, is checked. Touches that are not over UI
        // return early and are left to OnItemInteraction.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) return;
                
                CheckUIClick();
            }
        }
    }

    private void CheckUIClick()
    {
        // Cancels only when the selected UI object is not under this panel. Taps on the panel's
        // own buttons pass, and so does a state with no selected object.
        if (EventSystem.current.currentSelectedGameObject == null) return;

        var selectionController = EventSystem.current.currentSelectedGameObject.transform.GetComponentInParent<SkinSelectionUIController>();
        if (selectionController == null)
        {
            OnCancelButtonClick();
        }
    }

    //------------------------------------------------------------------------------------------------------------------

    private void OnItemInteraction(ItemInteractionData interactionData)
    {
        // Tapping an item whose main controller is not a skinned item undoes the preview and
        // closes the panel. Items with no main controller, and skinned items, leave it open.
        if (interactionData.itemRegister.mainController != null &&
            !interactionData.itemRegister.mainController.IsSkinnedItem())
        {
            // Set mode has no single item to reset.
            if (!isInMultipleSkinSetMode)
                skinController.SetSkin(skinControllerSelectedIndex, true);
            StartHideSequence();
        }
    }

    private void OnSkinItemSelect(SkinSelectionSkinItemUIController selected)
    {
        // The first pick hides the tutorial arrows.
        CheckTutorialEnd();
        soundManager.PlaySound("8");
        // Only the tapped button is highlighted, and its skin is previewed with animation. For
        // example, tapping the third button sets selectedIndex to 2 and calls SetSkin(2, false).
        for (int i = 0; i < skinItemControllerList.Count; i++)
        {
            if (skinItemControllerList[i] == selected)
            {
                selectedIndex = i;
                skinItemControllerList[i].SetSelectionMode(true);
                SetSkin(i, false);
            }
            else
            {
                skinItemControllerList[i].SetSelectionMode(false);
            }
        }
    }

    private void SetSkin(int index, bool isInstant)
    {
        if (!isInMultipleSkinSetMode)
        {
            skinController.SetSkin(index, isInstant);
        }
        else
        {
            // In set mode every member receives the same skin index.
            foreach (var skinCtrl in skinControllerList)
            {
                skinCtrl.SetSkin(index, isInstant);
            }
        }
    }

    //------------------------------------------------------------------------------------------------------------------

    private void OnConfirmButtonClick()
    {
        // Highlights are cleared before any payment or unlock happens.
        foreach (var skinItemController in skinItemControllerList)
        {
            skinItemController.SetSelectionMode(false);
        }
        
        if (!isInMultipleSkinSetMode)
        {
            ConfirmSkin(skinController, selectedIndex);
        }
        else
        {
            // In set mode the set itself is logged once, and each member item is then confirmed on
            // its own. Each member can therefore pay or take its free first skin separately; a
            // failed payment stops the remaining members.
            ActionLogSkinSetSelectionFirstTime(skinSetData.id, selectedIndex);
            foreach (var skinCtrl in skinControllerList)
            {
                if (!ConfirmSkin(skinCtrl, selectedIndex)) break;
            }
        }

        StartHideSequence();
    }

    /// <summary>
    /// Handles three cases. A skin already unlocked is simply selected. An item never skinned gets
    /// its first skin unlocked for free and logged. Otherwise the price goes through
    /// inventoryManager.Process; on success the skin is unlocked, the price floats over the item
    /// and a log is written. On failure the panel is cancelled and false is returned with the
    /// selection unchanged.
    /// </summary>
    private bool ConfirmSkin(MapItemSkinController controller, int selectedIndex)
    {
        bool isPayed = false;

        // Read before any UnlockSkin call, so the free branch below cannot change it.
        bool isFirstSkin = !SkinInfoManager.Instance.IsItemSkinned(controller.ItemData.id);
        bool wasSkinUnlockedBefore =
            SkinInfoManager.Instance.IsSkinUnlocked(controller.ItemData.id, selectedIndex);
        if (!wasSkinUnlockedBefore)
        {
            if (!isFirstSkin)
            {
                var skinInfo = SkinInfoManager.Instance.GetSkinInfo(controller.ItemData.id, selectedIndex);
                isPayed = inventoryManager.Process(skinInfo.price, 200303, controller.ItemData.id,
                    new Dictionary<string, object>(){{"skinIndex", selectedIndex}});

                if (isPayed)
                {
                    SkinInfoManager.Instance.UnlockSkin(controller.ItemData.id, selectedIndex);
                    // The text is placed at the item's screen position. Math.Abs makes a price
                    // Value of 50 or of -50 both show as "-50".
                    uiTweenHelper.CreateUITextTween(UITweenHelper.Type.SkinPurchase,
                        Camera.main.WorldToScreenPoint(controller.gameObject.transform.position),
                        "-" + System.Math.Abs(skinInfo.price.Value));
                
                    ActionLogSkinConfirm(controller.ItemData.id, selectedIndex);
                }
                else
                {
                    OnCancelButtonClick();
                    return false;
                }
            }
            else
            {
                ActionLogSkinSelectionFirstTime(controller.ItemData.id, selectedIndex);
                SkinInfoManager.Instance.UnlockSkin(controller.ItemData.id, selectedIndex);
            }
        }

        // Every path that reaches this line meets one of these conditions, since the failed
        // payment already returned.
        if (isFirstSkin || isPayed || wasSkinUnlockedBefore)
        {
            SkinInfoManager.Instance.SetSkinSelected(controller.ItemData.id, selectedIndex);
        }
        return true;
    }

    private void OnCancelButtonClick()
    {
        // A panel that is already hiding was confirmed or cancelled before.
        if (!enabled) return;
        foreach (var skinItemController in skinItemControllerList)
        {
            skinItemController.SetSelectionMode(false);
        }
        
        // In set mode each member gets back the skin it showed when the panel opened, unless it
        // was just confirmed with the chosen skin; there is no cancel log. The cancel button is
        // hidden in that mode.
        if (!isInMultipleSkinSetMode)
        {
            ActionLogSkinCancel(skinController.ItemData.id);
            // Restores instantly the skin recorded in Prepare, not whatever SkinInfoManager holds.
            skinController.SetSkin(skinControllerSelectedIndex, true);
        }
        else
        {
            for (int i = 0; i < skinControllerList.Count; i++)
            {
                // For example, a member that showed skin 1 and was just confirmed with skin 3 has
                // GetSelectedSkin equal to selectedIndex 3, so it keeps skin 3.
                if (skinControllerSelectedIndexList[i] >= 0 &&
                    SkinInfoManager.Instance.GetSelectedSkin(skinControllerList[i].ItemData.id) != selectedIndex)
                    skinControllerList[i].SetSkin(skinControllerSelectedIndexList[i], true);
            }
        }

        StartHideSequence();
    }

    //------------------------------------------------------------------------------------------------------------------

    private void CheckTutorialBegin()
    {
        // Arrows appear on every button until the first skin has been unlocked. isTutorialShown
        // lets CheckTutorialEnd hide them exactly once.
        if (!SkinInfoManager.Instance.IsFirstSkinUnlocked())
        {
            foreach (var skinItemController in skinItemControllerList)
            {
                skinItemController.tutorialArrow.ShowArrow();
            }
            isTutorialShown = true;
        }
    }

    private void CheckTutorialEnd()
    {
        if (isTutorialShown)
        {
            foreach (var skinItemController in skinItemControllerList)
            {
                skinItemController.tutorialArrow.HideArrow();
            }
            isTutorialShown = false;
        }
    }
    
    private void StartShowSequence()
    {
        CheckTutorialBegin();
        
        var selectionBaseRect = selectionBase.GetComponent<RectTransform>();

        // DOKill stops any leftover tween so it cannot overwrite the start position set next. The
        // base then rises 200 units to its rest position over 0.5 s.
        selectionBaseRect.DOKill();
        selectionBaseRect.anchoredPosition = selectionBasePos - new Vector2(0f, 200f);
        selectionBaseRect
            .DOAnchorPosY(selectionBasePos.y, 0.5f)
            .SetEase(Ease.OutQuint);

        var seq = DOTween.Sequence();
        
        // This block moves confirmButton in from the right and the
        // next moves cancelButton in from the left. Both start after a 0.5 s delay so they follow
        // the base panel.
        var confirmButtonRect = confirmButton.GetComponent<RectTransform>();
        
        confirmButtonRect.DOKill();
        // Starts 200 units to the right of its rest position.
        confirmButtonRect.anchoredPosition = confirmButtonPos + new Vector2(200f, 0f);
        seq.AppendInterval(0.5f)
           .Append(
            confirmButtonRect
                .DOAnchorPosX(confirmButtonPos.x, 0.5f)
                .SetEase(Ease.OutQuint));

        var seq2 = DOTween.Sequence();
        
        var cancelButtonRect = cancelButton.GetComponent<RectTransform>();
        
        cancelButtonRect.DOKill();
        // Starts 200 units to the left of its rest position.
        cancelButtonRect.anchoredPosition = cancelButtonPos - new Vector2(200f, 0f);
        seq2.AppendInterval(0.5f)
            .Append(
                cancelButtonRect
                    .DOAnchorPosX(cancelButtonPos.x, 0.5f)
                    .SetEase(Ease.OutQuint));
    }

    private void StartHideSequence()
    {
        // Update and cancel stop, so a tap during the hide does not cancel a confirmed skin.
        enabled = false;
        CheckTutorialEnd();
        ItemInteractionManager.Instance.interactionSignal -= OnItemInteraction;
        // Buttons are cleared at once, before the slide-out plays.
        for (int i = 0; i < skinItemControllerList.Count; i++)
        {
            skinItemControllerList[i].Clear();
        }
        
        var selectionBaseRect = selectionBase.GetComponent<RectTransform>();

        // Each element moves 200 units past its rest position, back in the direction it came from,
        // over the same 0.5 s.
        selectionBaseRect.DOKill();
        selectionBaseRect
            .DOAnchorPosY(selectionBasePos.y - 200f, 0.5f)
            .SetEase(Ease.OutQuint);
        
        var confirmButtonRect = confirmButton.GetComponent<RectTransform>();
        
        confirmButtonRect.DOKill();
        confirmButtonRect
            .DOAnchorPosX(confirmButtonPos.x + 200f, 0.5f)
            .SetEase(Ease.OutQuint);
        
        var cancelButtonRect = cancelButton.GetComponent<RectTransform>();
        
        cancelButtonRect.DOKill();
        cancelButtonRect
            .DOAnchorPosX(cancelButtonPos.x - 200f, 0.5f)
            .SetEase(Ease.OutQuint)
            .OnComplete(() =>
            {
                // Unity delays Destroy until the end of the frame, so the HUD and signal calls
                // below still run on this object.
                Destroy(gameObject);
                if (SceneResourceHolder.Instance.Hud != null)
                {
                    SceneResourceHolder.Instance.Hud.ShowAllExceptTop("SkinSelectionUIController");
                }
                // Pairs with the EnterSelection call made by Show and ShowSetSelection.
                skinSelectionSignal.ExitSelection(cutsceneManager.IsAnyCutsceneRunning());
            }
            );
    }

    private void OnDestroy()
    {

    }

    //------------------------------------------------------------------------------------------------------------------
    
    public void Show(MapItemSkinController skinController, int selectedSkinIndex)
    {
        isInMultipleSkinSetMode = false;

        // Captures the restore skin and fills the buttons before the panel becomes visible.
        Prepare(skinController);
        
        StartShowSequence();
        skinSelectionSignal.EnterSelection(cutsceneManager.IsAnyCutsceneRunning());
    }

    private void Prepare(MapItemSkinController skinController)
    {
        // The active skin is both the restore point and the first highlighted choice.
        skinControllerSelectedIndex = skinController.ActiveSkinIndex;
        selectedIndex = skinControllerSelectedIndex;
        this.skinController = skinController;

        var isFirstSkin = !SkinInfoManager.Instance.IsItemSkinned(skinController.ItemData.id);
        for (int i = 0; i < skinItemControllerList.Count; i++)
        {
            var area = areaDataManager.GetAreaById(skinController.ItemData.areaId);
            
            skinItemControllerList[i].Clear();
            // Button i shows skin i of the item's skin group and receives the item's isFirstSkin
            // flag.
            skinItemControllerList[i].Set(area, skinController.ItemData, SkinInfoManager.Instance.GetSkinGroup(skinController.ItemData.id), i, isFirstSkin);
        }

        
        // An item already skinned highlights its active skin; for example, ActiveSkinIndex 2
        // highlights button 2. A never-skinned item highlights button 0. The active index has to
        // lie within the button list.
        if (!isFirstSkin)
        {
            skinItemControllerList[skinControllerSelectedIndex].SetSelectionMode(true);
        }
        else
        {
            skinItemControllerList[0].SetSelectionMode(true);
        }
    }

    public void ShowSetSelection(List<MapItemSkinController> skinControllerList, SkinSetData skinSetData)
    {
        isInMultipleSkinSetMode = true;
        this.skinSetData = skinSetData;
        cancelButton.gameObject.SetActive(false);
        this.skinControllerList = skinControllerList;
        // Snapshot of each member's active skin, used by the cancel path.
        skinControllerSelectedIndexList = skinControllerList.ConvertAll(c => c.ActiveSkinIndex);
        
        var area = areaDataManager.GetAreaById(skinSetData.areaId);
        
        for (int i = 0; i < skinItemControllerList.Count; i++)
        {
            // Always passes true as the last argument, unlike Prepare, which uses the item's
            // unlock state.
            skinItemControllerList[i].Set(area, skinSetData, i, true);
        }

        // Set mode starts on skin 0 without previewing it; members keep their own skins until a
        // button is tapped.
        selectedIndex = 0;
        skinItemControllerList[selectedIndex].SetSelectionMode(true);

        StartShowSequence();
        skinSelectionSignal.EnterSelection(cutsceneManager.IsAnyCutsceneRunning());
    }

    public void UpdateSkinController(MapItemSkinController skinController)
    {
        // Switches single-item mode to another item. The current item snaps back to its recorded
        // skin, then the buttons are refilled for the new item without replaying the show tweens.
        // Calls in set mode, or with the same controller, do nothing.
        if (!isInMultipleSkinSetMode && this.skinController != skinController)
        {
            this.skinController.SetSkin(skinControllerSelectedIndex, true);
            Prepare(skinController);
        }
    }

    #region Action Log

    private void ActionLogSkinSetSelectionFirstTime(int skinSetId, int selectedIndex)
    {
        // Each log call passes an action code, an id and, except for cancel, the chosen skin
        // index.
        var actionData = new Dictionary<string, object>()
        {
            {"skinIndex", selectedIndex}
        };
        // Logged against the set id rather than an item id.
        LogManager.Instance.logAction(200301, skinSetId, actionData);
    }
    
    private void ActionLogSkinSelectionFirstTime(int itemId, int selectedIndex)
    {
        var actionData = new Dictionary<string, object>()
        {
            {"skinIndex", selectedIndex}
        };
        LogManager.Instance.logAction(200300, itemId, actionData);
    }

    private void ActionLogSkinConfirm(int itemId, int selectedIndex)
    {
        var actionData = new Dictionary<string, object>()
        {
            {"skinIndex", selectedIndex}
        };
        LogManager.Instance.logAction(200303, itemId, actionData);
    }

    private void ActionLogSkinCancel(int itemId)
    {
        LogManager.Instance.logAction(200304, itemId);
    }

    #endregion
}
