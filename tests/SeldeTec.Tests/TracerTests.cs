namespace SeldeTec.Tests
{
    using System.IO;
    using System.Linq;
    using System.Reflection;

    using SeldeTec.Tracer;

    using Xunit;

    [Collection("Tracing")]
    public class TracerTests
    {
        private static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        [Fact]
        public void TracesGoToTheLogFileUntilDisabledAndTheFileCanBeRemoved()
        {
            string folder = NewFolder();
            TraceManager.RegisterDiagnosticTraceWriter(folder, "job1");
            TraceManager.EnableDiagnosticLogs();
            Tracer<TracerTests>.WriteInformation("info {0}", 1);
            Tracer<TracerTests>.WriteWarning("warn");
            Tracer<TracerTests>.WriteError(new IOException("broken"), "failed");
            TraceManager.DisableDiagnosticLogs();
            Tracer<TracerTests>.WriteError("after");

            string file = Directory.GetFiles(folder).Single();
            string[] lines = File.ReadAllLines(file).Where(l => l.Contains("\t")).ToArray();
            Assert.Equal(3, lines.Length);
            Assert.All(lines, l => Assert.Contains("SeldeTec.Tests.TracerTests", l));
            Assert.Contains("Information", lines[0]);
            Assert.Contains("info 1", lines[0]);
            Assert.Contains("Warning", lines[1]);
            Assert.Contains("broken", lines[2]);
            Assert.DoesNotContain("after", File.ReadAllText(file));

            TraceManager.RemoveCurrentLogFile();
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void VerboseTracesAndEntryExitOnlyWhileVerboseIsOn()
        {
            typeof(TraceManager).GetField("traceWriter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.False(TraceManager.IsVerboseLogsEnabled());
            string folder = NewFolder();
            TraceManager.RegisterDiagnosticTraceWriter(folder, "job2");
            TraceManager.EnableDiagnosticLogs();
            Tracer<TracerTests>.WriteVerbose("hidden");
            Tracer<TracerTests>.LogEntry();
            TraceManager.EnableVerboseLogs();
            Assert.True(TraceManager.IsVerboseLogsEnabled());
            Tracer<TracerTests>.WriteVerbose("shown");
            Tracer<TracerTests>.LogEntry();
            Tracer<TracerTests>.LogExit();
            TraceManager.DisableVerboseLogs();
            Tracer<TracerTests>.WriteVerbose("hidden again");
            TraceManager.DisableDiagnosticLogs();

            string text = File.ReadAllText(Directory.GetFiles(folder).Single());
            Assert.DoesNotContain("hidden", text);
            Assert.Contains("shown", text);
            Assert.Contains("Entering SeldeTec.Tests.TracerTests.VerboseTracesAndEntryExitOnlyWhileVerboseIsOn", text);
            Assert.Contains("Exiting SeldeTec.Tests.TracerTests.VerboseTracesAndEntryExitOnlyWhileVerboseIsOn", text);
        }
    }
}
