namespace SeldeTec.Application
{
    /// <summary>
    /// A logic part that works with the FiRe configuration.
    /// </summary>
    public abstract class ConfiguredLogic : LogicBase
    {
        protected ConfiguredLogic(FiReConfigurationLogic configuration)
        {
            this.Configuration = configuration;
        }

        protected FiReConfigurationLogic Configuration { get; private set; }
    }
}
