namespace Nokia.CareSuite.Diagnostics
{
    using System.Diagnostics;

    /// <summary>
    /// A destination for diagnostic traces, registered with <see cref="TraceManager"/>.
    /// </summary>
    public interface ITraceWriter
    {
        string LogFilePath { get; }

        void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data);

        void ChangeLogFolder(string newPath);

        void Close();
    }
}
