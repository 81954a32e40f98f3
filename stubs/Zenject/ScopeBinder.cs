// Stand-in for the Zenject dependency-injection library.

namespace Zenject
{
    /// <summary>
    /// Chooses how long the bound object is kept. Without an As call the binding is transient.
    /// </summary>
    public class ScopeBinder : NonLazyBinder
    {
        internal ScopeBinder(BindInfo info) : base(info)
        {
        }

        /// <summary>
        /// One object for this binding, shared by every contract and every request.
        /// </summary>
        public NonLazyBinder AsSingle()
        {
            Info.Scope = BindInfo.Lifetime.Single;
            return this;
        }

        /// <summary>
        /// Like AsSingle: the object is made once for this binding and reused.
        /// </summary>
        public NonLazyBinder AsCached()
        {
            Info.Scope = BindInfo.Lifetime.Cached;
            return this;
        }

        /// <summary>
        /// A new object on every request.
        /// </summary>
        public NonLazyBinder AsTransient()
        {
            Info.Scope = BindInfo.Lifetime.Transient;
            return this;
        }
    }
}
