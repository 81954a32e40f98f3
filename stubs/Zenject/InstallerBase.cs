// Stand-in for the Zenject dependency-injection library.

namespace Zenject
{
    /// <summary>
    /// A plain installer: InstallBindings adds bindings to Container.
    /// </summary>
    public abstract class InstallerBase
    {
        private DiContainer _container;

        protected DiContainer Container
        {
            get { return _container; }
        }

        internal void SetContainer(DiContainer container)
        {
            _container = container;
        }

        public abstract void InstallBindings();
    }
}
