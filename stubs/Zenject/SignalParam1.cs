// Stand-in for the Zenject dependency-injection library.
using System;

namespace Zenject
{
    /// <summary>
    /// A signal with one parameter (the old Zenject signal API); see Signal&lt;TDerived&gt;.
    /// </summary>
    public abstract class Signal<TDerived, TParam1> where TDerived : Signal<TDerived, TParam1>
    {
        private readonly SignalListeners<Action<TParam1>> _listeners;

        protected Signal()
        {
            _listeners = new SignalListeners<Action<TParam1>>(GetType());
        }

        public void Fire(TParam1 p1)
        {
            _listeners.Fire(listener => listener(p1));
        }

        public void Listen(Action<TParam1> listener)
        {
            _listeners.Add(listener);
        }

        public void Unlisten(Action<TParam1> listener)
        {
            _listeners.Remove(listener);
        }

        public static TDerived operator +(Signal<TDerived, TParam1> signal, Action<TParam1> listener)
        {
            signal.Listen(listener);
            return (TDerived)signal;
        }

        public static TDerived operator -(Signal<TDerived, TParam1> signal, Action<TParam1> listener)
        {
            signal.Unlisten(listener);
            return (TDerived)signal;
        }
    }
}
