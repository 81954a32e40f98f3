/*
 * Shows one of several skin variants of a map item and turns press and hold input into
 * skin-selection actions. Awake finds the parent MapItemVisualController, collects every
 * MapItemSkinComponent child and registers an InteractionItemRegister whose press and hold events
 * it handles. SetSkin shows the chosen skin, hides the rest instantly, and moves the register's
 * items from the old skin's visuals to the new one's. A hold spawns an arrow on the main UI
 * canvas. When the arrow finishes filling, the controller presses the active skin's visuals and
 * starts skin selection through SkinSelectionUIHelper.
 */
using System.Collections.Generic;
using DG.Tweening;
using FluxCore;
using FluxCore.EasyObjectAccess;
using UnityEngine;
using Zenject;
using com.calnero.sounds;
using UnityEngine.UI;
using GameEventManager;
using VelriRio.Flux.UiSystem;

public class MapItemSkinController : MonoBehaviour, IItemVisualController
{
    [Inject]
    private SkinSelectionUIHelper skinSelectionUIHelper;

    [Inject]
    private SkinSelectionSignal skinSelectionSignal;

    [Inject(Id = "MainUI")] private Canvas _canvas;

    private MapItemVisualController mainController;

    private InteractionItemRegister itemInteractionRegister;

    private ItemHoldArrowController holdArrowController;

    /// <summary>
    /// Static, so the loaded prefab is shared by every instance and loaded only on the first hold.
    /// </summary>
    private static Object HoldArrowPrefab;
    public int ActiveSkinIndex { get => activeSkinIndex; }

    public ItemData ItemData { get { return mainController.GetItemData(); } }

    private List<MapItemSkinComponent> skinList = new List<MapItemSkinComponent>();

    /// <summary>
    /// Stays -1 until the first SetSkin. GetLocators, InitInteraction and SetSkin check for it.
    /// </summary>
    private int activeSkinIndex = -1;

    private void Awake()
    {
        mainController = GetComponentInParent<MapItemVisualController>();

        InitVisuals();

        InitInteraction();
    }

    public void InitVisuals()
    {
        // Passing true also collects inactive children, so hidden skins are found. Their order
        // here defines the indices SetSkin uses.
        MapItemSkinComponent[] childItems = gameObject.GetComponentsInChildren<MapItemSkinComponent>(true);

        if (childItems != null && childItems.Length > 0)
            skinList.AddRange(childItems);
    }

    public void InitInteraction()
    {
        itemInteractionRegister = new InteractionItemRegister();

        itemInteractionRegister.mainController = mainController;

        SingletonComponent<ItemInteractionManager>.Instance.Register(itemInteractionRegister);

        itemInteractionRegister.OnPressed += OnPressed;

        itemInteractionRegister.OnHoldStart += OnHoldStart;

        itemInteractionRegister.OnHoldEnd += OnHoldEnd;

        itemInteractionRegister.OnHoldAborted += OnHoldAborted;

        // When called from Awake this is still -1, so no items are added; SetSkin adds them later.
        if (activeSkinIndex >= 0)
            itemInteractionRegister.AddItems(skinList[activeSkinIndex].GetVisualList());
    }

    private void OnPressed(IItemVisualBase item)
    {
        // While selection is open, a press switches the selection UI to this item instead of
        // playing the normal press reaction and sound.
        if (skinSelectionSignal.IsInSelection())
        {
            if (ItemInteractionVisualHelper.IsInteractable(mainController.ItemTemplateName))
                OnPressAllSkinVisuals();

            skinSelectionUIHelper.UpdateSkinSelection(this);

            return;
        }

        if (!ItemInteractionVisualHelper.IsInteractable(mainController.ItemTemplateName)) return;

        ItemInteractionVisualHelper.OnPress(item);

        SingletonComponent<SoundManager>.Instance.PlaySound("9", false);
    }

    private void OnHoldEnd(IItemVisualBase item)
    {
        // Removes an arrow whose animation has not finished. After completion the field is already
        // null, so nothing is ended twice.
        if (holdArrowController != null)
            holdArrowController.EndAnimation();

        if (item == null) return;

        if (!ItemInteractionVisualHelper.IsInteractable(mainController.ItemTemplateName)) return;
    }

    private void OnHoldAborted(IItemVisualBase item)
    {
        if (holdArrowController != null)
            holdArrowController.EndAnimation();
    }

