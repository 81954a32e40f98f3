// Stand-in for the Zenject dependency-injection library.

namespace Zenject
{
    /// <summary>
    /// Makes TValue objects from one parameter through the container that created the factory
    /// (bind the factory with BindFactory). The parameter goes to the first constructor
    /// parameter, [Inject] member or [Inject] method parameter of its type; the rest is
    /// resolved from the container. Subclasses may declare their own Create instead.
    /// </summary>
    public class Factory<TParam1, TValue>
    {
        [Inject]
        private DiContainer _container = null;

        public virtual TValue Create(TParam1 param)
        {
            if (_container == null)
            {
                throw new ZenjectException(GetType().Name + " was not made by a container; bind it with BindFactory.");
            }
            return (TValue)_container.Instantiate(typeof(TValue), new InjectArgs().Add(typeof(TParam1), param));
        }
    }
}
