/*
 * Drives visitor characters that loop an idle cutscene in the shop. ProcessKeepData, called by
 * CharacterManager, places the character and stores the cutscene name. Work then starts that
 * cutscene and, through Then, calls itself again each time it completes. When any cutscene starts,
 * the idle one is paused and dropped. When it ends, the character resumes Work if CharacterManager
 * still lists it as a visitor. Otherwise it stands up if seated, walks to a random spawn locator
 * and destroys itself through CharacterManager. The sit helpers set the character's current
 * locator group and either seat it at once or walk it to the pre-sit spot first.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// extend the CharacterAI class for cutscene characters.
/// its a charactar that is :
/// always comes to your shop.
/// always stays at some location at the shop (like a chair or table sit places)
/// speaks nothing but visit is necessary part of your progress.
/// examples: janet, eric... 
/// </summary>
public class CutsceneCharacterAI : CharacterAI
{
    [Inject]
    private LocatorLoader locatorLoader;

    [Inject]
    private CharacterManager characterManager;

    [Inject]
    private CustomerManager customerManager;

    [Inject]
    private ExtendedQuestManager extendedQuestManager;

    /// <summary>
    /// Exit destinations, read in Start from the AI spawn locator groups.
    /// </summary>
    private List<MapLocatorGroupComponent> SpawnLocators;

    /// <summary>
    /// Set by ProcessKeepData; each Work pass looks the cutscene up again by this name.
    /// </summary>
    private string _idleCutsceneName;

    /// <summary>
    /// The idle cutscene currently playing. It is cleared when any other cutscene starts.
    /// </summary>
    private Cutscene _cutscene;

    private void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        base.Start();
        // The spawn locators double as the points the character walks to when leaving in Exit.
        SpawnLocators = locatorLoader.GetLocatorGroupList(1, LocatorTypeDefinitions.LocatorGroupTypes.AISpawnLocators);

        Work();
    }

    protected override void OnCutscene(bool started)
    {
        // The early return skips the visitor check, which only applies once a cutscene has ended.
        if(started)
        {
            StopIdleCutscene();
            return;
        }

        //cutscene just ended. set a place for my self.
        if (!characterManager.IsCharacterVisiting(name))
        {
            Exit();
        } else Work();
    }

    public void Work()
    {
        _cutscene = cutsceneManager.GetCutscene(_idleCutsceneName);
        // With no cutscene found, nothing restarts the loop until the next cutscene ends and calls
        // Work again.
        if (_cutscene == null)
        {
            Debug.LogWarning(name + " cs data is null. Standing still.");
        }
        else
        {
            //wait until cutscene finish to ask for a new idle spot.
            _cutscene.Start().Then(() => Work());
        }
    }

    public void StopIdleCutscene()
    {
        if (_cutscene != null)
        {
            _cutscene.Pause();
        }
        _cutscene = null;
    }

    [ContextMenu("Exit")]
    private void Exit()
    {
        //exit the shop.
        if (GetCurrentLocator() != null && GetCurrentLocator().HasSitLocator())
        {
            Stand();
        }

        //move to exit position
        var target = SpawnLocators.GetRandomElement().transform;
        // The callback destroys the character whether or not it arrived, which also removes it
        // from CharacterManager's registry.
        Character.MoveTo(target, (character, arrived) =>
        {
            Debug.Log(this.name + " finished moving to " + target + " " + character + " " + arrived);
            characterManager.DestroyCharacter(name);

        });
    }

    private void Stand()
    {
        Character.Stand(GetCurrentLocator().GetSitLocator().transform.position);
    }

    /// <summary>
    /// Uses the sit locator's direct parent as the locator group and seats the character
    /// immediately, without walking.
    /// </summary>
    public void StartFromSitting(ItemSitMapLocator locator)
    {
        //Instantiating on a sittable area.
        this.SetCurrentLocator(locator.transform.parent.GetComponent<MapLocatorGroupComponent>());
        Character.Sit(locator.transform.position, locator.transform.eulerAngles, null);
    }

    public void StartFromSitting(MapLocatorGroupComponent locatorGroup)
    {

        //Instantiating on a sittable area.
        SetCurrentLocator(locatorGroup);
        ItemSitMapLocator locator = locatorGroup.GetSitLocator();
        Character.Sit(locator.transform.position, locator.transform.eulerAngles, null);
    }

    /// <summary>
    /// Sets the current group found in the locator's parents. The character then walks to the
    /// group's pre-sit spot and sits at the group's sit locator, which is not necessarily the
    /// locator passed in. The callback runs after Sit is issued, regardless of whether the
    /// character arrived.
    /// </summary>
    public void MoveToLocatorForSit(ItemSitMapLocator locator, Action callback = null)
    {
        MapLocatorGroupComponent locatorGroup = locator.GetComponentInParent<MapLocatorGroupComponent>();
        
        SetCurrentLocator(locatorGroup);
        ItemPreSitMapLocator prelocator = locatorGroup.GetPreSitLocator();

        Character.MoveTo(prelocator.transform, (character, arrived) =>
        {
            ItemSitMapLocator looklocator = locatorGroup.GetSitLocator();

            Character.Sit(looklocator.transform.position, looklocator.transform.rotation.eulerAngles, null);

            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Same walk-then-sit sequence as above, starting from the locator group directly.
    /// </summary>
    public void MoveToLocatorForSit(MapLocatorGroupComponent locatorGroup, Action callback = null)
    {
        SetCurrentLocator(locatorGroup);
        ItemPreSitMapLocator prelocator = locatorGroup.GetPreSitLocator();

        Character.MoveTo(prelocator.transform, (character, arrived) =>
        {
            ItemSitMapLocator looklocator = locatorGroup.GetSitLocator();

            Character.Sit(looklocator.transform.position, looklocator.transform.eulerAngles, null);

            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// A sit locator seats the character and ignores Rotation. Any other locator sets its position
    /// with a yaw of Rotation; for example, 90 gives the euler angles (0, 90, 0).
    /// </summary>
    public void ProcessKeepData(CharacterKeepData data)
    {
        _idleCutsceneName = data.CutsceneName;
        
        if (data.Locator is ItemSitMapLocator) StartFromSitting((ItemSitMapLocator)data.Locator);
        else Character.SetPosition(data.Locator.transform.position, new Vector3(0, data.Rotation, 0));
    }

    private void OnDestroy()
    {
        base.OnDestroy();
    }


}
