/*
 * Builds the main scene's Zenject container. Managers are bound as single instances, most of them
 * created at startup, and they come from new GameObjects, existing scene singletons or factory
 * methods. Two sub-installers add their bindings to the same container. The signal types for skin
 * selection, name entry and cutscenes are declared here.
 */
using com.calnero.localization;
using com.calnero.sounds;
using FluxCore;
using PuzzleCafe.Installer;
using UnityEngine;
using Zenject;

    public class MainSceneInstaller : MonoInstaller<MainSceneInstaller>
    {
        public override void InstallBindings()
        {
            // NonLazy makes the container build this at startup instead of on first request.
            // FromNewComponentOnNewGameObject adds the component to a newly created GameObject.
            Container.Bind<CustomerManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<CharacterManager>().AsSingle().NonLazy();
            Container.Bind<SeatingManager>().AsSingle().NonLazy();
            // FromInstance reads Instance while the bindings are being installed, so the object it
            // holds at that moment is the one injected.
            Container.Bind<CustomerGroupManager>().FromInstance(SingletonComponent<CustomerGroupManager>.Instance).AsSingle().NonLazy();
            Container.Bind<ItemInteractionManager>().FromInstance(SingletonComponent<ItemInteractionManager>.Instance).AsSingle().NonLazy();




            // Each sub-installer writes its bindings into this same container.
            Installer<TaskCommandInstaller>.Install(Container);
            Installer<CutsceneInstaller>.Install(Container);
            Container.Bind<ItemDataManager>().AsSingle().NonLazy();

            // Also binds each interface AreaLoader implements to this one instance.
            Container.BindInterfacesAndSelfTo<com.calnero.puzzlecafe.AreaLoader>().AsSingle().NonLazy();
            Container.Bind<LocatorLoader>().AsSingle().NonLazy();

            // FromMethod calls Inject with the injection context when the binding is first
            // resolved.
            Container.Bind<DialogManager>().FromMethod(SingletonComponent<DialogManager>.Inject).AsSingle().NonLazy();
            Container.Bind<SkinSetDataManager>().AsSingle().NonLazy();
            Container.DeclareSignal<SkinSelectionSignal>();
            Container.DeclareSignal<NameEnterSignal>();
            Container.DeclareSignal<PetNameEnterSignal>();
            Container.DeclareSignal<CutsceneSignal>();
            // The Factory builds a GameObjectInjector from a GameObject argument.
            Container.BindFactory<GameObject, GameObjectInjector, GameObjectInjector.Factory>();

            Container.Bind<GameObjectInjector>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<SkinSelectionUIHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<UITweenHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

            Container.Bind<ExtendedQuestManager>().FromMethod(SingletonComponent<ExtendedQuestManager>.Inject).AsSingle().NonLazy();
            // Without NonLazy, AtlasManager is only created when something first asks for it.
            Container.Bind<AtlasManager>().FromNewComponentOnNewGameObject().AsSingle();
    }
    }
