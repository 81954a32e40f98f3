/*
 * Meg's idle loop. Work picks the next step: a one-time comment on the last match-3 result, a
 * target the player clicked, or FindAnAction. FindAnAction either plays a random idle animation or
 * walks to a random free locator group. Each step calls Work again from its callback or coroutine,
 * which keeps the loop going. A cutscene start, or a skin selection outside a cutscene, breaks the
 * loop by stopping movement and coroutines and clearing the current locator; the matching end
 * event restarts it. _state lets clicks made while walking reroute at once, while clicks made
 * during other steps are queued for the next Work.
 */
using FluxCore;
using FluxCore.DataGenerator;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// extend the CharacterAI class for Meghan.
/// performs actions randomly when visits. 
/// can be directed by the player to provide map informations.
/// exceptional need for animations or cutscenes.
/// </summary>
[RequireComponent(typeof(CharacterControl))]
public class MegAI : CharacterAI
{
    [Inject]
    private LocatorLoader locatorLoader;

    [Inject]
    private Match3ResultTracker match3ResultTracker;

    [Inject]
    private GameConfigurationManager configManager;

    /// <summary>
    /// Trigger names for DoItemlessAction. "Wave" goes through Character.Wave; every other name
    /// goes through PlayAction.
    /// </summary>
    [SerializeField]
    private List<string> IdleAnimations;

    /// <summary>
    /// Chance of an in-place animation in FindAnAction. With 0.5, a roll of 0.3 plays an animation
    /// and a roll of 0.7 looks for an item target.
    /// </summary>
    [Range(0f, 1f)]
    [SerializeField]
    private float IdlePercentage = 0.5f;

    private Transform _itemLocatorRoot;

    /// <summary>
    /// Walk locators are added to FindItemTarget's candidates alongside the item locator groups.
    /// </summary>
    private List<MapLocatorGroupComponent> WalkLocators;

    /// <summary>
    /// Queued click target. Its reservation is checked again before use.
    /// </summary>
    private MapLocatorGroupComponent _pendingUserTarget;

    private State _state;

    public enum State
    {
        Nothing,
        Waiting,
        MovingATarget,
        ItemStandAction,
        ItemSitAction,
        ItemlessAction
    }

    private void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        base.Start();

        _itemLocatorRoot = SceneResourceHolder.Instance.ItemRoot;

        WalkLocators = locatorLoader.GetLocatorGroupList(1, LocatorTypeDefinitions.LocatorGroupTypes.AIMegWalkLocators);

