// Stand-in for the RSG promise library (RSG.Promise).
using System;
using System.Collections.Generic;

namespace RSG
{
    /// <summary>
    /// A promise without a value. Everything is synchronous: settling runs the waiting handlers at
    /// once in the order they were added, and a handler added to a settled promise runs at once.
    /// </summary>
    public class Promise : IPromise
    {
        /// <summary>Raised by Done for a rejection that no handler took care of.</summary>
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        // Each entry looks at the state when it runs, so one list keeps resolve and reject
        // handlers in a single registration order.
        private List<Action> waiting = new List<Action>();
        private Exception rejection;

        public PromiseState CurState { get; private set; }

        public Promise()
        {
            CurState = PromiseState.Pending;
        }

        public static IPromise Resolved()
        {
            Promise promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise Rejected(Exception ex)
        {
            Promise promise = new Promise();
            promise.Reject(ex);
            return promise;
        }

        public static IPromise All(params IPromise[] promises)
        {
            return All((IEnumerable<IPromise>)promises);
        }

        /// <summary>
        /// Resolves once every promise has resolved (at once for none) and rejects with the first
        /// rejection; later outcomes are then ignored.
        /// </summary>
        public static IPromise All(IEnumerable<IPromise> promises)
        {
            if (promises == null)
                throw new ArgumentNullException(nameof(promises));

            List<IPromise> promiseList = new List<IPromise>(promises);
            for (int i = 0; i < promiseList.Count; i++)
            {
                if (promiseList[i] == null)
                    throw new ArgumentException("Promise.All: the promise at index " + i + " is null.", nameof(promises));
            }

            if (promiseList.Count == 0)
                return Resolved();

            Promise result = new Promise();
            int remaining = promiseList.Count;
            foreach (IPromise promise in promiseList)
            {
                promise.Then(() =>
                {
                    remaining--;
                    if (remaining == 0 && result.CurState == PromiseState.Pending)
                        result.Resolve();
                });
                promise.Catch(ex =>
                {
                    if (result.CurState == PromiseState.Pending)
                        result.Reject(ex);
                });
            }
            return result;
        }

        public void Resolve()
        {
            if (CurState != PromiseState.Pending)
                throw new InvalidOperationException("Cannot resolve a promise that is already " + CurState + ".");
            CurState = PromiseState.Resolved;
            RunWaiting();
        }

        public void Reject(Exception ex)
        {
            if (ex == null)
                throw new ArgumentNullException(nameof(ex));
            if (CurState != PromiseState.Pending)
                throw new InvalidOperationException("Cannot reject a promise that is already " + CurState + ".");
            rejection = ex;
            CurState = PromiseState.Rejected;
            RunWaiting();
        }

        public IPromise Then(Action onResolved)
        {
            Promise result = new Promise();
            WhenSettled(
                () =>
                {
                    try
                    {
                        if (onResolved != null)
                            onResolved();
                    }
                    catch (Exception ex)
                    {
                        result.Reject(ex);
                        return;
                    }
                    result.Resolve();
                },
                result.Reject);
            return result;
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            Promise result = new Promise();
            WhenSettled(
                () =>
                {
                    IPromise next;
                    try
                    {
                        next = onResolved != null ? onResolved() : Resolved();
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
                },
                result.Reject);
            return result;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            Promise result = new Promise();
            WhenSettled(
                result.Resolve,
                ex =>
                {
                    try
                    {
                        if (onRejected != null)
                            onRejected(ex);
                    }
                    catch (Exception thrown)
                    {
                        result.Reject(thrown);
                        return;
                    }
                    result.Resolve();
                });
            return result;
        }

        public void Done(Action onResolved)
        {
            Then(onResolved).Catch(ReportUnhandled);
        }

        /// <summary>Hands a rejection that reached the end of a Done chain to the event, if anyone listens.</summary>
        private static void ReportUnhandled(Exception ex)
        {
            EventHandler<ExceptionEventArgs> handler = UnhandledException;
            if (handler != null)
                handler(null, new ExceptionEventArgs(ex));
        }

        private void WhenSettled(Action onResolved, Action<Exception> onRejected)
        {
            Action handler = () =>
            {
                if (CurState == PromiseState.Resolved)
                    onResolved();
                else
                    onRejected(rejection);
            };

            if (CurState == PromiseState.Pending)
                waiting.Add(handler);
            else
                handler();
        }

        private void RunWaiting()
        {
            List<Action> handlers = waiting;
            waiting = new List<Action>();
            foreach (Action handler in handlers)
                handler();
        }
    }
}
