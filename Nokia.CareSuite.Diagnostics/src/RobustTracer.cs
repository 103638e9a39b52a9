namespace Nokia.CareSuite.Diagnostics
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// Hands traces, with typeof(T) as their source, to the registered writer while diagnostic logs
    /// are enabled; a failing writer never throws into the caller.
    /// </summary>
    public static class RobustTracer<T>
    {
        #region Public Methods and Operators

        public static void WriteVerbose(string messageText)
        {
            Write(TraceEventType.Verbose, messageText);
        }

        public static void WriteVerbose(string format, params object[] args)
        {
            Write(TraceEventType.Verbose, string.Format(CultureInfo.CurrentCulture, format, args));
        }

        public static void WriteInformation(string messageText)
        {
            Write(TraceEventType.Information, messageText);
        }

        public static void WriteWarning(string messageText)
        {
            Write(TraceEventType.Warning, messageText);
        }

        public static void WriteError(string messageText)
        {
            Write(TraceEventType.Error, messageText);
        }

        public static void WriteError(Exception error)
        {
            Write(TraceEventType.Error, Convert.ToString(error));
        }

        public static void WriteError(Exception error, string messageText)
        {
            Write(TraceEventType.Error, messageText + " " + error);
        }

        #endregion

        #region Methods

        private static void Write(TraceEventType eventType, string message)
        {
            try
            {
                TraceManager.Instance.Write(eventType, typeof(T).FullName, message);
            }
            catch (Exception)
            {
                // Tracing must never break the traced code.
            }
        }

        #endregion
    }
}
