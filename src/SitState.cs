/*
 * Seated state that, for characters with a CustomerAI component, starts a coroutine on the
 * character. The coroutine repeatedly waits a random interval, then fires a random trigger from
 * SitVariationTriggers, and keeps going while that list is non-empty. Exit runs the base callback,
 * then stops the coroutine if one was started.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SitState : GenericAnimationStateBehaviour
{
    public List<string> SitVariationTriggers;

    private Coroutine _randomActionRoutine;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);

        if (Character.gameObject.GetComponent<CustomerAI>() != null)
            _randomActionRoutine = Character.StartCoroutine(DoRandomSitingAction());
    }

    private IEnumerator DoRandomSitingAction()
    {
        while (SitVariationTriggers.Count > 0)
        {
            // The int overload of Random.Range excludes 30, so each wait is a whole number of
            // seconds from 5 to 29.
            yield return new WaitForSeconds(Random.Range(5, 30));
            Animator.SetTrigger(SitVariationTriggers.GetRandomElement());
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateExit(animator, animatorStateInfo, layerIndex);
        if (_randomActionRoutine != null) Character.StopCoroutine(_randomActionRoutine);
    }
}
