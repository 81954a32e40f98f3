/*
 * Binds four FluxCore services. Each is bound to the object SingletonComponent<T>.Inject returns,
 * kept as one instance per container and resolved at install.
 */
using FluxCore;
using Zenject;

namespace PuzzleCafe.Installer
{
    /// <summary>
    /// Binds FluxCore services exposed as scene singletons; the project context installs it.
    /// </summary>
    public class FluxInstaller : Installer<FluxInstaller>
    {
        public override void InstallBindings()
        {
            // FromMethod asks Inject for the object instead of making one; the container only
            // hands it out.
            Container.Bind<ConnectionManager>().FromMethod(SingletonComponent<ConnectionManager>.Inject).AsSingle().NonLazy();
            Container.Bind<LogManager>().FromMethod(SingletonComponent<LogManager>.Inject).AsSingle().NonLazy();
            Container.Bind<FluxManager>().FromMethod(SingletonComponent<FluxManager>.Inject).AsSingle().NonLazy();
            Container.Bind<FluxCore.DataGenerator.DataManager>().FromMethod(SingletonComponent<FluxCore.DataGenerator.DataManager>.Inject).AsSingle().NonLazy();
        }
    }
}
