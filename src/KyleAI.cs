/*
 * Loops Kyle's idle cutscene: Work looks up the cutscene by name, starts it and calls itself again
 * when it completes. A cutscene start, or a skin selection made outside a cutscene, calls Stop.
 * Stop pauses the idle cutscene, hides the speech balloon, halts movement and coroutines, and
 * clears the current locator. The matching end event restarts Work.
 */
using DG.Tweening;
using UnityEngine;

public class KyleAI : CharacterAI
{
    [SerializeField]
    private string IdleCutsceneName = "KyleIdle";

    private Cutscene _cutscene;

    private void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        base.Start();

        _cutscene = cutsceneManager.GetCutscene(IdleCutsceneName);

        //cutscene management
        if(!cutsceneManager.IsAnyCutsceneRunning())
            Work();
    }

    protected override void OnCutscene(bool started)
    {
        if(started)
            Stop();
        else Work();
    }

    protected override void OnSkinSelection(bool selection, bool cutscene)
    {
        // Skin selection changes during a cutscene are ignored, because the cutscene's end already
        // calls Work.
        if (!cutscene)
        {
            if (selection)
                Stop();
            else Work();
        }
    }

    /// <summary>
    /// Without the named cutscene the character just stands still.
    /// </summary>
    public void Work()
    {
        _cutscene = cutsceneManager.GetCutscene(IdleCutsceneName);
        _cutscene?.Start().Then(() => Work());
    }

    private void Stop()
    {
        _cutscene?.Pause();
        _cutscene = null;

        Character.SpeechBalloon.Hide();
        if(Character.IsMoving)
            Character.Stop();
        StopAllCoroutines();
        RemoveCurrentLocator();
    }

    private void OnDestroy()
    {
        base.OnDestroy();
    }


}
