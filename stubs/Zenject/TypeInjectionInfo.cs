// Stand-in for the Zenject dependency-injection library.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    /// <summary>
    /// What the container fills on one type: its [Inject] fields and properties, then its
    /// [Inject] methods, base classes first, private members included; and the constructor
    /// FromNew uses. Read once per type.
    /// </summary>
    internal sealed class TypeInjectionInfo
    {
        internal sealed class Member
        {
            internal Type DeclaringType;
            internal string Name;
            internal Type MemberType;
            internal object Id;
            internal Action<object, object> Setter;
        }

        internal sealed class Method
        {
            internal MethodBase Info;
            internal ParameterInfo[] Parameters;
        }

        private const BindingFlags DeclaredInstance =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, TypeInjectionInfo> _cache = new Dictionary<Type, TypeInjectionInfo>();

        private readonly Type _type;
        private bool _constructorChosen;
        private Method _constructor;
        private string _constructorError;

        internal readonly List<Member> Members = new List<Member>();
        internal readonly List<Method> Methods = new List<Method>();

        private TypeInjectionInfo(Type type)
        {
            _type = type;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredInstance))
                {
                    InjectAttribute attribute = field.GetCustomAttribute<InjectAttribute>(true);
                    if (attribute == null)
                    {
                        continue;
                    }
                    Members.Add(new Member
                    {
                        DeclaringType = t,
                        Name = field.Name,
                        MemberType = field.FieldType,
                        Id = attribute.Id,
                        Setter = (target, value) => field.SetValue(target, value)
                    });
                }
                foreach (PropertyInfo property in t.GetProperties(DeclaredInstance))
                {
                    InjectAttribute attribute = property.GetCustomAttribute<InjectAttribute>(true);
                    if (attribute == null || property.GetIndexParameters().Length > 0)
                    {
                        continue;
                    }
                    MethodInfo setter = property.GetSetMethod(true);
                    if (setter == null)
                    {
                        throw new ZenjectException("[Inject] property " + t.FullName + "." + property.Name + " has no setter.");
                    }
                    Members.Add(new Member
                    {
                        DeclaringType = t,
                        Name = property.Name,
                        MemberType = property.PropertyType,
                        Id = attribute.Id,
                        Setter = (target, value) => setter.Invoke(target, new[] { value })
                    });
                }
                foreach (MethodInfo method in t.GetMethods(DeclaredInstance))
                {
                    if (method.GetCustomAttribute<InjectAttribute>(false) == null)
                    {
                        continue;
                    }
                    // An override of an [Inject] method is reached through the base declaration.
                    MethodInfo baseDefinition = method.GetBaseDefinition();
                    if (baseDefinition != method && baseDefinition.GetCustomAttribute<InjectAttribute>(false) != null)
                    {
                        continue;
                    }
                    if (method.IsGenericMethodDefinition)
                    {
                        throw new ZenjectException("[Inject] method " + t.FullName + "." + method.Name + " cannot be generic.");
                    }
                    Methods.Add(new Method { Info = method, Parameters = method.GetParameters() });
                }
            }
        }

        internal static TypeInjectionInfo Get(Type type)
        {
            lock (_cache)
            {
                TypeInjectionInfo info;
                if (!_cache.TryGetValue(type, out info))
                {
                    info = new TypeInjectionInfo(type);
                    _cache[type] = info;
                }
                return info;
            }
        }

        /// <summary>
        /// The constructor FromNew calls: the one marked [Inject]; otherwise the public one with
        /// the most parameters (the non-public ones when there is no public one). Two candidates
        /// with the same count are an error.
        /// </summary>
        internal Method GetConstructor()
        {
            lock (this)
            {
                if (!_constructorChosen)
                {
                    ChooseConstructor();
                    _constructorChosen = true;
                }
            }
            if (_constructorError != null)
            {
                throw new ZenjectException(_constructorError);
            }
            return _constructor;
        }

        private void ChooseConstructor()
        {
            if (_type.IsAbstract || _type.IsInterface)
            {
                _constructorError = "Cannot construct " + _type.FullName + ": it is abstract or an interface; bind a concrete type.";
                return;
            }
            if (_type.ContainsGenericParameters)
            {
                _constructorError = "Cannot construct the open generic type " + _type.FullName + ".";
                return;
            }
            ConstructorInfo[] all = _type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo[] marked = all.Where(c => c.GetCustomAttribute<InjectAttribute>(false) != null).ToArray();
            if (marked.Length > 1)
            {
                _constructorError = _type.FullName + " has more than one constructor marked [Inject].";
                return;
            }
            ConstructorInfo chosen = marked.FirstOrDefault();
            if (chosen == null)
            {
                ConstructorInfo[] candidates = all.Where(c => c.IsPublic).ToArray();
                if (candidates.Length == 0)
                {
                    candidates = all;
                }
                if (candidates.Length == 0)
                {
                    if (_type.IsValueType)
                    {
                        return;
                    }
                    _constructorError = _type.FullName + " has no constructor.";
                    return;
                }
                // Where no constructor is marked, Zenject itself falls back to the one with the
                // fewest parameters; this stub takes the one with the most and rejects a tie.
                int most = candidates.Max(c => c.GetParameters().Length);
                ConstructorInfo[] best = candidates.Where(c => c.GetParameters().Length == most).ToArray();
                if (best.Length > 1)
                {
                    _constructorError = _type.FullName + " has several constructors with " + most
                        + " parameters; mark the one to use with [Inject].";
                    return;
                }
                chosen = best[0];
            }
            _constructor = new Method { Info = chosen, Parameters = chosen.GetParameters() };
        }
    }
}
