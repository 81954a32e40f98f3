// Stand-in for the Zenject dependency-injection library.
using System;

namespace Zenject
{
    /// <summary>
    /// Describes one request for a dependency; FromMethod bindings receive it.
    /// </summary>
    public class InjectContext
    {
        internal InjectContext(DiContainer container, Type memberType, object identifier, Type objectType, object objectInstance)
        {
            Container = container;
            MemberType = memberType;
            Identifier = identifier;
            ObjectType = objectType;
            ObjectInstance = objectInstance;
        }

        /// <summary>
        /// The container that holds the binding being resolved.
        /// </summary>
        public DiContainer Container { get; private set; }

        /// <summary>
        /// The type that was asked for (the field, property or parameter type).
        /// </summary>
        public Type MemberType { get; private set; }

        /// <summary>
        /// The Id the request carried, or null.
        /// </summary>
        public object Identifier { get; private set; }

        /// <summary>
        /// The type of the object being injected into; null for a direct Resolve or a NonLazy binding.
        /// </summary>
        public Type ObjectType { get; private set; }

        /// <summary>
        /// The object being injected into, once it exists; null for constructor parameters,
        /// a direct Resolve or a NonLazy binding.
        /// </summary>
        public object ObjectInstance { get; private set; }
    }
}
