/*
 * Registers the test scene's services with the Zenject container. Most are single instances
 * created eagerly at container start through NonLazy. Some live on new GameObjects, some wrap an
 * existing singleton's Instance, and PromtOverlay is taken from the scene hierarchy. Two
 * sub-installers add the task command and cutscene bindings, and the signals for skin, name, pet
 * name and cutscene flows are declared.
 */
using com.calnero.localization;
using com.calnero.managers;
using com.calnero.puzzlecafe;
using FluxCore;
using FluxCore.DataGenerator;
using UnityEngine;
using PuzzleCafe.Installer;
using com.calnero.quests;
using Zenject;

public class CutsceneTestSceneInstaller : Zenject.MonoInstaller<MainSceneInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<PopupManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<CustomerManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<CharacterManager>().AsSingle().NonLazy();
        Container.Bind<SeatingManager>().AsSingle().NonLazy();

        // FromInstance reads CustomerGroupManager.Instance while bindings are installed, so that
        // singleton must already exist at this point.
        Container.Bind<CustomerGroupManager>().FromInstance(CustomerGroupManager.Instance).AsSingle().NonLazy();

        Installer<TaskCommandInstaller>.Install(Container);
        Installer<CutsceneInstaller>.Install(Container);

        Container.Bind<ItemDataManager>().AsSingle().NonLazy();
        Container.Bind<AreaDataManager>().AsSingle().NonLazy();
        
        // Also binds AreaLoader under each interface it implements, resolving to the same single
        // instance.
        Container.BindInterfacesAndSelfTo<AreaLoader>().AsSingle().NonLazy();
        Container.Bind<LocatorLoader>().AsSingle().NonLazy();
        Container.Bind<SkinSetDataManager>().AsSingle().NonLazy();
        Container.Bind<PromtOverlay>().FromComponentInHierarchy();

        //it is very important to keep this order for guaranteeing the construct run of remote data manager at right time
        Container.Bind<CSECutsceneDataHandler>().FromNewComponentOnNewGameObject().AsSingle();
        // Without NonLazy, this handler and the one above are created only when first injected,
        // for example into the editor and test controllers.
        Container.Bind<CSETaskDataHandler>().FromNewComponentOnNewGameObject().AsSingle();
        
        // Signals must be declared before anything can fire or subscribe to them.
        Container.DeclareSignal<SkinSelectionSignal>();
        Container.DeclareSignal<NameEnterSignal>();
        Container.DeclareSignal<PetNameEnterSignal>();
        Container.DeclareSignal<CutsceneSignal>();
        // FromMethod reads Instance when the binding is resolved, which NonLazy moves to container
        // start.
        Container.Bind<DialogManager>().FromMethod(ctx => DialogManager.Instance).AsSingle().NonLazy();
        Container.BindFactory<GameObject, GameObjectInjector.Factory>();
        Container.Bind<GameObjectInjector>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<SkinSelectionUIHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<UITweenHelper>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        // Without NonLazy, AtlasManager is created on its first injection.
        Container.Bind<AtlasManager>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<LoadingManager>().AsSingle().NonLazy();
        Container.Bind<ExtendedQuestManager>().FromMethod(ctx => ExtendedQuestManager.Instance).AsSingle().NonLazy();
        Container.Bind<ItemInteractionManager>().FromMethod(ctx => ItemInteractionManager.Instance).AsSingle().NonLazy();
    }
}
