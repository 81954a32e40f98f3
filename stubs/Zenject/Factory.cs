// Stand-in for the Zenject dependency-injection library.

namespace Zenject
{
    /// <summary>
    /// Makes TValue objects through the container that created the factory (bind the factory
    /// with BindFactory). The object is injected; a component comes on a new GameObject.
    /// Subclasses may declare their own Create instead.
    /// </summary>
    public class Factory<TValue>
    {
        [Inject]
        private DiContainer _container = null;

        public virtual TValue Create()
        {
            if (_container == null)
            {
                throw new ZenjectException(GetType().Name + " was not made by a container; bind it with BindFactory.");
            }
            return (TValue)_container.Instantiate(typeof(TValue), new InjectArgs());
        }
    }
}
