using UnityEngine;
using Zenject;

namespace PuzzleCafe.Installer
{
    /// <summary>
    /// The task commands and what builds and runs them, shared by the main, editor and test scenes.
    /// Commands are made by type name through the factory, a new one each time.
    /// </summary>
    public class TaskCommandInstaller : Installer<TaskCommandInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<TaskCommandController>().AsSingle();
            Container.Bind<TaskCommandDataManager>().AsSingle();
            Container.BindFactory<string, TaskCommand, TaskCommandController.Factory>();
            // The editor's task panel injects the command info views it loads through this factory.
            Container.BindFactory<GameObject, CSETaskCommandContainerController, CSETaskCommandContainerController.Factory>();
            Container.Bind<CharacterInfoManager>().AsSingle();

            Container.Bind<SetItemVisualState>().AsTransient();
            Container.Bind<FoodUnlock>().AsTransient();
            Container.Bind<CharacterUnlock>().AsTransient();
            Container.Bind<CharacterKeepAfterCutscene>().AsTransient();
        }
    }
}