    private void OnHoldStart(IItemVisualBase item)
    {
        // No arrow is spawned while skin selection is already open.
        if (skinSelectionSignal.IsInSelection()) return;

        Vector2 canvasSize = _canvas.pixelRect.size;

        if (HoldArrowPrefab == null)
            HoldArrowPrefab = Resources.Load("Prefabs/MapUI/ItemHoldArrow");

        GameObject arrowObj = Instantiate(HoldArrowPrefab, _canvas.transform) as GameObject;

        arrowObj.transform.localScale = new Vector3(1, 1, 1);

        // Places the arrow above the item's screen point by 3/25 of the canvas pixel height. On a
        // 1000-pixel-tall canvas it sits 120 pixels higher.
        arrowObj.transform.position = (Camera.main.WorldToScreenPoint(item.GameObject.transform.position) + new Vector3(0, canvasSize.y * 3 / 25, 0)); //3 / 25

        holdArrowController = arrowObj.GetComponent<ItemHoldArrowController>();

        // Runs only once every arrow part has faded in, which means the hold lasted long enough.
        holdArrowController.StartAnimation().Then(() =>
        {
            if (ItemInteractionVisualHelper.IsInteractable(mainController.ItemTemplateName))
                OnPressAllSkinVisuals();

            holdArrowController.EndAnimation();

            // Cleared so that a later hold end or abort does not call EndAnimation on the
            // destroyed arrow.
            holdArrowController = null;

            // LOG EVENT
            LogManager.Instance.logAction(200302, this.ItemData.id);

            skinSelectionUIHelper.StartSkinSelection(this);
        });
    }

    private void OnPressAllSkinVisuals()
    {
        List<IItemVisualBase> visuals = skinList[activeSkinIndex].GetVisualList();

        foreach (var item in visuals)
        {
            ItemInteractionVisualHelper.OnPress(item);
        }
    }

    public RSG.IPromise ExecuteCommand(SetItemVisualState command)
    {
        // Only SetSkin commands with a non-empty "index" parameter change anything; every other
        // command resolves immediately.
        if (command.data.commandType == VisualCommandTypes.SetSkin)
        {
            string skinIndex;

            command.data.parameters.TryGetValue("index", out skinIndex);

            if (!string.IsNullOrEmpty(skinIndex))
            {
                // For an animated show, the skin is switched instantly and then the command's
                // appear or disappear animation runs on it.
                if (command.data.visualState != MapItemVisualStates.Invisible &&
                    ItemInteractionVisualHelper.IsAnimatable(mainController.ItemTemplateName) &&
                    !command.executeInstantly)
                {
                    return SetSkin(int.Parse(skinIndex), true).Then(() =>
                    {
                        return AppearDisappear(command);
                    });
                }
                else
                {
                    // int.Parse throws if the index parameter is not numeric.
                    return SetSkin(int.Parse(skinIndex), command.executeInstantly);
                }
            }
        }

        return RSG.Promise.Resolved();
    }

    private RSG.IPromise AppearDisappear(SetItemVisualState command)
    {
        return skinList[activeSkinIndex].AppearDisappear(command);
    }

    public RSG.IPromise SetSkin(int skinIndex, bool instant)
    {
        // Templates that are not animatable always switch instantly, whatever the caller asked.
        if (!ItemInteractionVisualHelper.IsAnimatable(mainController.ItemTemplateName))
            instant = true;

        List<RSG.IPromise> promises = new List<RSG.IPromise>();

        for (var i = 0; i < skinList.Count; i++)
        {
            // Only the chosen skin may animate; all others are hidden at once.
            if (i == skinIndex)
                promises.Add(skinList[i].SetVisualState(MapItemVisualStates.Visible, instant));
            else
                promises.Add(skinList[i].SetVisualState(MapItemVisualStates.Invisible, true));
        }

        // Setting the same index again leaves the register untouched, so visuals are not added
        // twice.
        if (activeSkinIndex != skinIndex)
        {
            if (activeSkinIndex >= 0)
                itemInteractionRegister.RemoveItems(skinList[activeSkinIndex].GetVisualList());

            itemInteractionRegister.AddItems(skinList[skinIndex].GetVisualList());
        }

        activeSkinIndex = skinIndex;

        // Resolves when every skin has finished its state change.
        return RSG.Promise.All(promises);
    }


    public List<MapLocatorGroupComponent> GetLocators()
    {
        List<MapLocatorGroupComponent> outList = new List<MapLocatorGroupComponent>();

        if (activeSkinIndex > -1)
        {
            MapLocatorGroupComponent locatorGroup = null;

            foreach (var item in skinList[activeSkinIndex].GetVisualList())
            {
                locatorGroup = item.GetMapLocatorGroup();

                // Inactive locator groups are skipped.
                if (locatorGroup != null && locatorGroup.IsActive())
                {
                    outList.Add(item.GetMapLocatorGroup());
                }
            }
        }

        return outList;
    }
}
