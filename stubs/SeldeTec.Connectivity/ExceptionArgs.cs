// Stand-in for the connectivity layer (see Connectivity.cs).
namespace SeldeTec.Connectivity
{
    using System;

    public class ExceptionArgs : EventArgs
    {
        public ExceptionArgs(Exception exception)
        {
            this.Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
