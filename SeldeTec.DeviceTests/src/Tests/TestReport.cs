using System;
using System.Collections.ObjectModel;
using System.Linq;
using CommonLocalization;
using SeldeTec.DeviceConnection;

namespace SeldeTec.DeviceTests.Tests
{
    /// <summary>
    /// The outcome of one test of a test set.
    /// </summary>
    public class TestReport
    {
        public TestReport(TestType.Test test, int order, ModeSwitcherLogic.Mode mode, string argument)
        {
            Test = test;
            Order = order;
            Mode = mode;
            Argument = argument;
            Result = ResultType.NotExecuted;
            Errors = new Collection<Exception>();
            AdditionalInfo = new Collection<string>();
        }

        public enum ResultType
        {
            Fail,
            Pass,
            NotExecuted
        }

        public TestType.Test Test { get; private set; }
        public int Order { get; private set; }
        public ModeSwitcherLogic.Mode Mode { get; private set; }
        public string Argument { get; private set; }
        public ResultType Result { get; set; }
        public DateTime Updated { get; set; }
        public Collection<Exception> Errors { get; set; }
        public Collection<string> AdditionalInfo { get; private set; }
        public bool IsAutomatedTest { get; set; }

        /// <summary>
        /// The additional info, then the error messages, one a line.
        /// </summary>
        public string Comment
        {
            get { return string.Join(Environment.NewLine, AdditionalInfo.Concat(Errors.Select(e => e.Message))); }
        }

        public static string DisplayName(TestType.Test test)
        {
            return LocalizationManager.GetTranslation("Test_" + test);
        }

        public static string DisplayResult(ResultType result)
        {
            switch (result)
            {
                case ResultType.Pass: return LocalizationManager.GetTranslation("Passed");
                case ResultType.Fail: return LocalizationManager.GetTranslation("Failed");
                default: return LocalizationManager.GetTranslation("NotExecuted");
            }
        }
    }
}
