// Stand-in for the RSG promise library (RSG.Promise).
using System;
using System.Collections.Generic;

namespace RSG
{
    /// <summary>
    /// A promise that resolves with a value. Synchronous like Promise: resolving runs the waiting
    /// handlers at once in registration order, and a handler added afterwards runs at once.
    /// </summary>
    public class Promise<T> : IPromise<T>
    {
        private List<Action> waiting = new List<Action>();
        private bool resolved;
        private T value;

        /// <summary>Pending until resolved (this stand-in's promise with a value is never rejected).</summary>
        public PromiseState CurState { get { return resolved ? PromiseState.Resolved : PromiseState.Pending; } }

        public void Resolve(T value)
        {
            if (resolved)
                throw new InvalidOperationException("Cannot resolve a promise that is already Resolved.");
            this.value = value;
            resolved = true;

            List<Action> handlers = waiting;
            waiting = new List<Action>();
            foreach (Action handler in handlers)
                handler();
        }

        public IPromise Then(Action<T> onResolved)
        {
            Promise result = new Promise();
            WhenResolved(() =>
            {
                try
                {
                    if (onResolved != null)
                        onResolved(value);
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                    return;
                }
                result.Resolve();
            });
            return result;
        }

        public IPromise Then(Func<T, IPromise> onResolved)
        {
            Promise result = new Promise();
            WhenResolved(() =>
            {
                IPromise next;
                try
                {
                    next = onResolved != null ? onResolved(value) : Promise.Resolved();
                    if (next == null)
                        throw new InvalidOperationException("A Then handler returned a null promise.");
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                    return;
                }
                next.Then(result.Resolve);
                next.Catch(result.Reject);
            });
            return result;
        }

        private void WhenResolved(Action handler)
        {
            if (resolved)
                handler();
            else
                waiting.Add(handler);
        }
    }
}
