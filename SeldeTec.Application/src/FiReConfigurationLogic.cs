namespace SeldeTec.Application
{
    using System.Configuration;

    /// <summary>
    /// The FiRe configuration: the user group reports go to unless the user picks another.
    /// </summary>
    public class FiReConfigurationLogic : LogicBase
    {
        /// <summary>
        /// The appSetting "DefaultUserGroup" of the host's .config.
        /// </summary>
        public string DefaultUserGroup { get; private set; }

        public override void Initialize()
        {
            this.DefaultUserGroup = ConfigurationManager.AppSettings["DefaultUserGroup"];
        }
    }
}
