// Stand-in for the RSG promise library (RSG.Promise).
using System;

namespace RSG
{
    /// <summary>A promise that settles without a value.</summary>
    public interface IPromise
    {
        /// <summary>Runs onResolved once this resolves; the result settles after it.</summary>
        IPromise Then(Action onResolved);

        /// <summary>Runs onResolved once this resolves; the result settles with the promise it returns.</summary>
        IPromise Then(Func<IPromise> onResolved);

        /// <summary>Runs onRejected on rejection; the result resolves after either outcome is handled.</summary>
        IPromise Catch(Action<Exception> onRejected);

        /// <summary>Ends a chain: runs onResolved, and reports any unhandled rejection through Promise.UnhandledException.</summary>
        void Done(Action onResolved);
    }
}
