/*
 * Passes Duration and FinishCallback to the animator's PhoneSpeakingState, then clears its own
 * callback, so the finish fires when the speaking state exits. Loop only yields one frame and
 * never fires "Stop".
 */
using System.Collections;
using UnityEngine;

public class PhoneCallThenSpeakState : LoopableAnimationStateBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);
        var speakState = animator.GetBehaviour<PhoneSpeakingState>();
        speakState.SetDuration(Duration);
        speakState.FinishCallback = FinishCallback;
        FinishCallback = null;
    }

    protected override IEnumerator Loop()
    {
        yield return null;
    }
}
