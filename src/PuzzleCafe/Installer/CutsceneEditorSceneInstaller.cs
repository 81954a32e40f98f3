using FluxCore;
using Newtonsoft.Json;
using PuzzleCafe;
using PuzzleCafe.Installer;
using UnityEngine;
using Zenject;

/// <summary>
/// Installs the bindings the cutscene editor scene needs, mirroring the main scene so cutscene
/// commands resolve the same managers here as in play.
/// </summary>
public class CutsceneEditorSceneInstaller : MonoInstaller<MainSceneInstaller>
{
    public override void InstallBindings()
    {
        // Zenject creates a new GameObject with this component when the binding is first resolved;
        // NonLazy forces that during install rather than on first injection.
        Container.Bind<CustomerManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<CharacterManager>().AsSingle().NonLazy();
        Container.Bind<SeatingManager>().AsSingle().NonLazy();
        // FromInstance reads the singleton's Instance while bindings are installed, so that
        // component must already exist when this installer runs.
        Container.Bind<CustomerGroupManager>().FromInstance(SingletonComponent<CustomerGroupManager>.Instance).AsSingle().NonLazy();
        // Bindings only need to be declared before the container resolves; installing
        // sub-installers mid-list does not change resolution order.
        Installer<TaskCommandInstaller>.Install(Container);
        Installer<CutsceneInstaller>.Install(Container);
        Container.Bind<ItemDataManager>().AsSingle().NonLazy();
        Container.Bind<AreaDataManager>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<com.calnero.puzzlecafe.AreaLoader>().AsSingle().NonLazy();
        Container.Bind<LocatorLoader>().AsSingle().NonLazy();
        Container.Bind<SkinSetDataManager>().AsSingle().NonLazy();
        // Not AsSingle, so each injection looks up a PromtOverlay in the scene hierarchy and needs
        // one present there.
        Container.Bind<PromtOverlay>().FromComponentInHierarchy();
        Container.Bind<CSECutsceneDataHandler>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<CSETaskDataHandler>().FromNewComponentOnNewGameObject().AsSingle();
        // FromMethod defers to SingletonComponent's Inject, which the container calls when the
        // binding is resolved rather than when it is declared.
        Container.Bind<DialogManager>().FromMethod(SingletonComponent<DialogManager>.Inject).AsSingle().NonLazy();



        // Signals must be declared in this container before any handler subscribes or any command
        // fires them, otherwise Zenject throws when they are used.
        Container.DeclareSignal<SkinSelectionSignal>();
        Container.DeclareSignal<NameEnterSignal>();
        Container.DeclareSignal<PetNameEnterSignal>();
        Container.DeclareSignal<CutsceneSignal>();
        // Lets code build a GameObjectInjector for a given GameObject at runtime instead of one
        // shared instance.
        Container.BindFactory<GameObject, GameObjectInjector, GameObjectInjector.Factory>();



        Container.Bind<GameObjectInjector>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<SkinSelectionUIHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<UITweenHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

        Container.Bind<AtlasManager>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<ExtendedQuestManager>().FromMethod(SingletonComponent<ExtendedQuestManager>.Inject).AsSingle().NonLazy();
        
        Container.Bind<ItemInteractionManager>().FromMethod(SingletonComponent<ItemInteractionManager>.Inject).AsSingle().NonLazy();
    }
}

namespace PuzzleCafe.Installer
{
    /// <summary>
    /// Shared by the main and editor scenes so both resolve the same cutscene command set.
    /// </summary>
    public class CutsceneInstaller : Installer<CutsceneInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<CutsceneManager>().AsSingle().NonLazy();
            Container.Bind<CutsceneDataManager>().AsSingle().NonLazy();
            Container.BindFactory<GameObject, CSECommandContainerController, CSECommandContainerController.Factory>();
            // Commands are created by string key through this factory.
            Container.BindFactory<string, CutsceneCommand, CutsceneCommand.Factory>();
            // Each command is transient so every use gets a fresh instance with its own state;
            // NonLazy instantiates one per binding at install time, which checks their
            // dependencies early.
            Container.Bind<CameraToPoint>().FromNew().AsTransient().NonLazy();
            Container.Bind<CameraZoomTo>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterCreateAndSet>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterDestroy>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterLookAt>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterWalkTo>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterCustomWalkTo>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterWalkToWithCamera>().FromNew().AsTransient().NonLazy();
            Container.Bind<ItemVisualSet>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterVisualSet>().FromNew().AsTransient().NonLazy();
            Container.Bind<StartDialog>().FromNew().AsTransient().NonLazy();
            Container.Bind<StartMatch3>().FromNew().AsTransient().NonLazy();
            Container.Bind<StartSkinSelection>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterWave>().FromNew().AsTransient().NonLazy();
            Container.Bind<StartSkinSetSelection>().FromNew().AsTransient().NonLazy();
            Container.Bind<NewTaskIntroduce>().FromNew().AsTransient().NonLazy();
            Container.Bind<PlayerNameEnter>().FromNew().AsTransient().NonLazy();
            Container.Bind<PetNameEnter>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterPlayAnimation>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterRotate>().FromNew().AsTransient().NonLazy();
            Container.Bind<SomeTimeLaterTransition>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterSetDialogAnimation>().FromNew().AsTransient().NonLazy();
            Container.Bind<StartFoodUnlockProcess>().FromNew().AsTransient().NonLazy();
            Container.Bind<GenericUnlockSet>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterSit>().FromNew().AsTransient().NonLazy();
            Container.Bind<PlayCustomMapAnimation>().FromNew().AsTransient().NonLazy();
            Container.Bind<CutsceneWait>().FromNew().AsTransient().NonLazy();
            Container.Bind<CharacterSpeechBalloon>().FromNew().AsTransient().NonLazy();
            Container.Bind<SpawnCustomer>().FromNew().AsTransient().NonLazy();
        }
    }
}
