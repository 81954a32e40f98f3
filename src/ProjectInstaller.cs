using PuzzleCafe.Installer;
using UnityEngine;
using Zenject;

/// <summary>
/// The game's project-wide bindings, installed once by the ProjectContext (Resources/ProjectContext)
/// as the parent of every scene's container.
/// </summary>
public class ProjectInstaller : MonoInstaller<ProjectInstaller>
{
    public override void InstallBindings()
    {
        Installer<FluxInstaller>.Install(Container);
        Installer<TorrerenInstaller>.Install(Container);

        // The bank's purchases are settled by the game's payment handler.
        Container.BindInterfacesAndSelfTo<PaymentHandler>().AsSingle();
        // Lives are injected before their Awake: their activation asks the time and inventory managers.
        Container.Bind<LifeManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

        // Popups and scene changes outlive the scenes: one of each for the whole game. The loading
        // manager listens to the scenes' ready signal from its constructor.
        Container.DeclareSignal<SceneReadySignal>();
        Container.Bind<PopupManager>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<LoadingManager>().AsSingle().NonLazy();

        // The player's progress: level, unlocks, tutorials and the match-3 results.
        Container.Bind<MockScoreManager>().FromMethod(SingletonComponent<MockScoreManager>.Inject).AsSingle().NonLazy();
        Container.Bind<UnlockManager>().FromMethod(SingletonComponent<UnlockManager>.Inject).AsSingle().NonLazy();
        Container.Bind<TutorialManager>().FromMethod(SingletonComponent<TutorialManager>.Inject).AsSingle().NonLazy();
        Container.Bind<Match3ResultTracker>().FromMethod(SingletonComponent<Match3ResultTracker>.Inject).AsSingle().NonLazy();
        Container.Bind<Match3.LevelManager>().FromMethod(SingletonComponent<Match3.LevelManager>.Inject).AsSingle();
        // The episodes of the quest chain, for the quest flow and the quest cheat.
        Container.Bind<EpisodeDataManager>().AsSingle();
        // The foods: the cookbook lists them and the FoodUnlock task command unlocks them.
        // NonLazy: the café replays its food unlocks as it loads, so the foods must be read by then.
        Container.Bind<FoodManager>().FromMethod(SingletonComponent<FoodManager>.Inject).AsSingle().NonLazy();
        // The café's areas, for the area loader, the locators and the item commands of every scene.
        Container.Bind<AreaDataManager>().AsSingle();
        // The loaded scene's main canvas: hold arrows and floating texts go on it.
        Container.Bind<Canvas>().WithId("MainUI").FromMethod(ctx => GameObject.Find("MainUI").GetComponent<Canvas>());

        // The asset bundles (the dialogs' speaker portraits) and the store rating requests.
        Container.Bind<Calnero.AssetBundles.ConditionalLoader.AssetBundleManager>().AsSingle();
        Container.Bind<com.calnero.RateApp.RateAppManager>().AsSingle();

        // The daily wheel and the testers' cheats, for the HUD and the popups of every scene.
        Container.Bind<SpinManager>().FromMethod(SingletonComponent<SpinManager>.Inject).AsSingle().NonLazy();
        // Meg's comments on the last puzzle: read before she comes back to work in the café.
        Container.Bind<MonologueManager>().FromMethod(SingletonComponent<MonologueManager>.Inject).AsSingle().NonLazy();
        // Save conflicts are resolved once the café is up, whichever scene the game starts in.
        Container.Bind<OfflineConflictResolver>().FromMethod(SingletonComponent<OfflineConflictResolver>.Inject).AsSingle().NonLazy();
        Container.Bind<com.calnero.managers.cheatManager.CheatManager>().FromMethod(SingletonComponent<com.calnero.managers.cheatManager.CheatManager>.Inject).AsSingle().NonLazy();
    }
}
