// Stand-in for the Zenject dependency-injection library.
using System;

namespace Zenject
{
    /// <summary>
    /// A signal without parameters (the old Zenject signal API). Declare it with
    /// Container.DeclareSignal, inject it, Listen and Fire. Listeners run in the order they were
    /// added; listening twice with the same method, or unlistening one that does not listen,
    /// throws ZenjectException.
    /// </summary>
    public abstract class Signal<TDerived> where TDerived : Signal<TDerived>
    {
        private readonly SignalListeners<Action> _listeners;

        protected Signal()
        {
            _listeners = new SignalListeners<Action>(GetType());
        }

        public void Fire()
        {
            _listeners.Fire(listener => listener());
        }

        public void Listen(Action listener)
        {
            _listeners.Add(listener);
        }

        public void Unlisten(Action listener)
        {
            _listeners.Remove(listener);
        }

        public static TDerived operator +(Signal<TDerived> signal, Action listener)
        {
            signal.Listen(listener);
            return (TDerived)signal;
        }

        public static TDerived operator -(Signal<TDerived> signal, Action listener)
        {
            signal.Unlisten(listener);
            return (TDerived)signal;
        }
    }
}
