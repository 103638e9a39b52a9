namespace SeldeTec.Application
{
    /// <summary>
    /// Sends reports to FiRe for the configured user group.
    /// </summary>
    public class FiReReportLogic : LogicBase
    {
        public string UserGroup { get; private set; }

        public void SetConfiguration(string defaultUserGroup)
        {
            this.UserGroup = defaultUserGroup;
        }
    }
}
