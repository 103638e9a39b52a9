namespace SeldeTec.Application
{
    using System.Configuration;

    /// <summary>
    /// The supply-chain server, which signs users in and gives phones' VIDs.
    /// </summary>
    public class SupplyChainLogic : ConfiguredLogic
    {
        public SupplyChainLogic(FiReConfigurationLogic configuration)
            : base(configuration)
        {
        }

        /// <summary>
        /// The server's address: the appSetting "SupplyChainAddress" of the host's .config.
        /// </summary>
        public static string SupplyChainAddress
        {
            get
            {
                return ConfigurationManager.AppSettings["SupplyChainAddress"] ?? "https://supply-chain.example";
            }
        }
    }
}
