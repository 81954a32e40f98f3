// Stand-in for the Zenject dependency-injection library.
using System;
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>
    /// The listeners of one signal, in the order they were added. Fire works on a copy, so a
    /// listener may add or remove listeners; one removed during a Fire is not called after that.
    /// </summary>
    internal sealed class SignalListeners<TDelegate> where TDelegate : Delegate
    {
        private readonly List<TDelegate> _listeners = new List<TDelegate>();
        private readonly string _signalName;

        internal SignalListeners(Type signalType)
        {
            _signalName = signalType.Name;
        }

        internal void Add(TDelegate listener)
        {
            if (listener == null)
            {
                throw new ZenjectException("Tried to listen to " + _signalName + " with null.");
            }
            if (_listeners.Contains(listener))
            {
                throw new ZenjectException("Tried to listen to " + _signalName + " with " + Describe(listener) + " twice.");
            }
            _listeners.Add(listener);
        }

        internal void Remove(TDelegate listener)
        {
            if (!_listeners.Remove(listener))
            {
                throw new ZenjectException("Tried to unlisten " + Describe(listener) + " from " + _signalName + ", which it does not listen to.");
            }
        }

        internal void Fire(Action<TDelegate> call)
        {
            foreach (TDelegate listener in _listeners.ToArray())
            {
                if (_listeners.Contains(listener))
                {
                    call(listener);
                }
            }
        }

        private static string Describe(TDelegate listener)
        {
            return listener == null ? "null" : listener.Method.DeclaringType.Name + "." + listener.Method.Name;
        }
    }
}
