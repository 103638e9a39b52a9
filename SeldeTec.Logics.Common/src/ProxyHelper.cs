namespace SeldeTec.Logics.Common
{
    /// <summary>
    /// Base of the logic parts that call a server, possibly through a proxy.
    /// </summary>
    public abstract class ProxyHelper
    {
        public string ProxyUrl { get; set; }

        public string ProxyUserName { get; set; }

        public string ProxyPassword { get; set; }

        protected abstract string ServerUrl { get; }
    }
}
