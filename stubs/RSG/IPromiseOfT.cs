// Stand-in for the RSG promise library (RSG.Promise).
using System;

namespace RSG
{
    /// <summary>A promise that resolves with a value of type T.</summary>
    public interface IPromise<T>
    {
        /// <summary>Runs onResolved with the value once this resolves; the result settles after it.</summary>
        IPromise Then(Action<T> onResolved);

        /// <summary>Runs onResolved with the value; the result settles with the promise it returns.</summary>
        IPromise Then(Func<T, IPromise> onResolved);
    }
}
