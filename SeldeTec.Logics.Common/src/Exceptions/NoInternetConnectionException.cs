namespace SeldeTec.Logics.Common.Exceptions
{
    using System;

    [Serializable]
    public class NoInternetConnectionException : Exception
    {
        public NoInternetConnectionException()
            : base("No internet connection is available.")
        {
        }
    }
}
