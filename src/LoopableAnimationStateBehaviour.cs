/*
 * Adds an optional timed run to the generic state. SetDuration must be called before the state is
 * entered. The next entry then starts a coroutine on the character that waits Duration seconds,
 * fires the "Stop" trigger and clears the timed flag. Exit fires "Stop" at once when untimed. When
 * timed, Exit only cancels the coroutine and leaves the trigger unfired.
 */
using UnityEngine;
using System.Collections;

public class LoopableAnimationStateBehaviour : GenericAnimationStateBehaviour
{
    public float Duration;

    protected bool _timed;

    private Coroutine _routine;

    private string ExitParameter = "Stop";

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);
        // The coroutine runs on the character, not on this StateMachineBehaviour, so Exit has to
        // stop it through the character.
        if (_timed) _routine = Character.StartCoroutine(Loop());
    }

    public void SetDuration(float duration)
    {
        Duration = duration;
        _timed = true;
    }

    virtual protected IEnumerator Loop()
    {
        yield return new WaitForSeconds(Duration);
        Debug.Log(Character + " timed animation finish.");
        Animator.SetTrigger(ExitParameter);
        _timed = false;
    }

    public void Exit()
    {
        if (!_timed)
        {
            Animator.SetTrigger(ExitParameter);
        }
        else
        {
            Character.StopCoroutine(_routine);
            Debug.Log("You canceled a timed animation.");
        }
        _timed = false;
    }
}
