namespace SeldeTec.Application
{
    // The logic parts that LogicController builds and that hold nothing beyond their lifetime.
    public class AppUpdateLogic : LogicBase
    {
    }

    public class ApplicationLogic : LogicBase
    {
    }

    public class ConfigurationUpdateLogic : LogicBase
    {
    }

    public class CredentailsLogic : LogicBase
    {
    }

    public class SoftwareRepositoryLogic : ConfiguredLogic
    {
        public SoftwareRepositoryLogic(FiReConfigurationLogic configuration)
            : base(configuration)
        {
        }
    }

    public class TestModeInRamFireLogic : ConfiguredLogic
    {
        public TestModeInRamFireLogic(FiReConfigurationLogic configuration)
            : base(configuration)
        {
        }
    }

    public class VplInfoLogic : ConfiguredLogic
    {
        public VplInfoLogic(FiReConfigurationLogic configuration)
            : base(configuration)
        {
        }
    }
}
