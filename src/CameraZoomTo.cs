/*
 * Zooms the main isometric camera to a level read from command data and completes the step when
 * the zoom tween finishes.
 */
using UnityEngine;
using com.calnero.puzzlecafe;
using Zenject;
using FluxCore;
using DG.Tweening;

public class CameraZoomTo : CutsceneCommand
{
    public enum Params
    {
        ZoomLevel,
        Duration
    }

    public float zoomLevel;

    public float duration = 2;

    #region implemented abstract members of CutsceneCommand


    public override void Start()
    {

        base.Start();
        IsometricCameraController cameraController = SingletonComponent<SceneResourceHolder>.Instance.GetMainCamera().GetComponent<IsometricCameraController>();


        Tweener zoomTween = cameraController.ZoomTo(zoomLevel, duration);
        zoomTween.OnComplete(() => Complete());

    }

    public override void Complete()
    {
        base.Complete();
    }

    public override CutsceneCommandResponse GetCommandResponse()
    {
        return null;
    }

    public override void ProcessCommandData()
    {
        if (commandData == null) return;
        // Both parameters are required: a missing key yields an empty string and float.Parse
        // throws. Values are parsed in the current culture, so "1.5" can fail where the comma is
        // the decimal separator.
        zoomLevel = float.Parse(commandData.GetParam(Params.ZoomLevel.ToString()));
        duration = float.Parse(commandData.GetParam(Params.Duration.ToString()));
    }

    #endregion
}
