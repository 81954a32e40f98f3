/*
 * Sets up the cutscene editor scene's container with most of the main scene's bindings. It adds
 * AreaDataManager, a prompt overlay taken from the scene, and two editor data handlers. Most
 * managers are built at startup because of NonLazy. The handlers and AtlasManager are created only
 * when first requested.
 */
using FluxCore;
using Newtonsoft.Json;
using PuzzleCafe;
using PuzzleCafe.Installer;
using UnityEngine;
using Zenject;

public class CutsceneEditorSceneInstaller : MonoInstaller<CutsceneEditorSceneInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<CustomerManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<CharacterManager>().AsSingle().NonLazy();
        Container.Bind<SeatingManager>().AsSingle().NonLazy();
        // FromInstance takes whatever Instance holds while the bindings are installed, not when
        // the manager is resolved.
        Container.Bind<CustomerGroupManager>().FromInstance(SingletonComponent<CustomerGroupManager>.Instance).AsSingle().NonLazy();
        Installer<TaskCommandInstaller>.Install(Container);
        Installer<CutsceneInstaller>.Install(Container);
        Container.Bind<ItemDataManager>().AsSingle().NonLazy();
        Container.Bind<AreaDataManager>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<com.calnero.puzzlecafe.AreaLoader>().AsSingle().NonLazy();
        Container.Bind<LocatorLoader>().AsSingle().NonLazy();
        Container.Bind<SkinSetDataManager>().AsSingle().NonLazy();
        // Looks up an existing PromtOverlay in the scene hierarchy instead of creating one. No
        // scope is set, so the lookup runs again for each injection.
        Container.Bind<PromtOverlay>().FromComponentInHierarchy();
        // Each handler gets its own new GameObject on first request, because NonLazy is absent.
        Container.Bind<CSECutsceneDataHandler>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<CSETaskDataHandler>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<DialogManager>().FromMethod(SingletonComponent<DialogManager>.Inject).AsSingle().NonLazy();



        // Declaring these lets the signal bus fire and subscribe these signal types in this scene
        // as well.
        Container.DeclareSignal<SkinSelectionSignal>();
        Container.DeclareSignal<NameEnterSignal>();
        Container.DeclareSignal<PetNameEnterSignal>();
        Container.DeclareSignal<CutsceneSignal>();
        Container.BindFactory<GameObject, GameObjectInjector, GameObjectInjector.Factory>();



        Container.Bind<GameObjectInjector>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<SkinSelectionUIHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<UITweenHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();

        Container.Bind<AtlasManager>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<ExtendedQuestManager>().FromMethod(SingletonComponent<ExtendedQuestManager>.Inject).AsSingle().NonLazy();
        
        // Unlike the FromInstance binding in the main scene, this defers getting the instance to
        // Inject, which runs at resolve time.
        Container.Bind<ItemInteractionManager>().FromMethod(SingletonComponent<ItemInteractionManager>.Inject).AsSingle().NonLazy();
    }
}
