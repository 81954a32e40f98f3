using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The text balloon over a character's head.
/// </summary>
public class SpeechBalloon : MonoBehaviour
{
    public GameObject Balloon;
    public TextMesh Text;

    private Coroutine _routine;

    /// <summary>
    /// Shows the text; a positive duration hides it again after that many seconds and then calls
    /// back, while a duration of 0 keeps it up until Hide and calls back at once.
    /// </summary>
    public void Show(string text, float duration, Action callback = null)
    {
        Hide();
        Text.text = text;
        Balloon.SetActive(true);

        if (duration > 0)
            _routine = StartCoroutine(HideAfter(duration, callback));
        else if (callback != null)
            callback();
    }

    public void Hide()
    {
        if (_routine != null)
            StopCoroutine(_routine);
        _routine = null;
        Balloon.SetActive(false);
    }

    private IEnumerator HideAfter(float duration, Action callback)
    {
        yield return new WaitForSeconds(duration);
        _routine = null;
        Balloon.SetActive(false);
        if (callback != null)
            callback();
    }
}
