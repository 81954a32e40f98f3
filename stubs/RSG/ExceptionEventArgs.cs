// Stand-in for the RSG promise library (RSG.Promise).
using System;

namespace RSG
{
    /// <summary>Carries a rejection that reached the end of a Done chain with no handler.</summary>
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
