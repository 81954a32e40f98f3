// Stand-in for the Zenject dependency-injection library.
using System;

namespace Zenject
{
    /// <summary>
    /// Chooses how the bound object is made. Without a From call the binding uses FromNew.
    /// </summary>
    public class FromBinder<TContract> : ScopeBinder
    {
        internal FromBinder(BindInfo info) : base(info)
        {
        }

        /// <summary>
        /// Constructs the type: the constructor marked [Inject], otherwise the public constructor
        /// with the most parameters; its parameters are resolved, then its [Inject] members are filled.
        /// </summary>
        public ScopeBinder FromNew()
        {
            Info.From = BindInfo.Source.New;
            return this;
        }

        /// <summary>
        /// Answers with the given object, which is injected once when first resolved. The object
        /// is read when the binding is made; a null one is injected as null.
        /// </summary>
        public ScopeBinder FromInstance(TContract instance)
        {
            Info.From = BindInfo.Source.Instance;
            Info.Instance = instance;
            return this;
        }

        /// <summary>
        /// Answers with what the method returns; the object is not injected. Called on each
        /// resolution unless the binding is AsSingle or AsCached.
        /// </summary>
        public ScopeBinder FromMethod(Func<InjectContext, TContract> method)
        {
            Info.From = BindInfo.Source.Method;
            Info.Method = context => method(context);
            return this;
        }

        /// <summary>
        /// Answers with the first component of the type found under the root objects of the
        /// container's context (the SceneContext's scene, or the ProjectContext's own object),
        /// inactive objects included. The component is not injected again.
        /// </summary>
        public ScopeBinder FromComponentInHierarchy()
        {
            Info.From = BindInfo.Source.ComponentInHierarchy;
            return this;
        }

        /// <summary>
        /// Makes a new GameObject named after the type and adds the component to it; the
        /// component is injected before its Awake. A scene container puts the object in its
        /// SceneContext's scene; the project container puts it under the ProjectContext, so it
        /// survives scene loads.
        /// </summary>
        public ScopeBinder FromNewComponentOnNewGameObject()
        {
            Info.From = BindInfo.Source.NewComponentOnNewGameObject;
            return this;
        }
    }
}
