/*
 * Base animator state. On entry it caches the character, its item controller and the animator for
 * subclasses, hides every held item, and then shows the ids listed in RequiredItems. On exit it
 * invokes FinishCallback when one is set. The callback is not cleared afterwards, so it fires
 * again on later exits until it is replaced.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GenericAnimationStateBehaviour : StateMachineBehaviour
{
    public List<int> RequiredItems;

    public Action FinishCallback;

    public string EnterParameter;

    protected CharacterControl Character;
    protected CharacterItemController ItemController;
    protected Animator Animator;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        Character = animator.GetComponent<CharacterControl>();
        ItemController = animator.GetComponent<CharacterItemController>();
        ItemController.HideAll();
        // RequiredItems must be assigned, even if empty, because ForEach is called on it.
        RequiredItems.ForEach(i => ItemController.ShowItem(i));
        Animator = animator;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (FinishCallback != null)
            FinishCallback();
    }
}
