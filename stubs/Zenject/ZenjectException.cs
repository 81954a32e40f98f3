// Stand-in for the Zenject dependency-injection library.
using System;

namespace Zenject
{
    /// <summary>
    /// Thrown when a binding cannot be made or a dependency cannot be resolved: a missing or
    /// ambiguous binding, a circular dependency, a type that cannot be constructed, or a misused
    /// signal.
    /// </summary>
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }

        public ZenjectException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
