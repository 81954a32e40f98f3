// Stand-in for the Zenject dependency-injection library.

namespace Zenject
{
    /// <summary>
    /// Last step of the binding chain.
    /// </summary>
    public class NonLazyBinder
    {
        internal NonLazyBinder(BindInfo info)
        {
            Info = info;
        }

        internal BindInfo Info { get; private set; }

        /// <summary>
        /// The binding is resolved once when its context finishes installing (after the scene's
        /// objects are injected), even if nothing asks for it.
        /// </summary>
        public void NonLazy()
        {
            Info.NonLazy = true;
        }
    }
}
