using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// Tests in a scene named MainScene, as the popups and the conflict resolver expect: its context,
/// an event system, and the HUD under MainCanvas.
/// </summary>
public abstract class MainSceneTest : EngineTest
{
    /// <summary>What the café scene's installer binds for these popups.</summary>
    private class MainSceneTestInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<CharacterManager>().AsSingle();
            Container.DeclareSignal<SkinSelectionSignal>();
            Container.DeclareSignal<CutsceneSignal>();
            Container.DeclareSignal<NameEnterSignal>();
        }
    }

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
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Installers.Add(context.gameObject.AddComponent<MainSceneTestInstaller>());
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = new GameObject("MainCanvas", typeof(RectTransform), typeof(Canvas));
            GameObject hud = Object.Instantiate(Resources.Load<GameObject>("Prefabs/MainUI/Hud"), canvas.transform);
            hud.name = "Hud";
            SceneResourceHolder.Instance.Hud = hud.GetComponent<HudController>();
        });
        SceneManager.LoadScene("MainScene");
        Engine.RunFrames(5);
    }
}
