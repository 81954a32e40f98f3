/*
 * Abstract base for dialog UI pieces, each placed on a Side, with animated Enter and Exit taking
 * an optional completion callback, plus Activate and Deactivate.
 */
using System;
using UnityEngine;

public abstract class BaseDialogElement : MonoBehaviour
{
    public const string DialogFolderName = "Dialog/";
    public const string SpritesFolderName = "Dialog/Sprites/";
    public const string EmotionsFolderName = "Dialog/Emotions/";

    public Side side;

    public abstract void Enter(Action callback = null);

    public abstract void Exit(Action callback = null);

    public abstract void Activate();

    public abstract void Deactivate();
}
