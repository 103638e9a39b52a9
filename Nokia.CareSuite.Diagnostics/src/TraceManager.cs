namespace Nokia.CareSuite.Diagnostics
{
    using System.IO;

    /// <summary>
    /// Holds the registered diagnostic trace writer and whether diagnostic logs are written.
    /// </summary>
    public sealed class TraceManager
    {
        #region Static Fields

        private static readonly TraceManager instance = new TraceManager();

        #endregion

        #region Fields

        private readonly object sync = new object();

        private ITraceWriter writer;

        private bool enabled;

        #endregion

        #region Public Properties

        public static TraceManager Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        #region Public Methods and Operators

        public void RegisterDiagnosticTraceWriter(ITraceWriter traceWriter)
        {
            lock (this.sync)
            {
                if (this.writer != null && this.writer != traceWriter)
                {
                    this.writer.Close();
                }

                this.writer = traceWriter;
            }
        }

        public void EnableDiagnosticLogs()
        {
            lock (this.sync)
            {
                this.enabled = true;
            }
        }

        /// <summary>
        /// Stops writing; with removeCurrentLogFile the writer's current file is closed and deleted.
        /// </summary>
        public void DisableDiagnosticLogs(bool removeCurrentLogFile)
        {
            lock (this.sync)
            {
                this.enabled = false;
                if (this.writer == null)
                {
                    return;
                }

                this.writer.Close();
                if (removeCurrentLogFile && File.Exists(this.writer.LogFilePath))
                {
                    File.Delete(this.writer.LogFilePath);
                }
            }
        }

        #endregion

        #region Methods

        internal void Write(System.Diagnostics.TraceEventType eventType, string source, string message)
        {
            lock (this.sync)
            {
                if (this.enabled && this.writer != null)
                {
                    this.writer.TraceData(new System.Diagnostics.TraceEventCache(), source, eventType, 0, message);
                }
            }
        }

        #endregion
    }
}
