/*
 * Runs an action a set number of frames later, through a coroutine on the given behaviour.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
    /// <summary>Runs the action after the given number of frames.</summary>
    public static Coroutine CallAfterNFrame(this MonoBehaviour behaviour, int frames, Action action)
    {
        // The returned Coroutine lets the caller stop it before the action runs. Destroying the
        // behaviour or deactivating its object also cancels it.
        return behaviour.StartCoroutine(CallAfter(frames, action));
    }

    private static IEnumerator CallAfter(int frames, Action action)
    {
        yield return new WaitForFrame(frames);
        action();
    }
}
