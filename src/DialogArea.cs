/*
 * Shows one dialog message in a box that animates in and out through AnimationControl, then types
 * the text in gradually. Fill stores the message and side. Enter clears the text, plays the enter
 * animation unless the box is already idle, and starts the typing coroutine. EndLoading lets a
 * caller cut typing short. Typing speed and chunk size come from game configuration read in Start.
 */
using System;
using System.Collections;
using com.calnero.core.gui;
using UnityEngine;
using UnityEngine.UI;

public class DialogArea : BaseDialogElement
{

    public Text text;
    public Image background;
    public AnimationControl animator;

    /// <summary>
    /// Message typed by the next Enter, so Fill has to run before Enter for new text to appear.
    /// </summary>
    private string message;
    private Coroutine activeTextCr;
    /// <summary>
    /// True while TypeText is still adding characters; EndLoading checks it.
    /// </summary>
    private bool isLoading;
    float DialogSpeed;
    int DialogCharacterPerFrame;

    private const string DialogSpeedName = "DialogSpeed";
    private const string DialogCharacterPerFrameName = "DialogCharacterPerFrame";

    void Start()
    {
        // Seconds between typing steps, defaulting to 0.02.
        DialogSpeed = GameConfigurationManager.Instance.GetFloatConfiguration(DialogSpeedName, 0.02f);
        // Characters added per step, defaulting to 2; zero would keep the typing loop from
        // advancing.
        DialogCharacterPerFrame = GameConfigurationManager.Instance.GetIntConfiguration(DialogCharacterPerFrameName, 2);
    }

    public void Fill(string _text, Side _side)
    {
        message = _text;
        side = _side;
    }

    public override void Activate()
    {
    }

    public override void Deactivate()
    {
    }

    public override void Enter(Action callback = null)
    {
        // Cleared first because TypeText appends to whatever text is already shown.
        text.text = string.Empty;

        // Being idle on layer 0 means the box is already open, so typing starts at once and the
        // enter animation is not replayed.
        if (animator.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle_DialogBox"))
        {
            if (activeTextCr != null)
            {
                // A typing run that is still going is stopped, so two runs never append into the
                // same text.
                StopCoroutine(activeTextCr);
            }
            activeTextCr = StartCoroutine(TypeText());
            // The callback fires once typing has started, not when typing ends.
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            animator.Play("Enter_DialogBox", () =>
            {
                if (activeTextCr != null)
                {
                    StopCoroutine(activeTextCr);
                }

                activeTextCr = StartCoroutine(TypeText());

                if (callback != null)
                {
                    callback();
                }
            });
        }
    }

    public override void Exit(Action callback = null)
    {
        // A box already in its disabled state needs no exit animation, so the callback runs
        // straight away.
        if (animator.animator.GetCurrentAnimatorStateInfo(0).IsName("Disabled_DialogBox"))
        {
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            animator.Play("Exit_DialogBox", () =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }
    }

    /// <summary>
    /// Returns true only when it cut typing short, after showing the full message at once; returns
    /// false when nothing was typing.
    /// </summary>
    public bool EndLoading()
    {
        if (isLoading)
        {
            isLoading = false;
            text.text = message;
            StopCoroutine(activeTextCr);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Appends DialogCharacterPerFrame characters every DialogSpeed seconds, but a rich-text tag is
    /// appended whole in one step so markup is never shown half-typed.
    /// </summary>
    private IEnumerator TypeText()
    {
        isLoading = true;
        var characters = message.ToCharArray();

        for (int i = 0; i < characters.Length; i += DialogCharacterPerFrame)
        {
            var chunk = string.Empty;
            for (int offset = 0; offset < DialogCharacterPerFrame; offset++)
            {
                if (i + offset < characters.Length)
                {
                    // From a '<' the scan consumes chars until a '/' has been met and a later '>'
                    // closes it, or the message ends, so an opening and closing pair like
                    // <b>x</b> goes in as one piece.
                    if (characters[i + offset] == '<')
                    {
                        i += offset;
                        int tagCount = 1;

                        bool isClosingTag = false;

                        while (tagCount > 0 && i < characters.Length)
                        {
                            chunk += characters[i];

                            if (isClosingTag)
                            {
                                if (characters[i] == '>')
                                {
                                    tagCount--;
                                    isClosingTag = false;
                                }
                            }
                            else
                            {
                                if (characters[i] == '/')
                                {
                                    isClosingTag = true;
                                }
                            }
                            i++;
                        }

                        // Moves i back by one step so the outer loop's increment lands just past
                        // the tag. With 2 characters per step and "a<b>x</b>c", this step adds
                        // "a<b>x</b>" and the scan leaves i at 9. This line makes it 7, and the
                        // next step starts at "c".
                        i -= DialogCharacterPerFrame;
                        // Leaves the inner loop, so a tag ends this step's characters.
                        break;
                    }
                    else
                    {
                        chunk += characters[i + offset];
                    }
                }
            }

            text.text += chunk;
            yield return new WaitForSeconds(DialogSpeed);

        }
        // Reached only after every chunk was shown; otherwise EndLoading resets the flag.
        isLoading = false;
    }
}
