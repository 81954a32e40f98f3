using System;
using UnityEngine;
using Zenject;

/// <summary>
/// Base of the characters' behaviours. Characters are made with a plain Instantiate, so it injects
/// itself on Awake from the container of its own scene. From Start on it passes cutscene, skin selection and
/// item tap events to the subclass, and it keeps the locator group the character holds reserved.
/// </summary>
[RequireComponent(typeof(CharacterControl))]
public class CharacterAI : MonoBehaviour
{
    [Inject]
    protected CutsceneManager cutsceneManager;

    [Inject]
    private CutsceneSignal cutsceneSignal;

    [Inject]
    private SkinSelectionSignal skinSelectionSignal;

    [Inject]
    private ItemInteractionManager itemInteractionManager;

    protected CharacterControl Character;

    private MapLocatorGroupComponent _currentLocator;

    private bool _listening;

    protected void Awake()
    {
        Character = GetComponent<CharacterControl>();
        Array.Find(FindObjectsOfType<SceneContext>(), c => c.gameObject.scene == gameObject.scene).Container.Inject(this);
    }

    protected void Start()
    {
        cutsceneSignal.Listen(OnCutscene);
        skinSelectionSignal.Listen(OnSkinSelection);
        itemInteractionManager.interactionSignal += OnItemInteraction;
        _listening = true;
    }

    protected void OnDestroy()
    {
        if (_listening)
        {
            cutsceneSignal.Unlisten(OnCutscene);
            skinSelectionSignal.Unlisten(OnSkinSelection);
            itemInteractionManager.interactionSignal -= OnItemInteraction;
        }
        RemoveCurrentLocator();
    }

    protected virtual void OnCutscene(bool started)
    {
    }

    protected virtual void OnSkinSelection(bool selection, bool cutscene)
    {
    }

    /// <summary>
    /// Gets the locator group of the tapped visual, or null when it has none.
    /// </summary>
    protected virtual void OnItemClick(MapLocatorGroupComponent clickedLocator)
    {
    }

    private void OnItemInteraction(ItemInteractionData interactionData)
    {
        MapItemVisualController item = interactionData.itemRegister.mainController;
        OnItemClick(item != null ? item.GetLastActiveGroupComponent(interactionData.item) : null);
    }

    protected MapLocatorGroupComponent GetCurrentLocator()
    {
        return _currentLocator;
    }

    /// <summary>
    /// Reserves the group's locators for this character, releasing the group it held before.
    /// </summary>
    protected void SetCurrentLocator(MapLocatorGroupComponent locator)
    {
        RemoveCurrentLocator();
        _currentLocator = locator;
        _currentLocator.ReserveAll(Character);
    }

    protected void RemoveCurrentLocator()
    {
        if (_currentLocator != null)
            _currentLocator.RelaseAll(Character);
        _currentLocator = null;
    }
}
