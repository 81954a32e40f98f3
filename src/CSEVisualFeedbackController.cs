/*
 * Moves the main camera to what the user picks in the editor, as visual feedback. It listens to
 * the locator selection component on the same GameObject. An area change loads the area and its
 * locators when they are missing and refills the item dropdown. A locator type change swaps which
 * locators are shown. Choosing a locator or a dropdown item tweens the camera to its position.
 * Awake must fetch the selection component before Start subscribes to its events.
 */
using System.Collections.Generic;
using DG.Tweening;
using com.calnero.puzzlecafe;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CSEVisualFeedbackController : MonoBehaviour
{
    [Inject]
    private AreaDataManager areaDataManager;

    [Inject]
    private AreaLoader areaLoader;

    [Inject]
    private LocatorLoader locatorLoader;

    /// <summary>
    /// Null while no area is selected; OnLocatorTypeChanged then shows nothing.
    /// </summary>
    private AreaData currentArea;
    /// <summary>
    /// The set currently shown, kept so the next type change can hide it.
    /// </summary>
    private List<MapLocator> currentLocators;
    
    public CSEVisualFeedbackView view;

    private CSELocatorSelectionController locatorSelectionController;

    private void Awake()
    {
        locatorSelectionController = GetComponent<CSELocatorSelectionController>();
    }

    private void Start()
    {
        locatorSelectionController.OnAreaChangedAction += OnAreaChanged;
        locatorSelectionController.OnLocatorChangedAction += OnLocatorChanged;
        locatorSelectionController.OnLocatorTypeChangedAction += OnLocatorTypeChanged;
        
        view.itemDropdown.onValueChanged.AddListener(OnItemChanged);
    }

    private void OnLocatorTypeChanged(LocatorTypeDefinitions.LocatorTypes locatorType)
    {
        // None keeps the current locators shown. Any other type hides the old set before showing
        // the new one, so only one type is visible at a time. Without an area none are shown.
        if (locatorType != LocatorTypeDefinitions.LocatorTypes.None && currentArea != null)
        {
            if (currentLocators != null)
            {
                currentLocators.ForEach(loc => loc.Hide());
            }
    
            currentLocators = locatorLoader.GetLocators(currentArea.id, locatorType);
            currentLocators.ForEach(loc => loc.Show());
        }
    }

    private void OnAreaChanged(AreaData area)
    {
        if (area != null)
        {
            currentArea = area;
            // The area is looked up by its templateName and loaded only when it is not already
            // loaded; locators are looked up by the area itself.
            if (areaLoader.GetMapArea(currentArea.templateName) == null)
            {
                areaLoader.LoadArea(currentArea);
            }

            if (locatorLoader.GetLocatorGroup(area) == null)
            {
                locatorLoader.LoadLocators(currentArea);
            }

            FillItemDropdown();
        }
        else
        {
            currentArea = null;
            ClearItemDropdown();
        }
    }

    private void OnItemChanged(int itemIndex)
    {
        // Index 0 is the "None" option added by FillItemDropdown and leaves the camera where it
        // is. Option n maps to item n-1 of the item list, so option 3 focuses element 2.
        if (itemIndex > 0)
        {
            var mapArea = areaLoader.GetMapArea(currentArea.templateName);
            var item = mapArea.GetItemList()[itemIndex - 1];
            FocusCamera(item.transform.position);
        }
    }

    private void OnLocatorChanged(LocatorData locator)
    {
        var mapLocator = locatorLoader.GetLocator(locator);
        FocusCamera(mapLocator.transform.position);
    }

    private void FocusCamera(Vector3 target)
    {
        var mainCamera = FluxCore.SingletonComponent<SceneResourceHolder>.Instance.GetMainCamera();
        var camController = mainCamera.GetComponent<IsometricCameraController>();
        // The camera moves over 0.5 seconds, and user interaction is switched on again when the
        // tween completes.
        var tweener = camController.MoveTo(target, 0.5f);
        tweener.OnComplete(() =>
        {
            camController.SetUserInteraction(true);
        });
    }

    private void FillItemDropdown()
    {
        // Clearing first stops options from piling up over repeated area changes.
        ClearItemDropdown();
        List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
        list.Add(new UnityEngine.UI.Dropdown.OptionData() { text = "None"});
        
        var mapArea = areaLoader.GetMapArea(currentArea.templateName);
        // Adds one option per key of mapItemDict, after the leading "None".
        foreach (var mapItem in mapArea.mapItemDict)
        {
            list.Add(new UnityEngine.UI.Dropdown.OptionData() { text = mapItem.Key });
        }

        view.itemDropdown.AddOptions(list);
    }

    private void ClearItemDropdown()
    {
        view.itemDropdown.ClearOptions();
    }
}
