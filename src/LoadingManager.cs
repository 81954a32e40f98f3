/*
 * Drives scene changes through an additive loading scene. Load chains promises that open the
 * loading scene, make it active, wait for the curtain to close, unload the old scene, load the
 * target and make it active. When SceneReadySignal fires, OpenCurtain plays the exit animation,
 * unloads the loading scene and then clears the busy flag. A LoadingAnimation must have registered
 * itself through Instance before Load runs.
 */
using UnityEngine;
using RSG;
using UnityEngine.SceneManagement;
using Zenject;

public class LoadingManager
{
    private const string _defaultLoadingScene = "LoadingScene";

    private string _loadingScene = LoadingManager._defaultLoadingScene;
    private bool _loading;
    private LoadingAnimation _loadingAnimation;

    public static LoadingManager Instance;

    public string PreviousScene = "Default";

    [Inject]
    public LoadingManager(SceneReadySignal sceneReadySignal)
    {
        // Each ready signal tries to open the curtain, but OpenCurtain only acts while the curtain
        // is closed.
        sceneReadySignal.Listen(() => { OpenCurtain(); });
        LoadingManager.Instance = this;
    }

    public void Load(string sceneToLoad, string loadingScene = null)
    {
        // Calls made while a transition is running are dropped. The flag is cleared only at the
        // end of OpenCurtain.
        if (_loading)
        {
            return;
        }
        _loading = true;
        if (!string.IsNullOrEmpty(loadingScene))
        {
            _loadingScene = loadingScene;
        }
        else
        {
            _loadingScene = _defaultLoadingScene;
        }
        // Captured before the loading scene becomes active, so the later unload removes the scene
        // the player came from.
        string currentScene = SceneManager.GetActiveScene().name;
        PreviousScene = currentScene;
        LoadScene(_loadingScene)
            .Then(() => { return SetActiveSceneLoading(); })
            .Then(() => { return _loadingAnimation.PlayEnter(sceneToLoad); })
            .Then(() => { return UnloadScene(currentScene); })
            .Then(() => { return LoadScene(sceneToLoad); })
            .Then(() => { return SetActiveScene(sceneToLoad); });
    }

    private IPromise LoadScene(string name)
    {
        Promise promise = new Promise();
        // Additive mode keeps the loading scene alive while the target loads behind it.
        SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive).completed += delegate { promise.Resolve(); };
        return promise;
    }

    private IPromise UnloadScene(string name)
    {
        Promise promise = new Promise();
        SceneManager.UnloadSceneAsync(name).completed += delegate { promise.Resolve(); };
        return promise;
    }

    private IPromise SetActiveScene(string name)
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(name));
        return Promise.Resolved();
    }

    private IPromise SetActiveSceneLoading()
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(_loadingScene));
        return Promise.Resolved();
    }

    public void OpenCurtain()
    {
        string currentScene = SceneManager.GetActiveScene().name;

        if (_loadingAnimation != null && _loadingAnimation.Closed)
        {
            _loadingAnimation.PlayExit(currentScene)
                .Then(() => { return UnloadScene(_loadingScene); })
                .Done(() => { _loading = false; });
        }
        else
        {
            Debug.LogWarning("Curtain not open.");
        }
    }

    public void SetLoadingAnimation(LoadingAnimation loadingAnimation)
    {
        _loadingAnimation = loadingAnimation;
    }

    public bool IsLoading()
    {
        return _loading;
    }

    /// <summary>
    /// Calls to this method are compiled out unless UNITY_EDITOR is defined.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void Log(string str)
    {
        Debug.Log("LoadingManager: " + str);
    }
}
