/*
 * Wraps an Animator so each Play call carries a completion callback keyed by animation name.
 * OnAnimationCompleteWithName runs that callback and drops it, and only one animation is tracked
 * as active at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationControl : MonoBehaviour
{
    private Dictionary<string, Action> _callbacks = new Dictionary<string, Action>();
    public Animator animator;
    private string _activeAnimation;

    void Awake()
    {
    }

    public void Play(string animationName, Action callback)
    {
        // Replaying a name whose callback is still pending runs the old callback first, so the Add
        // below never meets a duplicate key.
        if (_callbacks.ContainsKey(animationName))
        {
            _callbacks[animationName]();
            _callbacks.Remove(animationName);
        }
        _callbacks.Add(animationName, callback);
        _activeAnimation = animationName;
        animator.Play(_activeAnimation);
    }

    public void OnAnimationCompleteWithName(string name)
    {
        if (name != _activeAnimation)
        {
            Debug.LogError("_activeAnimation: " + _activeAnimation + ", name: " + name);
        }

        _activeAnimation = null;
        if (_callbacks.ContainsKey(name))
        {
            _callbacks[name]();
            _callbacks.Remove(name);
        }
        else
        {
            Debug.LogError("Animation callback " + name + " already called");
        }
    }
}