        //cutscene management
        if (!cutsceneManager.IsAnyCutsceneRunning())
            Work();
    }

    /// <summary>
    /// Same halt as at a cutscene start, except the speech balloon stays up. During a cutscene the
    /// event is ignored, because the cutscene's end restarts Work.
    /// </summary>
    protected override void OnSkinSelection(bool selection, bool cutscene)
    {
        if (!cutscene)
        {
            if (selection)
            {
                if (Character.IsMoving)
                    Character.Stop();
                StopAllCoroutines();
                RemoveCurrentLocator();
            }
            else
            {
                Work();
            }
        }
    }

    protected override void OnCutscene(bool started)
    {
        if (started)
        {
            Character.SpeechBalloon.Hide();
            if (Character.IsMoving)
                Character.Stop();
            StopAllCoroutines();
            RemoveCurrentLocator();
        }
        else Work();
    }

    protected override void OnItemClick(MapLocatorGroupComponent clickedLocator)
    {
        // Null or reserved targets are only logged. While walking, the click replaces the route at
        // once. During any other step it waits until that step calls Work.
        if (clickedLocator != null && !clickedLocator.IsReserved())
        {
            if (_state == State.MovingATarget)
            {
                //zaten birseye yonelmis, hepsini iptal et ve yeniden rota ver
                DoItemAction(clickedLocator);
            }
            else
            {
                //waitaction'da basitce aict'a donuyor.
                _pendingUserTarget = clickedLocator;
            }
        }
        else Debug.Log("clicked item has no MapLocatorGroupComponent or already taken" + clickedLocator);
    }

    private void Work()
    {
        // Guards against restarting the loop mid-cutscene; OnCutscene calls Work again when the
        // cutscene ends.
        if (cutsceneManager.IsAnyCutsceneRunning())
        {
            Debug.Log(this.name + " started ai behaviour while cutscene running!!");
            return;
        }

        _state = State.Nothing;

        var performance = match3ResultTracker.GetPerformanceConclusion(true);
        // Random.Range with ints excludes the maximum, so rolls are 0–98. With a configured 100
        // every roll passes; with 50, rolls 0–49 pass, which is 50 of 99.
        if (!SingletonComponent<Match3ResultTracker>.Instance.megCommented
            && performance != Match3ResultTracker.Match3Performance.NONE 
            && UnityEngine.Random.Range(0, 99) < configManager.GetIntConfiguration("CommentAfterMatch3Percentage", 100))
        {
            //if procces didnt start commit to comment.
            string speech = SingletonComponent<MonologueManager>.Instance.GetMonologueByName(performance.ToString()).GetWeightedRandomSentence().Text;
            Character.SpeechBalloon.Show(FluxCore.SingletonComponent<com.calnero.localization.LocalizationManager>.Instance.GetLocalizedString(speech, 
                new string[] { "PlayerName", SingletonComponent<FluxCore.DataGenerator.DataManager>.Instance.GetFluxData<FluxCommonData>("Common").Name }), 0);
            // After the wave, the balloon is hidden and Work runs again.
            Character.Wave(() =>
            {
                Character.SpeechBalloon.Hide();
                Work();
            });
        }
        else if (_pendingUserTarget && !_pendingUserTarget.IsReserved())
        {
            DoItemAction(_pendingUserTarget);
            _pendingUserTarget = null;
        }
        else FindAnAction();//meg has nothing better to do :/

        // Set on every pass whichever branch ran, so only a Work pass that finds the flag false
        // can comment.
        SingletonComponent<Match3ResultTracker>.Instance.megCommented = true;
        
    }

    private void FindAnAction()
    {
        //birseylerle ilgilenmekiyim olasiligi.
        float dice = UnityEngine.Random.Range(0f, 1f);
        // The roll is a float in [0, 1] and is compared with IdlePercentage.
        if (dice < IdlePercentage)
        {
            //do random animation in place. any custom event may reside here as long as it is an action not move action.
            DoItemlessAction();
        }
        else
        {
            //itemli bir hareket
            MapLocatorGroupComponent target = FindItemTarget();
            if (target)
            {
                DoItemAction(target);
            }
            else
            {
                Debug.LogError(name + " has nothing to do!");
                // With no free target, waits one second before trying Work again.
                StartCoroutine(WaitAction(1));
            }
        }
    }

    /// <summary>
    /// Claims the target as the current locator before walking there. DecideItemAction runs after
    /// MoveTo completes, whether or not the character arrived.
    /// </summary>
    private void DoItemAction(MapLocatorGroupComponent target)
    {
        _state = State.MovingATarget;

        SetCurrentLocator(target);

        //ITEM
        //birseye yoneldi cidilince yanina gitme aksiyonu baslatilmasi lazim.
        //tipe gore sit or stand action calistir. 
        Transform moveLocation = target.GetMoveLocation();
        this.Character.MoveTo(moveLocation, (character, arrived) => 
        {
            DecideItemAction(target);
        });
    }

    private void DecideItemAction(MapLocatorGroupComponent targetWithItem)
    {
        // Groups with a stand locator get a four-second look. Groups with only a walk locator get
        // a one-second wait. Anything else logs an error and waits one second.
        if (targetWithItem.HasStandLocator())
        {
            StartCoroutine(ItemStandAction(targetWithItem));
        }
        else if (targetWithItem.HasWalkLocator())
        {
                StartCoroutine(WaitAction(1));
        } else
        {
            Debug.LogError(targetWithItem + " has no sit or stand.");
            StartCoroutine(WaitAction(1));
        }
    }

    private IEnumerator ItemSitAction(MapLocatorGroupComponent targetWithItem)
    {
        _state = State.ItemSitAction;

        //sit the sittable item.
        ItemSitMapLocator locator = targetWithItem.GetSitLocator();
        Character.Sit(locator.transform.position, locator.transform.rotation.eulerAngles, null);

        //wait some
        yield return new WaitForSeconds(4);

        //stop sitting
        Character.Stand(targetWithItem.GetPreSitLocator().transform.position);
        
        //wait some
        yield return new WaitForSeconds(1);

        Work();
    }

    /// <summary>
    /// Turns Meg toward the item, holds for four seconds, then returns to Work.
    /// </summary>
    private IEnumerator ItemStandAction(MapLocatorGroupComponent targetWithItem)
    {
        _state = State.ItemStandAction;

        //stand to look at item
        Character.LookAt(targetWithItem.transform.position);

        //wait some
        yield return new WaitForSeconds(4);
        
        Work();
    }

    /// <summary>
    /// Marks the Waiting state, which lets item clicks be queued rather than reroute.
    /// </summary>
    private IEnumerator WaitAction(float waitTime)
    {
        _state = State.Waiting;

        yield return new WaitForSeconds(waitTime);

        Work();
    }


    /// <summary>
    /// Each branch returns to Work from its animation's completion callback.
    /// </summary>
    private void DoItemlessAction()
    {
        _state = State.ItemlessAction;

        string animationTrigger = IdleAnimations.GetRandomElement();
        if (animationTrigger == "Wave")
        {
            Character.Wave(() =>
            {
                Work();
            });
        }
        else Character.PlayAction(animationTrigger, 2, () =>
        {
            Work();
        });
    }

    /// <summary>
    /// find an available target in locator root. 
    /// </summary>
    private MapLocatorGroupComponent FindItemTarget()
    {
        List<MapLocatorGroupComponent> candidates = new List<MapLocatorGroupComponent>();

        // The item root is read again on each call, so a replaced root is picked up.
        _itemLocatorRoot = SceneResourceHolder.Instance.ItemRoot;

        var itemLocators = _itemLocatorRoot.GetComponentsInChildren<MapLocatorGroupComponent>();

        candidates.AddRange(itemLocators);
        candidates.AddRange(WalkLocators);

        candidates = candidates.FindAll(l => !l.IsReserved() && l != GetCurrentLocator());

        if (candidates.Count > 0)
            return candidates[UnityEngine.Random.Range(0, candidates.Count)];
        else
            Debug.LogError("ai find target has no target");

        return null;
    }


    private void OnDestroy()
    {
        base.OnDestroy();
    }
}
