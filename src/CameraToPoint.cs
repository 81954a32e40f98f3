/*
 * Moves the main isometric camera to the world position of a scene locator as one cutscene step.
 * ProcessCommandData reads the duration and a JSON locator description, resolves the locator
 * through the injected LocatorLoader and stores its position. Start then tweens the camera there
 * and completes when the tween ends. A locator that cannot be found is logged, and the step
 * completes at once without moving the camera.
 */
using UnityEngine;
using com.calnero.puzzlecafe;
using Zenject;
using FluxCore;
using DG.Tweening;

public class CameraToPoint : CutsceneCommand
{
    [Inject]
    LocatorLoader locatorLoader;

    public enum Params
    {
        Duration,
        TargetLocator
    }

    public Vector3 target;
    /// <summary>
    /// Starts true, so Start skips the tween only after ProcessCommandData has looked the locator
    /// up and found nothing.
    /// </summary>
    bool isTargetFound = true;

    public float duration = 2;

    #region implemented abstract members of CutsceneCommand


    public override void Start()
    {

        base.Start();
        IsometricCameraController cameraController = SingletonComponent<SceneResourceHolder>.Instance.GetMainCamera().GetComponent<IsometricCameraController>();

        // Without its target the camera stays where it is.
        if (!isTargetFound)
        {
            Complete();
            return;
        }

        // Completion is tied to the tween's end, so the step lasts duration seconds, which
        // defaults to 2.
        Tweener moveToTween = cameraController.MoveTo(target, duration);
        moveToTween.OnComplete(() => Complete());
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
        // Duration is required: a missing key yields an empty string and float.Parse throws.
        duration = float.Parse(commandData.GetParam(Params.Duration.ToString()));

        string targetLocatorData = commandData.GetParam(Params.TargetLocator.ToString());
        LocatorData locatorData = JsonSupport.LoadFromString<LocatorData>(targetLocatorData);
        GameObject targetLocator = locatorLoader.GetLocator(locatorData)?.gameObject;
        isTargetFound = targetLocator != null;

        if (targetLocator == null)
        {
            Debug.LogError("CameraToPoint cutscene command , targetLocator :" + targetLocatorData + " not found on the scene");
            return;
        }
        target = targetLocator.transform.position;
    }

    #endregion
}
