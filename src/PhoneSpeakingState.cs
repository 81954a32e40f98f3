/*
 * Loopable phone-speaking state whose duration and callback come from PhoneCallThenSpeakState.
 */
using UnityEngine;

public class PhoneSpeakingState : LoopableAnimationStateBehaviour
{
}
