namespace Nokia.CareSuite.Diagnostics
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Writes each trace as one line (time, type, source, message) to a text file named with the
    /// prefix in the log folder.
    /// </summary>
    public class DiagnosticLogTextWriter : ITraceWriter
    {
        #region Fields

        private readonly string filePrefix;

        private string folder;

        private StreamWriter stream;

        #endregion

        #region Constructors and Destructors

        public DiagnosticLogTextWriter(string folder, string filePrefix)
        {
            this.folder = folder;
            this.filePrefix = filePrefix;
        }

        #endregion

        #region Public Properties

        public string LogFilePath
        {
            get
            {
                return Path.Combine(this.folder, this.filePrefix + ".log");
            }
        }

        #endregion

        #region Public Methods and Operators

        public void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
        {
            if (this.stream == null)
            {
                Directory.CreateDirectory(this.folder);
                this.stream = new StreamWriter(this.LogFilePath, true) { AutoFlush = true };
            }

            DateTime time = eventCache != null ? eventCache.DateTime.ToLocalTime() : DateTime.Now;
            this.stream.WriteLine(
                "{0}\t{1}\t{2}\t{3}",
                time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
                eventType,
                source,
                string.Join(" ", data ?? new object[0]));
        }

        public void ChangeLogFolder(string newPath)
        {
            this.Close();
            this.folder = newPath;
        }

        public void Close()
        {
            if (this.stream != null)
            {
                this.stream.Dispose();
                this.stream = null;
            }
        }

        #endregion
    }
}
