/*
 * Base for main-screen buttons that fade out while a dialog runs and fade back in when it ends. In
 * play mode, Start registers with the DialogManager, finds the child Text, lets the subclass set
 * its text and wires the click to ButtonAction; OnDestroy removes the registration.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseMainUIButton : Button,IDialogSubscriber
{
    public Text text;
    protected abstract void ButtonAction();

    protected override void Start ()
    {
        // The guard keeps dialog registration and the click listener out of edit mode.
        if (Application.isPlaying)
        {
            CustomStart();
        }
        base.Start();
    }
    protected override void OnDestroy()
    {
        if (Application.isPlaying)
        {
            CustomDestroy();
        }
        base.OnDestroy();
    }

    private void CustomDestroy()
    {
        CancelSubscription();
    }

    private void CustomStart()
    {
        Subscribe();
        // Replaces any Text assigned in the Inspector with the first one found on this object or
        // its children; it may be null, which Fade allows for.
        text = GetComponentInChildren<Text>();
        SetText();
        onClick.AddListener(ButtonAction);
    }

    private void Hide(bool value)
    {
        if (value)
        {
            // The button is deactivated only after the image fade finishes.
            Fade(0, 0.2f, () => { gameObject.SetActive(false); });
        }
        else
        {
            // Reactivated first so the button is visible while it fades back in.
            gameObject.SetActive(true);
            Fade(1, 0.1f, () => { });
        }
    }

    private void Fade(float value, float duration, System.Action callback)
    {
        // A fade still running is killed without its callback, so an earlier fade-out cannot
        // finish after this fade and deactivate the button.
        if (text != null)
        {
            text.DOKill();
            text.DOFade(value, duration);
        }
        image.DOKill();
        // The callback hangs on the image tween only; the text tween has no completion hook.
        image.DOFade(value, duration).OnComplete(() => { callback(); });
    }

    protected abstract void SetText();

    #region IDialogSubscriber

    public void DialogStarted(Dialog dialog)
    {
        Hide(true);
    }

    public void DialogEnded(Dialog dialog)
    {
        Hide(false);
    }

    public void SpeechPassed(Speech speech)
    {
    }

    public void SpeechStarted(Speech speech)
    {
    }
    #endregion

    public void Subscribe()
    {
        SingletonComponent<DialogManager>.Instance.AddDelegate(this);
    }

    public void CancelSubscription()
    {
        SingletonComponent<DialogManager>.Instance.RemoveDelegate(this);
    }
}
