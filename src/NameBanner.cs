/*
 * Speaker name label. SetText passes a localization key to the label, and Show and Hide switch the
 * banner object on and off.
 */
using UnityEngine;
using com.calnero.localization;
using com.calnero.localization.ui;
using FluxCore;

public class NameBanner : MonoBehaviour
{
    public LocalizedLabelUI text;
    public AnimationControl animator;

    public void SetText(string _text)
    {
        text.SetLocalizationTextKey(_text);
    }

    public void Hide()
    {
        // Skips SetActive when the object is already inactive.
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
