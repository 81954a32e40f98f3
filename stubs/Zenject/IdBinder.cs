// Stand-in for the Zenject dependency-injection library.

namespace Zenject
{
    /// <summary>
    /// First step of the chain returned by Bind: optionally names the binding.
    /// </summary>
    public class IdBinder<TContract> : FromBinder<TContract>
    {
        internal IdBinder(BindInfo info) : base(info)
        {
        }

        /// <summary>
        /// Only [Inject(Id = identifier)] requests match this binding.
        /// </summary>
        public FromBinder<TContract> WithId(object identifier)
        {
            Info.Identifier = identifier;
            return this;
        }
    }
}
