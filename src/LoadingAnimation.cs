/*
 * Curtain shown during scene changes. PlayEnter and PlayExit hand out promises that the idle and
 * finish handlers resolve, and Closed tells the loading manager whether the curtain is down.
 */
using UnityEngine;
using RSG;

public class LoadingAnimation : MonoBehaviour
{
    public LoadingTutorials LoadingTutorial;
    public Animator Animator;
    public bool Closed = false;
    private Promise _enter;
    private Promise _exit;

    private void Awake()
    {
        LoadingManager.Instance.SetLoadingAnimation(this);
    }

    public IPromise PlayEnter(string sceneToLoad)
    {
        LoadingTutorial.SetMode(sceneToLoad == "Match3Scene");
        _enter = new Promise();
        return _enter;
    }

    public IPromise PlayExit(string sceneToLoad)
    {
        _exit = new Promise();

        Animator.SetTrigger("Exit");
        return _exit;
    }

    /// <summary>
    /// Resolves the PlayEnter promise, so PlayEnter must have run first.
    /// </summary>
    private void OnAnimationIdle()
    {
        Closed = true;
        _enter.Resolve();
    }

    private void OnAnimationFinish()
    {
        Closed = false;
        _exit.Resolve();
    }
}
