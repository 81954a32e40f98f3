// Stand-in for the Zenject dependency-injection library.
using System;

namespace Zenject
{
    /// <summary>
    /// A signal with two parameters (the old Zenject signal API); see Signal&lt;TDerived&gt;.
    /// </summary>
    public abstract class Signal<TDerived, TParam1, TParam2> where TDerived : Signal<TDerived, TParam1, TParam2>
    {
        private readonly SignalListeners<Action<TParam1, TParam2>> _listeners;

        protected Signal()
        {
            _listeners = new SignalListeners<Action<TParam1, TParam2>>(GetType());
        }

        public void Fire(TParam1 p1, TParam2 p2)
        {
            _listeners.Fire(listener => listener(p1, p2));
        }

        public void Listen(Action<TParam1, TParam2> listener)
        {
            _listeners.Add(listener);
        }

        public void Unlisten(Action<TParam1, TParam2> listener)
        {
            _listeners.Remove(listener);
        }

        public static TDerived operator +(Signal<TDerived, TParam1, TParam2> signal, Action<TParam1, TParam2> listener)
        {
            signal.Listen(listener);
            return (TDerived)signal;
        }

        public static TDerived operator -(Signal<TDerived, TParam1, TParam2> signal, Action<TParam1, TParam2> listener)
        {
            signal.Unlisten(listener);
            return (TDerived)signal;
        }
    }
}
