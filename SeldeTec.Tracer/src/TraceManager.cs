/*
 * Wraps the CareSuite diagnostics singleton in a static facade that adds a switch for verbose
 * output. RegisterDiagnosticTraceWriter wraps a DiagnosticLogTextWriter in TracerDecorator, keeps
 * the decorator in a static field and registers it with the singleton. The verbose methods then
 * set a flag on that stored decorator, and the decorator drops Verbose events before they reach
 * the text writer.
 */
namespace SeldeTec.Tracer
{
    using System.Diagnostics;

    using Nokia.CareSuite.Diagnostics;

    using ITraceWriter = Nokia.CareSuite.Diagnostics.ITraceWriter;
    using TraceEventCache = System.Diagnostics.TraceEventCache;
    using TraceEventType = System.Diagnostics.TraceEventType;

    public static class TraceManager
    {
        #region Static Fields
        // The actual implementation is in the decorator
        private static TracerDecorator traceWriter;

        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// Each call builds a new decorator and replaces the stored one, so verbose tracing goes
        /// back to off until EnableVerboseLogs is called again.
        /// </summary>
        public static void RegisterDiagnosticTraceWriter(string traceLogFolder, string filePrefix)
        {
            traceWriter = new TracerDecorator(new DiagnosticLogTextWriter(traceLogFolder, filePrefix));
            Nokia.CareSuite.Diagnostics.TraceManager.Instance.RegisterDiagnosticTraceWriter(traceWriter);
        }

        public static void EnableDiagnosticLogs()
        {
            Nokia.CareSuite.Diagnostics.TraceManager.Instance.EnableDiagnosticLogs();
        }

        public static void DisableDiagnosticLogs()
        {
            Nokia.CareSuite.Diagnostics.TraceManager.Instance.DisableDiagnosticLogs(false);
        }

        /// <summary>
        /// Makes the same singleton call as DisableDiagnosticLogs, but passes true for the flag
        /// instead of false.
        /// </summary>
        public static void RemoveCurrentLogFile()
        {
            Nokia.CareSuite.Diagnostics.TraceManager.Instance.DisableDiagnosticLogs(true);
        }

        public static void EnableVerboseLogs()
        {
            // RegisterDiagnosticTraceWriter must run first, because traceWriter is read without a
            // null check here and in DisableVerboseLogs.
            traceWriter.WriteVerboseTraces = true;
        }

        public static void DisableVerboseLogs()
        {
            traceWriter.WriteVerboseTraces = false;
        }

        public static bool IsVerboseLogsEnabled()
        {
            // Returns false before any registration, so Tracer<T>.LogEntry and LogExit can call it
            // at any time.
            return traceWriter != null && traceWriter.WriteVerboseTraces;
        }

        #endregion

        // A decorator to allow Verbose Logs to be filtered
        internal sealed class TracerDecorator : ITraceWriter
        {
            #region Fields

            private readonly ITraceWriter writer;

            #endregion

            #region Constructors and Destructors

            public TracerDecorator(ITraceWriter writer)
            {
                this.writer = writer;
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// Starts false, so a new decorator drops Verbose events until the flag is set.
            /// </summary>
            public bool WriteVerboseTraces { get; set; }

            public string LogFilePath
            {
                get
                {
                    return this.writer.LogFilePath;
                }
            }

            #endregion

            #region Public Methods and Operators

            public void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
            {
                // Only Verbose events depend on the flag; every other event type goes straight to
                // the wrapped writer.
                if (!this.WriteVerboseTraces && eventType == TraceEventType.Verbose)
                {
                    // Ignore Verbose traces
                    return;
                }

                // Not a Verbose trace or Verbose traces are enabled
                this.writer.TraceData(eventCache, source, eventType, id, data);
            }

            public void ChangeLogFolder(string newPath)
            {
                this.writer.ChangeLogFolder(newPath);
            }

            public void Close()
            {
                this.writer.Close();
            }

            #endregion
        }
    }
}
