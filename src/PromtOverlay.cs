using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The editor's one message box over its panels: a wait message without buttons, or a message with
/// up to three buttons. Texts and actions stay set until they are set again; a button only runs its
/// action, so an action that should close the box calls Close itself.
/// </summary>
public class PromtOverlay : MonoBehaviour
{
    public GameObject panel;
    public Text message;

    public Button okButton;
    public Text okText;
    public Button cancelButton;
    public Text cancelText;
    public Button extraButton;
    public Text extraText;

    private Action onOk;
    private Action onCancel;
    private Action onExtra;

    void Awake()
    {
        okButton.onClick.AddListener(() => Run(onOk));
        cancelButton.onClick.AddListener(() => Run(onCancel));
        extraButton.onClick.AddListener(() => Run(onExtra));
    }

    public PromtOverlay SetButtonTexts(string ok, string cancel, string extra)
    {
        okText.text = ok;
        cancelText.text = cancel;
        extraText.text = extra;
        return this;
    }

    public PromtOverlay SetButtonActions(Action onOk, Action onCancel, Action onExtra)
    {
        this.onOk = onOk;
        this.onCancel = onCancel;
        this.onExtra = onExtra;
        return this;
    }

    /// <summary>
    /// One "Ok" button that closes the box.
    /// </summary>
    public PromtOverlay SetOk()
    {
        return SetButtonTexts("Ok", string.Empty, string.Empty).SetButtonActions(Close, null, null);
    }

    public void Show(string text, PromptType type = PromptType.None)
    {
        message.text = text;
        okButton.gameObject.SetActive(type != PromptType.None);
        cancelButton.gameObject.SetActive(type == PromptType.Dual || type == PromptType.Triple);
        extraButton.gameObject.SetActive(type == PromptType.Triple);
        panel.SetActive(true);
    }

    public void Close()
    {
        panel.SetActive(false);
    }

    private void Run(Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}
