using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// Tests in a scene named MainScene, as the café's popups expect: its context, an event system,
/// and the HUD under MainCanvas.
/// </summary>
public abstract class MainSceneTest : EngineTest
{
    protected static PopupManager Popups
    {
        get { return ProjectContext.Instance.Container.Resolve<PopupManager>(); }
    }

    protected static T Resolve<T>()
    {
        return ProjectContext.Instance.Container.Resolve<T>();
    }

    /// <summary>Loads the scene, then runs frames until the managers and the HUD are up.</summary>
    protected static void StartMainScene()
    {
        Engine.RegisterScene("MainScene", () =>
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = new GameObject("MainCanvas", typeof(RectTransform), typeof(Canvas));
            Object.Instantiate(Resources.Load<GameObject>("Prefabs/MainUI/Hud"), canvas.transform).name = "Hud";
        });
        SceneManager.LoadScene("MainScene");
        Engine.RunFrames(5);
    }
}
