using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SeldeTec.DeviceConnection;
using SeldeTec.DeviceConnection.Model;
using SeldeTec.DeviceTests.Tests.Base;

namespace SeldeTec.DeviceTests.Tests
{
    /// <summary>
    /// The tests run on one phone, in order, with the phone's details.
    /// </summary>
    public class TestSet : BaseDeviceInfo
    {
        private readonly List<TestReport> testReports = new List<TestReport>();

        public TestSet(string productType, string productCode, string productName, string imei, SoftwareData software, Report report)
        {
            ProductType = productType;
            ProductCode = productCode;
            ProductName = productName;
            Imei = imei;
            Software = software;
            SwUpdaterReport = report;
            Warranty = new WarrantyData();
            Vid = new VidData();
            Created = DateTime.Now;
            AdditionalInfo = "-";
        }

        /// <summary>
        /// Copy constructor; the tests and the nested data objects are shared with the source.
        /// </summary>
        public TestSet(TestSet testSet)
            : this(testSet.ProductType, testSet.ProductCode, testSet.ProductName, testSet.Imei, testSet.Software, testSet.SwUpdaterReport)
        {
            Warranty = testSet.Warranty;
            Vid = testSet.Vid;
            Created = testSet.Created;
            Cancelled = testSet.Cancelled;
            AdditionalInfo = testSet.AdditionalInfo;
            testReports.AddRange(testSet.testReports);
        }

        /// <summary>
        /// The software updater's values by name.
        /// </summary>
        [Serializable]
        public class Report : PropertyBag
        {
        }

        public Report SwUpdaterReport { get; set; }

        public IEnumerable<TestReport> TestReports
        {
            get { return testReports; }
        }

        /// <summary>
        /// The latest time a test was updated; Created while no test has run.
        /// </summary>
        public override DateTime Updated
        {
            get { return testReports.Select(t => t.Updated).Concat(new[] { Created }).Max(); }
        }

        public Collection<TestReport> ToCollection()
        {
            return new Collection<TestReport>(testReports.ToList());
        }

        public void AddTest(TestReport testReport)
        {
            testReports.Add(testReport);
        }

        public void AddTest(TestType.Test test, ModeSwitcherLogic.Mode mode, int order, string argument)
        {
            AddTest(new TestReport(test, order, mode, argument));
        }

        /// <summary>
        /// The software updater's value by name as text; empty when the report lacks it.
        /// </summary>
        protected string GetSwUpdaterReportValue(string key)
        {
            return SwUpdaterReport != null && SwUpdaterReport.ContainsKey(key) ? Convert.ToString(SwUpdaterReport[key]) : string.Empty;
        }

        /// <summary>
        /// The report of the given test; null when the set does not hold it.
        /// </summary>
        public TestReport Test(TestType.Test test)
        {
            return testReports.FirstOrDefault(t => t.Test == test);
        }
    }
}
