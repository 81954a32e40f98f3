/*
 * Drives the visuals of a map item's base. On Awake it finds the parent MapItemVisualController,
 * collects every IItemVisualBase beneath it (including inactive ones) and registers them with
 * ItemInteractionManager through its own InteractionItemRegister. ExecuteCommand turns
 * SetItemVisualState commands into per-visual Appear/Disappear animations or direct state changes,
 * and returns one promise combining the per-visual promises. The tracked visual state decides
 * whether the visuals sit in the interaction register and whether GetLocators returns anything.
 * The parent controller's ItemTemplateName gates both interaction and animation through
 * ItemInteractionVisualHelper.
 */
using RSG;
using UnityEngine;
using PuzzleCafe;
using FluxCore;
using com.calnero.localization;
using System.Collections.Generic;
using com.calnero.sounds;
using com.calnero.puzzlecafe;
using Zenject;

public class MapItemBaseVisualController : MonoBehaviour, IItemVisualController
{
    [Inject]
    LogManager     logManager;

    [Inject]
    com.calnero.puzzlecafe.AreaLoader areaLoader;

    [Inject]
    UITweenHelper  uiTweenHelper;

    MapItemVisualController mainController;

    private MapItemVisualStates _visualState = MapItemVisualStates.Invisible;
    private List<IItemVisualBase> itemVisualList = new List<IItemVisualBase>();
    public InteractionItemRegister itemInteractionRegister;

    private void Awake()
    {
        // Starts as Visible to match InitInteraction registering every visual, so a later Visible
        // command on the animated path only logs a warning.
        VisualState = MapItemVisualStates.Visible;
        mainController = GetComponentInParent<MapItemVisualController>();

        // Order matters: the register needs mainController, and InitInteraction adds the visuals
        // that InitVisuals has just collected.
        InitVisuals();
        InitInteraction();
    }

    public void InitVisuals() {
        IItemVisualBase[] itemVisualArray = gameObject.GetComponentsInChildren<IItemVisualBase>(true);
        if (itemVisualArray != null && itemVisualArray.Length > 0)
        {
            itemVisualList.AddRange(itemVisualArray);
        }
    }

    public void InitInteraction() {
        itemInteractionRegister = new InteractionItemRegister();
        itemInteractionRegister.mainController = mainController;
        ItemInteractionManager.Instance.Register(itemInteractionRegister);
        itemInteractionRegister.AddItems(itemVisualList);
        itemInteractionRegister.OnPressed += OnPressed;
        itemInteractionRegister.OnHoldEnd += OnHoldEnd;
    }

    void OnPressed(IItemVisualBase item) {
        // Presses on items whose template is not interactable give no feedback and play no sound.
        if (!ItemInteractionVisualHelper.IsInteractable(mainController.ItemTemplateName)) {
            return;
        }

        ItemInteractionVisualHelper.OnPress(item);
        SoundManager.Instance.PlaySound("9");
    }

    void OnHoldEnd(IItemVisualBase item) {
        if (item == null)
        {
            return;
        }

        if (!ItemInteractionVisualHelper.IsInteractable(mainController.ItemTemplateName))
        {
            return;
        }
        // Holding any visual shows a localized not-skinnable message at that visual's screen
        // position, then plays press feedback on every visual of the item.
        uiTweenHelper.CreateUITextTween(UITweenHelper.Type.NotSkinnableItem,
                            Camera.main.WorldToScreenPoint(item.GameObject.transform.position),
                            LocalizationManager.Instance.GetLocalizedString("ui.tween.itemNotSkinnable"),
                            125, 0.7f);

        foreach (IItemVisualBase other in itemVisualList)
        {
            ItemInteractionVisualHelper.OnPress(other);
        }
    }

