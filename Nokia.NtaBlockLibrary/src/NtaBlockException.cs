using System;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// A sub block refused a value.
    /// </summary>
    [Serializable]
    public class NtaBlockException : Exception
    {
        public NtaBlockException(string message)
            : base(message)
        {
        }

        public NtaBlockException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
