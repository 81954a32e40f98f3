/*
 * Common base for popups: it plays enter and exit animations with sounds and routes Escape to
 * PopupManager.Hide. OnClose marks the popup as properly closed; if the object is destroyed
 * without that, OnDestroy logs a warning and calls OnClose itself, so cleanup in subclass
 * overrides still runs.
 */
using FluxCore;
using UnityEngine;
using System;
using com.calnero.sounds;
using Assets.Scripts.Game.Utility;

public class BasePopup : MonoBehaviour
{
    [SerializeField]
    protected Animator Animator;

    public PopupData Data;

    [HideInInspector]
    public PopupManager PopupManager;

    private bool _safeDestroyed;
    #region Unity events
    protected virtual void OnDestroy()
    {
        // Overrides of OnClose must call base.OnClose, or the flag stays false and OnClose runs a
        // second time on destroy.
        if (!_safeDestroyed) {
            Debug.LogWarning(name + " destroyed with Destroy or DestroyImmediate");
            OnClose();
        }
    }
    #endregion

    #region Popup animations
    public virtual void PlayShowAnimation(Action callback = null)
    {
        SingletonComponent<SoundManager>.Instance.PlaySound("1");
        if (Animator != null) {
            // The callback is handed to the PopupEnterState behaviour on the animator rather than
            // invoked here; passing null replaces any earlier callback.
            Animator.GetBehaviour<PopupEnterState>().StateExit = callback;
            Animator.Play("Popup_Enter");
        } else {
            Debug.LogWarning(name + " doest have animator. Override PlayShowAnimation if you dont want default popup animation.");
            // Without an animator the callback runs at once, so callers receive it either way.
            if (callback != null) {
                callback.Invoke();
            }
        }
    }

    public virtual void PlayHideAnimation(Action callback = null)
    {
        SingletonComponent<SoundManager>.Instance.PlaySound("2");
        if (Animator != null) {
            Animator.GetBehaviour<PopupExitState>().StateExit = callback;
            Animator.Play("Popup_Exit");
        } else {
            Debug.LogWarning(name + " doest have animator. Override PlayHideAnimation if you dont want default popup animation.");

            if (callback != null) {
                callback.Invoke();
            }
        }
    }
    #endregion

    #region Closing
    public virtual void OnEscapePressed()
    {
        PopupManager.Hide(this);   
    }

    public virtual void OnClose()
    {
        _safeDestroyed = true;
    }
    #endregion
}