    public IPromise ExecuteCommand(SetItemVisualState command)
    {
        // Becoming visible activates this GameObject before either branch runs; no branch here
        // deactivates it.
        if (command.data.visualState == MapItemVisualStates.Visible)
        {
            gameObject.SetActive(true);
        }

        //apear/disappear command animation
        if (command.data.visualState != MapItemVisualStates.DestroyVisual
            && ItemInteractionVisualHelper.IsAnimatable(mainController.ItemTemplateName)
            && !command.executeInstantly)
        {
            return AppearDisappear(command);
        }
        else
        {
            // In this branch the target comes from commandType, not visualState: SetBaseEnable
            // gives Visible and any other type gives Invisible. So a DestroyVisual request always
            // lands here and becomes Invisible unless its commandType is SetBaseEnable.
            return SetVisualState(command.data.commandType == VisualCommandTypes.SetBaseEnable ? MapItemVisualStates.Visible : MapItemVisualStates.Invisible, command.executeInstantly);
        }
    }

    private IPromise AppearDisappear(SetItemVisualState command)
    {
        // Asking for the current state only logs a warning and resolves at once, so the visuals
        // are not animated again.
        if (VisualState == command.data.visualState)
        {
            LogManager.sendLogWarningEvent("item " + mainController.ItemTemplateName + " already in " + VisualState);
            return Promise.Resolved();
        }

        VisualState = command.data.visualState;
        if (itemVisualList != null)
        {
            // Interaction changes before the animations start, so a disappearing item stops
            // reacting to presses right away.
            SetInteraction(_visualState);
            var promises = new List<IPromise>();
            for (var i = 0; i < itemVisualList.Count; i++)
            {
                if (command.data.visualState == MapItemVisualStates.Visible)
                {
                    // States other than Visible and Invisible add no promise, though the new state
                    // has already been recorded above.
                    promises.Add(itemVisualList[i].Appear(i));
                }
                else if (command.data.visualState == MapItemVisualStates.Invisible)
                {
                    promises.Add(itemVisualList[i].Disappear(i));
                }
            }

            return Promise.All(promises);
        }

        return Promise.Resolved();
    }

    public IPromise SetVisualState(MapItemVisualStates visualState, bool instant)
    {
        if (!ItemInteractionVisualHelper.IsAnimatable(mainController.ItemTemplateName)) {
            // Non-animatable templates always switch instantly, whatever the caller asked.
            instant = true;
        }

        // Unlike AppearDisappear, this applies even when the state is unchanged.
        VisualState = visualState;
        if (itemVisualList != null)
        {
            SetInteraction(visualState);

            var promises = new List<IPromise>();
            for (var i = 0; i < itemVisualList.Count; i++)
            {
                promises.Add(itemVisualList[i].SetVisualState(visualState, instant));
            }

            return Promise.All(promises);
        }

        return Promise.Resolved();
    }

    private void SetInteraction(MapItemVisualStates visualState) {
        // Other states, such as DestroyVisual, leave the register as it is.
        if (visualState == MapItemVisualStates.Visible)
        {
            itemInteractionRegister.AddItems(itemVisualList);
        }
        else if (visualState == MapItemVisualStates.Invisible)
        {
            itemInteractionRegister.RemoveItems(itemVisualList);
        }
    }

    public MapItemVisualStates VisualState
    {
        get
        {
            return _visualState;
        }

        set
        {
            _visualState = value;
        }
    }

    public List<MapLocatorGroupComponent> GetLocators()
    {
        var activeLocatorList = new List<MapLocatorGroupComponent>();
        // Only a visible item offers locators, and only from groups active in the hierarchy.
        if (_visualState == MapItemVisualStates.Visible)
        {
            MapLocatorGroupComponent locatorGroup = null;
            foreach (IItemVisualBase itemVisual in itemVisualList)
            {
                locatorGroup = itemVisual.GetMapLocatorGroup();
                if (locatorGroup != null && locatorGroup.IsActive())
                {
                    activeLocatorList.Add(itemVisual.GetMapLocatorGroup());
                }
            }
        }

        return activeLocatorList;
    }
}
