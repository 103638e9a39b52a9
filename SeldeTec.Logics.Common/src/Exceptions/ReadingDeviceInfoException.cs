namespace SeldeTec.Logics.Common.Exceptions
{
    using System;

    [Serializable]
    public class ReadingDeviceInfoException : Exception
    {
        public ReadingDeviceInfoException()
            : base("Reading the device information failed.")
        {
        }
    }
}
