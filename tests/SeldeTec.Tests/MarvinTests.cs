namespace SeldeTec.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.Serialization;

    using Nokia.Marvin.Utilities;
    using Nokia.Marvin.Utilities.EventTracer;

    using Xunit;

    public class MarvinTests
    {
        [Fact]
        public void ValueItemsHoldTypeOrKeyAndRefuseBlankOnes()
        {
            var environment = new EnvironmentValueItem("Barometer", "1013");
            var misc = new MiscValueItem("Operator", "Ann");
            Assert.Equal("1013", environment.Value);
            Assert.Equal("Barometer", environment.ToString());
            Assert.Equal("Ann", misc.Value);
            Assert.Equal("Operator", misc.ToString());
            Assert.Throws<ArgumentOutOfRangeException>(() => new EnvironmentValueItem(null, "x"));
            Assert.Throws<ArgumentOutOfRangeException>(() => new EnvironmentValueItem(string.Empty, "x"));
            Assert.Throws<ArgumentOutOfRangeException>(() => new MiscValueItem(null, "x"));
            Assert.Throws<ArgumentOutOfRangeException>(() => misc.Key = string.Empty);
        }

        [Fact]
        public void TraceItemRoundTripsAndProjectHoldsItsValues()
        {
            var item = new TraceItem
            {
                Serverity = TraceEventType.Warning, Id = 7, ThreadId = "t1", ProcessId = 42,
                Callstack = "a>b", Source = "src", Message = "msg", TimeStamp = 123456789L
            };
            var serializer = new DataContractSerializer(typeof(TraceItem));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, item);
            stream.Position = 0;
            var copy = (TraceItem)serializer.ReadObject(stream);
            Assert.Equal(
                new object[] { item.Serverity, item.Id, item.ThreadId, item.ProcessId, item.Callstack, item.Source, item.Message, item.TimeStamp },
                new object[] { copy.Serverity, copy.Id, copy.ThreadId, copy.ProcessId, copy.Callstack, copy.Source, copy.Message, copy.TimeStamp });

            var project = new MarvinProject("Core", MarvinProjectType.Default, 0.75f);
            Assert.Equal("Core", project.Name);
            Assert.Equal(MarvinProjectType.Default, project.ProjectType);
            Assert.Equal(0.75f, project.TestCodeCoverage);
            Assert.Equal(string.Empty, new MarvinProject().Name);
        }
    }
}
