// Stand-in for the Zenject dependency-injection library.
using System;
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>
    /// Values a factory passes to the object it creates. Each value goes, once, to the first
    /// constructor parameter, [Inject] member or [Inject] method parameter (without an Id) whose
    /// type accepts it; whatever is left unmatched is resolved from the container as usual.
    /// </summary>
    internal sealed class InjectArgs
    {
        private readonly List<Type> _types = new List<Type>();
        private readonly List<object> _values = new List<object>();
        private readonly List<bool> _used = new List<bool>();

        internal InjectArgs Add(Type declaredType, object value)
        {
            _types.Add(declaredType);
            _values.Add(value);
            _used.Add(false);
            return this;
        }

        internal bool TryTake(Type wanted, out object value)
        {
            for (int i = 0; i < _types.Count; i++)
            {
                if (_used[i])
                {
                    continue;
                }
                if (wanted.IsAssignableFrom(_types[i]) || (_values[i] != null && wanted.IsInstanceOfType(_values[i])))
                {
                    _used[i] = true;
                    value = _values[i];
                    return true;
                }
            }
            value = null;
            return false;
        }
    }
}
