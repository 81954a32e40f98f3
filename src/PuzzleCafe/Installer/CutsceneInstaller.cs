/*
 * Registers in the Zenject container everything cutscenes need. The cutscene and cutscene-data
 * managers are bound as eager singletons. Two factories are bound: one builds a command container
 * controller for a GameObject, the other builds commands from a string. Each command class gets a
 * transient binding. Installer<T> lets a scene or project installer run these bindings through
 * CutsceneInstaller.Install.
 */
using UnityEngine;
using Zenject;

namespace PuzzleCafe.Installer
{
    /// <summary>
    /// Shared by the main and editor scenes so both resolve the same cutscene command set.
    /// </summary>
    public class CutsceneInstaller : Installer<CutsceneInstaller>
    {
        public override void InstallBindings()
        {
            // AsSingle gives one shared instance per container; NonLazy creates it while
            // installing, before any cutscene starts.
            Container.Bind<CutsceneManager>().AsSingle().NonLazy();
            Container.Bind<CutsceneDataManager>().AsSingle().NonLazy();
            // The GameObject is the factory's argument, handed to the controller built through
            // CSECommandContainerController.Factory.
            Container.BindFactory<GameObject, CSECommandContainerController, CSECommandContainerController.Factory>();
            // Commands are created by string key through this factory.
            Container.BindFactory<string, CutsceneCommand, CutsceneCommand.Factory>();
            // Each command is transient so every use gets a fresh instance with its own state;
            // NonLazy instantiates one per binding at install time, which checks their
            // dependencies early.
            Container.Bind<CameraToPoint>().FromNew().AsTransient().NonLazy();
            // FromNew builds each command with its constructor plus injection, not from a prefab
            // or a method.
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
