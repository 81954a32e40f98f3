// Stand-in for the Zenject dependency-injection library.
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// An installer on a GameObject, listed in a SceneContext or ProjectContext. The context
    /// gives it the container, injects it and calls InstallBindings.
    /// </summary>
    public class MonoInstaller : MonoBehaviour
    {
        private DiContainer _container;

        protected DiContainer Container
        {
            get { return _container; }
        }

        public virtual void InstallBindings()
        {
        }

        internal void InstallInto(DiContainer container)
        {
            _container = container;
            container.Inject(this);
            InstallBindings();
        }
    }
}
