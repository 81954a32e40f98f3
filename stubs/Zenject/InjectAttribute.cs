// Stand-in for the Zenject dependency-injection library.
using System;

namespace Zenject
{
    /// <summary>
    /// Marks a field, property, method or constructor (or a parameter) that the container fills.
    /// Private members and members of base classes are filled too. With an Id, only a binding
    /// made with the same WithId matches.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method
        | AttributeTargets.Constructor | AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public class InjectAttribute : Attribute
    {
        /// <summary>
        /// The identifier the binding was given with WithId; null matches bindings without one.
        /// </summary>
        public object Id { get; set; }
    }
}
