namespace SeldeTec.Tests
{
    using System;
    using System.IO;

    using SeldeTec.Stubs.WebServices;

    /// <summary>
    /// Starts the web-service stand-in on the port that App.config names, with a data file the
    /// tests write.
    /// </summary>
    public sealed class WebServiceFixture : IDisposable
    {
        public const int Port = 18431;

        private readonly WebServiceStandIn server;

        public WebServiceFixture()
        {
            this.DataFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            this.Write("<data/>");
            this.server = new WebServiceStandIn(Port, this.DataFile);
        }

        public string DataFile { get; private set; }

        public void Write(string xml)
        {
            File.WriteAllText(this.DataFile, xml);
        }

        public void Dispose()
        {
            this.server.Dispose();
        }
    }
}
