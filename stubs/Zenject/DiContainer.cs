// Stand-in for the Zenject dependency-injection library.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    /// <summary>
    /// Holds bindings by contract type (and optional Id) and fills [Inject] members. A request
    /// that this container cannot answer goes to its parent (a scene container's parent is the
    /// project container). Every container answers DiContainer with itself.
    /// </summary>
    public class DiContainer
    {
        private readonly DiContainer _parent;
        private readonly Dictionary<Type, List<BindInfo>> _byContract = new Dictionary<Type, List<BindInfo>>();
        private readonly List<BindInfo> _bindings = new List<BindInfo>();

        /// <summary>
        /// Where FromNewComponentOnNewGameObject puts its new objects; null for the scene root.
        /// </summary>
        internal Transform DefaultParent;

        /// <summary>
        /// The scene of the SceneContext that made this container: new GameObjects go there
        /// (not to the active scene), so they go when that scene is unloaded.
        /// </summary>
        internal Scene ContextScene;

        /// <summary>
        /// The root objects of the context that made this container, for FromComponentInHierarchy.
        /// </summary>
        internal Func<IEnumerable<GameObject>> ContextRoots;

        /// <summary>
        /// Short name of the context, for messages.
        /// </summary>
        internal string ContextName = "container";

        public DiContainer() : this(null)
        {
        }

        public DiContainer(DiContainer parent)
        {
            _parent = parent;
            BindInfo self = AddBinding(new List<Type> { typeof(DiContainer) }, typeof(DiContainer));
            self.From = BindInfo.Source.Instance;
            self.Instance = this;
            self.InjectInstance = false;
            self.Scope = BindInfo.Lifetime.Single;
        }

        #region Binding
        /// <summary>
        /// Binds the type to itself; FromNew and transient unless the chain says otherwise.
        /// </summary>
        public IdBinder<TContract> Bind<TContract>()
        {
            return new IdBinder<TContract>(AddBinding(new List<Type> { typeof(TContract) }, typeof(TContract)));
        }

        /// <summary>
        /// One binding answering the type and every interface it implements.
        /// </summary>
        public IdBinder<TContract> BindInterfacesAndSelfTo<TContract>()
        {
            List<Type> contracts = typeof(TContract).GetInterfaces().ToList();
            contracts.Add(typeof(TContract));
            return new IdBinder<TContract>(AddBinding(contracts, typeof(TContract)));
        }

        /// <summary>
        /// Binds the signal class with FromNew AsCached: one instance that every injection shares.
        /// </summary>
        public void DeclareSignal<TSignal>() where TSignal : class
        {
            BindInfo info = AddBinding(new List<Type> { typeof(TSignal) }, typeof(TSignal));
            info.Scope = BindInfo.Lifetime.Cached;
        }

        /// <summary>
        /// Binds the factory class (FromNew, one instance). Its Create makes TContract through
        /// this container; a factory that declares its own Create decides for itself.
        /// </summary>
        public void BindFactory<TContract, TFactory>() where TFactory : class
        {
            BindFactoryClass(typeof(TFactory));
        }

        /// <summary>
        /// Binds the factory class (FromNew, one instance). Its Create(TParam1) makes TContract
        /// through this container, passing the parameter on; a factory that declares its own
        /// Create decides for itself.
        /// </summary>
        public void BindFactory<TParam1, TContract, TFactory>() where TFactory : class
        {
            BindFactoryClass(typeof(TFactory));
        }

        private void BindFactoryClass(Type factoryType)
        {
            BindInfo info = AddBinding(new List<Type> { factoryType }, factoryType);
            info.Scope = BindInfo.Lifetime.Cached;
        }

        private BindInfo AddBinding(List<Type> contracts, Type concreteType)
        {
            var info = new BindInfo(this, contracts, concreteType);
            _bindings.Add(info);
            foreach (Type contract in contracts)
            {
                List<BindInfo> contractBindings;
                if (!_byContract.TryGetValue(contract, out contractBindings))
                {
                    contractBindings = new List<BindInfo>();
                    _byContract[contract] = contractBindings;
                }
                contractBindings.Add(info);
            }
            return info;
        }
        #endregion

        #region Resolving and injecting
        /// <summary>
        /// The object bound to the type (without Id) here or in a parent container.
        /// </summary>
        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        /// <summary>
        /// The object bound to the type (without Id) here or in a parent container; throws
        /// ZenjectException when nothing binds it.
        /// </summary>
        public object Resolve(Type contractType)
        {
            if (contractType == null)
            {
                throw new ZenjectException("Resolve was given a null type.");
            }
            return ResolveDependency(contractType, null, null, null, "Resolve(" + contractType.Name + ")", null, false, null);
        }

        /// <summary>
        /// Fills the object's [Inject] fields, properties and methods, private ones and those of
        /// base classes included.
        /// </summary>
        public void Inject(object injectable)
        {
            if (injectable == null)
            {
                throw new ZenjectException("Inject was given null.");
            }
            InjectMembers(injectable, null);
        }

        /// <summary>
        /// Injects every MonoBehaviour on the object and its children, inactive ones included.
        /// </summary>
        public void InjectGameObject(GameObject gameObject)
        {
            if (gameObject == null)
            {
                throw new ZenjectException("InjectGameObject was given null.");
            }
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (behaviour != null)
                {
                    InjectMembers(behaviour, null);
                }
            }
        }

        /// <summary>
        /// Resolves every NonLazy binding, in the order they were made.
        /// </summary>
        internal void ResolveNonLazyBindings()
        {
            foreach (BindInfo info in _bindings.ToList())
            {
                if (info.NonLazy)
                {
                    Provide(info, new InjectContext(this, info.ContractTypes[0], info.Identifier, null, null));
                }
            }
        }

        /// <summary>
        /// Makes a new object of the type for a factory or an installer: a component goes on a
        /// new GameObject, anything else is constructed; then it is injected. The args go to the
        /// parameters and members of matching type.
        /// </summary>
        internal object Instantiate(Type type, InjectArgs args)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                return NewComponentOnNewGameObject(type, args, null);
            }
            object value = Construct(type, args);
            InjectMembers(value, args);
            return value;
        }

        private object ResolveDependency(Type type, object id, Type objectType, object objectInstance, string where,
            InjectArgs args, bool hasDefault, object defaultValue)
        {
            object value;
            if (args != null && id == null && args.TryTake(type, out value))
            {
                return value;
            }
            BindInfo info = FindBinding(type, id, where);
            if (info == null)
            {
                if (hasDefault)
                {
                    return defaultValue;
                }
                string idText = id != null ? " with Id '" + id + "'" : "";
                throw new ZenjectException("Unable to resolve " + type.FullName + idText + " for " + where
                    + ": nothing binds it in the " + ContextName + " or its parents.");
            }
            return info.Owner.Provide(info, new InjectContext(info.Owner, type, id, objectType, objectInstance));
        }

        private BindInfo FindBinding(Type type, object id, string where)
        {
            for (DiContainer container = this; container != null; container = container._parent)
            {
                List<BindInfo> contractBindings;
                if (!container._byContract.TryGetValue(type, out contractBindings))
                {
                    continue;
                }
                BindInfo found = null;
                foreach (BindInfo info in contractBindings)
                {
                    if (!Equals(info.Identifier, id))
                    {
                        continue;
                    }
                    if (found != null)
                    {
                        throw new ZenjectException("Found more than one binding for " + type.FullName
                            + (id != null ? " with Id '" + id + "'" : "") + " in the " + container.ContextName
                            + " while resolving " + where + ".");
                    }
                    found = info;
                }
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private object Provide(BindInfo info, InjectContext context)
        {
            if (info.Scope != BindInfo.Lifetime.Transient && info.HasCachedValue)
            {
                return info.CachedValue;
            }
            if (info.From == BindInfo.Source.Instance)
            {
                object instance = info.Instance;
                if (info.InjectInstance && !info.InstanceInjected && instance != null)
                {
                    info.InstanceInjected = true;
                    InjectMembers(instance, null);
                }
                return instance;
            }
            if (info.Creating)
            {
                throw new ZenjectException("Circular dependency: the " + info.Describe() + " is needed while it is being made.");
            }
            bool keep = info.Scope != BindInfo.Lifetime.Transient;
            Action<object> store = value =>
            {
                if (keep)
                {
                    info.CachedValue = value;
                    info.HasCachedValue = true;
                    // Once kept, a request made while its members are filled gets the same object.
                    info.Creating = false;
                }
            };
            info.Creating = true;
            try
            {
                object value;
                switch (info.From)
                {
                    case BindInfo.Source.Method:
                        value = info.Method(context);
                        store(value);
                        break;
                    case BindInfo.Source.ComponentInHierarchy:
                        value = FindComponentInHierarchy(info.ConcreteType);
                        store(value);
                        break;
                    case BindInfo.Source.NewComponentOnNewGameObject:
                        value = NewComponentOnNewGameObject(info.ConcreteType, null, store);
                        break;
                    default:
                        if (typeof(Component).IsAssignableFrom(info.ConcreteType))
                        {
                            throw new ZenjectException(info.ConcreteType.FullName + " is a component and cannot be made with FromNew;"
                                + " bind it FromNewComponentOnNewGameObject or FromComponentInHierarchy.");
                        }
                        value = Construct(info.ConcreteType, null);
                        store(value);
                        InjectMembers(value, null);
                        break;
                }
                return value;
            }
            catch
            {
                info.HasCachedValue = false;
                info.CachedValue = null;
                throw;
            }
            finally
            {
                info.Creating = false;
            }
        }

        private object Construct(Type type, InjectArgs args)
        {
            TypeInjectionInfo.Method constructor = TypeInjectionInfo.Get(type).GetConstructor();
            if (constructor == null)
            {
                return Activator.CreateInstance(type);
            }
            object[] values = ResolveParameters(constructor.Parameters, type, null, "constructor of " + type.Name, args);
            return Invoke(constructor.Info, null, values);
        }

        private void InjectMembers(object target, InjectArgs args)
        {
            Type type = target.GetType();
            TypeInjectionInfo info = TypeInjectionInfo.Get(type);
            foreach (TypeInjectionInfo.Member member in info.Members)
            {
                object value = ResolveDependency(member.MemberType, member.Id, type, target,
                    member.DeclaringType.Name + "." + member.Name, args, false, null);
                try
                {
                    member.Setter(target, value);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            foreach (TypeInjectionInfo.Method method in info.Methods)
            {
                object[] values = ResolveParameters(method.Parameters, type, target,
                    method.Info.DeclaringType.Name + "." + method.Info.Name + "()", args);
                Invoke(method.Info, target, values);
            }
        }

        private object[] ResolveParameters(ParameterInfo[] parameters, Type objectType, object objectInstance, string where, InjectArgs args)
        {
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];
                InjectAttribute attribute = parameter.GetCustomAttribute<InjectAttribute>(false);
                values[i] = ResolveDependency(parameter.ParameterType, attribute != null ? attribute.Id : null, objectType,
                    objectInstance, "parameter '" + parameter.Name + "' of " + where, args,
                    parameter.HasDefaultValue, parameter.HasDefaultValue ? parameter.DefaultValue : null);
            }
            return values;
        }

        private static object Invoke(MethodBase method, object target, object[] values)
        {
            try
            {
                var constructor = method as ConstructorInfo;
                return constructor != null ? constructor.Invoke(values) : method.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// A new GameObject named after the type, in the context's scene or under DefaultParent,
        /// made inactive so that the component is injected before its Awake, then activated.
        /// </summary>
        private object NewComponentOnNewGameObject(Type type, InjectArgs args, Action<object> created)
        {
            if (!typeof(Component).IsAssignableFrom(type))
            {
                throw new ZenjectException(type.FullName + " is not a component; FromNewComponentOnNewGameObject needs one.");
            }
            GameObject gameObject;
            Scene active = SceneManager.GetActiveScene();
            if (DefaultParent == null && ContextScene.IsValid() && ContextScene.isLoaded && active != ContextScene)
            {
                SceneManager.SetActiveScene(ContextScene);
                try
                {
                    gameObject = new GameObject(type.Name);
                }
                finally
                {
                    if (active.IsValid() && active.isLoaded)
                    {
                        SceneManager.SetActiveScene(active);
                    }
                }
            }
            else
            {
                gameObject = new GameObject(type.Name);
            }
            if (DefaultParent != null)
            {
                gameObject.transform.SetParent(DefaultParent, false);
            }
            gameObject.SetActive(false);
            Component component = gameObject.AddComponent(type);
            if (created != null)
            {
                created(component);
            }
            InjectMembers(component, args);
            gameObject.SetActive(true);
            return component;
        }

        private Component FindComponentInHierarchy(Type type)
        {
            if (ContextRoots == null)
            {
                throw new ZenjectException("FromComponentInHierarchy for " + type.FullName
                    + " needs a container made by a SceneContext or ProjectContext.");
            }
            foreach (GameObject root in ContextRoots())
            {
                if (root == null)
                {
                    continue;
                }
                Component component = root.GetComponentInChildren(type, true);
                if (component != null)
                {
                    return component;
                }
            }
            throw new ZenjectException("FromComponentInHierarchy found no " + type.FullName + " in the " + ContextName + "'s hierarchy.");
        }
        #endregion
    }
}
