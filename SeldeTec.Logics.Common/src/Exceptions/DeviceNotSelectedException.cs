namespace SeldeTec.Logics.Common.Exceptions
{
    using System;

    [Serializable]
    public class DeviceNotSelectedException : Exception
    {
        public DeviceNotSelectedException(string message)
            : base(message)
        {
        }
    }
}
