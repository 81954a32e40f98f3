// Stand-in for the Zenject dependency-injection library.
using System;
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>
    /// One binding of a container: the contract types it answers, how its object is made and
    /// how long that object is kept. The binder chain fills it in.
    /// </summary>
    internal sealed class BindInfo
    {
        internal enum Source
        {
            New,
            Instance,
            Method,
            ComponentInHierarchy,
            NewComponentOnNewGameObject
        }

        internal enum Lifetime
        {
            Transient,
            Single,
            Cached
        }

        internal BindInfo(DiContainer owner, List<Type> contractTypes, Type concreteType)
        {
            Owner = owner;
            ContractTypes = contractTypes;
            ConcreteType = concreteType;
        }

        internal DiContainer Owner { get; private set; }
        internal List<Type> ContractTypes { get; private set; }
        internal Type ConcreteType { get; private set; }
        internal object Identifier;
        internal Source From = Source.New;
        internal Lifetime Scope = Lifetime.Transient;
        internal bool NonLazy;

        internal object Instance;
        internal Func<InjectContext, object> Method;
        /// <summary>
        /// FromInstance objects are injected once, on first resolution, unless this is false.
        /// </summary>
        internal bool InjectInstance = true;
        internal bool InstanceInjected;

        internal bool HasCachedValue;
        internal object CachedValue;
        /// <summary>
        /// Set while the object is being made, to catch circular dependencies.
        /// </summary>
        internal bool Creating;

        internal string Describe()
        {
            string id = Identifier != null ? " (Id '" + Identifier + "')" : "";
            return "binding of " + ConcreteType.FullName + id;
        }
    }
}
