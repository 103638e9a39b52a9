namespace SeldeTec.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Xml;
    using System.Xml.Linq;

    using SeldeTec.Connectivity;
    using SeldeTec.DeviceConnection;
    using SeldeTec.DeviceConnection.Model;
    using SeldeTec.DeviceReceipts;
    using SeldeTec.DeviceReceipts.Model;
    using SeldeTec.DeviceTests.Tests;

    using Xunit;

    using UsbConnectivity = SeldeTec.Connectivity.Connectivity;
    using Old = NokiaFinalTestApp.DeviceTests.Tests;

    [Collection("Shared")]
    public class DeviceReceiptsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        private readonly UsbConnectivity connectivity = new UsbConnectivity();

        private readonly WarrantyCheckLogic warranty;

        private readonly DeviceReceiptsLogic logic;

        public DeviceReceiptsTests()
        {
            // LoadReceipts also reads the old Localdata folder, which Mono takes from XDG_DATA_HOME.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(this.folder, "local"));
            Directory.CreateDirectory(Path.Combine(this.folder, "reports"));
            var device = new Device("receipts-a") { Imei = "351111111111111" };
            device.GetWarranty().SetWarranty(WarrantyInfo.WarrantyStateType.OutOfWarranty, null, "en-GB");
            device.GetWarranty().SetVid(WarrantyInfo.VidStateType.NotValid, new InvalidOperationException("no VID"));
            UsbConnectivity.Connect(device);
            this.connectivity.Select(device.ConnectionId);
            this.warranty = new WarrantyCheckLogic(this.connectivity);
            this.logic = new DeviceReceiptsLogic();
            this.logic.RefreshTestReportPath(Path.Combine(this.folder, "reports"));
        }

        public void Dispose()
        {
            UsbConnectivity.Disconnect("receipts-a");
            this.connectivity.Dispose();
        }

        private static TestSet NewTestSet()
        {
            var report = new TestSet.Report();
            report["FromSwVerion"] = "1.5.0.100";
            report["ToSwVerion"] = "2.1.0.200";
            report["ToAkVersion"] = "10.0.14393.0";
            report["ProgrammingSuccess"] = true;
            var software = new BaseDeviceInfo.SoftwareData(BaseDeviceInfo.SoftwareData.SoftwareState.OutOfDate, "1.5.0.100", "8.10");
            var testSet = new TestSet("RM-1045", "059V0Z1", "Lumia", "351111111111111", software, report) { AdditionalInfo = "All fine <really>" };
            testSet.AddTest(TestType.Test.Display, ModeSwitcherLogic.Mode.Test, 1, "arg");
            testSet.AddTest(TestType.Test.Vibra, ModeSwitcherLogic.Mode.Normal, 2, null);
            var display = testSet.Test(TestType.Test.Display);
            display.Result = TestReport.ResultType.Fail;
            display.Updated = new DateTime(2016, 5, 4, 3, 2, 1, DateTimeKind.Utc);
            display.Errors.Add(new InvalidOperationException("Dead pixels & lines"));
            display.AdditionalInfo.Add("checked twice");
            testSet.Test(TestType.Test.Vibra).Result = TestReport.ResultType.Pass;
            testSet.Test(TestType.Test.Vibra).AdditionalInfo.Add("hums {low}");
            return testSet;
        }

        private SwUpdate NewSwUpdate()
        {
            var update = new SwUpdate("RM-1045", "059V0Z1", "Lumia", "351111111111111",
                new BaseDeviceInfo.SoftwareData(BaseDeviceInfo.SoftwareData.SoftwareState.OutOfDate, "1.5.0.100", string.Empty),
                new BaseDeviceInfo.SoftwareData(BaseDeviceInfo.SoftwareData.SoftwareState.UpToDate, "2.1.0.200", "10.0.14393.0"));
            update.SwUpdateFinished(false, true, new IOException("cable"), new DateTime(2016, 5, 4, 0, 0, 0, DateTimeKind.Utc));
            return update;
        }

        [Fact]
        public void ReceiptsAreSavedAndLoadedBack()
        {
            var saved = this.logic.SaveTestSetResults(NewTestSet(), "rcp", this.warranty.Warranty, this.warranty.Vid);
            Assert.StartsWith("Report_", Path.GetFileName(saved.Filename));
            Assert.EndsWith("_RM1045_059V0Z1_351111111111111.rcp", saved.Filename);
            System.Threading.Thread.Sleep(20); // file names tell saves apart by hundredths of a second
            this.logic.SaveSwUpdateResults(this.NewSwUpdate(), "rcp", this.warranty.Warranty, this.warranty.Vid);
            File.WriteAllText(Path.Combine(this.logic.ReportPath, "broken.rcp"), "not a receipt");

            var receipts = this.logic.LoadReceipts("rcp");
            Assert.Equal(2, receipts.Count);
            var testSet = receipts.OfType<TestSetReceipt>().Single();
            Assert.Equal(new[] { "RM-1045", "059V0Z1", "Lumia", "351111111111111", "All fine <really>" }, new[] { testSet.ProductType, testSet.ProductCode, testSet.ProductName, testSet.Imei, testSet.AdditionalInfo });
            Assert.Equal(BaseDeviceInfo.SoftwareData.SoftwareState.OutOfDate, testSet.Software.State);
            Assert.Equal("8.10", testSet.Software.AkVersion);
            Assert.Equal(BaseDeviceInfo.WarrantyData.WarrantyState.OutOfWarranty, testSet.Warranty.State);
            Assert.Equal(BaseDeviceInfo.VidData.VidState.NotValid, testSet.Vid.State);
            Assert.Equal("no VID", testSet.Vid.Exception.Message);
            Assert.Equal("2.1.0.200", testSet.SwUpdaterReport["ToSwVerion"]);
            Assert.Equal(true, testSet.SwUpdaterReport["ProgrammingSuccess"]);
            var display = testSet.Test(TestType.Test.Display);
            Assert.Equal(new object[] { 1, ModeSwitcherLogic.Mode.Test, "arg", TestReport.ResultType.Fail }, new object[] { display.Order, display.Mode, display.Argument, display.Result });
            Assert.Equal(new DateTime(2016, 5, 4, 3, 2, 1, DateTimeKind.Utc), display.Updated.ToUniversalTime());
            Assert.Equal("Dead pixels & lines", display.Errors.Single().Message);
            Assert.Equal(new[] { "checked twice" }, display.AdditionalInfo);
            Assert.Equal(TestReport.ResultType.Pass, testSet.Test(TestType.Test.Vibra).Result);

            var update = receipts.OfType<SwUpdateReceipt>().Single();
            Assert.Equal(new object[] { false, true, "cable", "2.1.0.200", "10.0.14393.0" }, new object[] { update.Passed, update.Cancelled, update.Exception.Message, update.Update.Version, update.Update.AkVersion });
            Assert.IsType<IOException>(update.Exception);
        }

        [Fact]
        public void OldFormatReceiptsAreMigrated()
        {
            var old = new Old.TestSet
            {
                ProductType = "RM-821", ProductCode = "0012345", ProductName = "Old phone", Imei = "350000000000001",
                VersionState = Old.TestSet.SoftwareUpdateVersionState.Latest, SoftwareVersionInfo = "1.0",
                Warranty = "Valid until 2014", Vid = "VID-OLD", AdditionalInfo = "old info", Created = new DateTime(2013, 1, 2)
            };
            old.ToCollection().Add(new Old.TestReport
            {
                Test = Old.TestType.Test.Camera, Mode = NokiaFinalTestApp.DeviceConnection.ModeSwitcherLogic.Mode.Flashing, Order = 3,
                Result = Old.TestReport.ResultType.Pass, Updated = new DateTime(2013, 1, 2, 10, 0, 0), Errors = new System.Collections.ObjectModel.Collection<Exception>()
            });
            string inReportPath = Path.Combine(this.logic.ReportPath, "old1.rcp");
            string localData = Path.Combine(this.folder, "local", "SeldeTec");
            Directory.CreateDirectory(localData);
            foreach (var file in new[] { inReportPath, Path.Combine(localData, "old2.rcp") })
            {
                using (var stream = File.Create(file))
                {
                    new BinaryFormatter().Serialize(stream, old);
                }
            }

            this.logic.RefreshTestReportPath(Path.Combine(this.folder, "missing"));
            Assert.Empty(this.logic.LoadReceipts("rcp"));
            Assert.True(File.Exists(Path.Combine(localData, "old2.rcp")));
            this.logic.RefreshTestReportPath(Path.Combine(this.folder, "reports"));
            var receipts = this.logic.LoadReceipts("rcp").OfType<TestSetReceipt>().ToList();
            Assert.Equal(2, receipts.Count);
            foreach (var receipt in receipts)
            {
                Assert.Equal("RM-821", receipt.ProductType);
                Assert.Equal(BaseDeviceInfo.SoftwareData.SoftwareState.UpToDate, receipt.Software.State);
                Assert.Equal(BaseDeviceInfo.WarrantyData.WarrantyState.Unknown, receipt.Warranty.State);
                Assert.Equal("Valid until 2014", receipt.Warranty.Exception.Message);
                Assert.Equal("VID-OLD", receipt.Vid.Number);
                Assert.Equal(ModeSwitcherLogic.Mode.Flash, receipt.Test(TestType.Test.Camera).Mode);
                Assert.Contains("Valid until 2014", receipt.ToString());
            }

            receipts[0].ExportToXmlSpreadSheet(Path.Combine(this.folder, "old.xml"));
            Assert.Contains("RM-821", File.ReadAllText(Path.Combine(this.folder, "old.xml")));
            Assert.False(File.Exists(Path.Combine(localData, "old2.rcp")));
            Assert.Equal("TestSet", XDocument.Load(inReportPath).Root.Name.LocalName);
            Assert.Equal("TestSet", XDocument.Load(Path.Combine(this.logic.ReportPath, "old2.rcp")).Root.Name.LocalName);
            Assert.Equal(2, this.logic.LoadReceipts("rcp").Count);
        }

        [Fact]
        public void ReceiptsExportToFilesAndTexts()
        {
            var receipt = this.logic.SaveTestSetResults(NewTestSet(), "rcp", this.warranty.Warranty, this.warranty.Vid);
            System.Threading.Thread.Sleep(20);
            var update = this.logic.SaveSwUpdateResults(this.NewSwUpdate(), "rcp", this.warranty.Warranty, this.warranty.Vid);
            string slk = Path.Combine(this.folder, "r.slk"), csv = Path.Combine(this.folder, "r.csv");
            string xml = Path.Combine(this.folder, "r.xml"), swXml = Path.Combine(this.folder, "sw.xml"), all = Path.Combine(this.folder, "all.xml");
            receipt.ExportToSlk(slk);
            receipt.ExportToCsv(csv);
            receipt.ExportToXmlSpreadSheet(xml);
            update.ExportToXmlSpreadSheet(swXml);
            using (var writer = XmlWriter.Create(all))
            {
                var receipts = new List<IStoredReceipt> { receipt, update };
                Exporter.BeginXmlSpreadSheet(writer);
                Exporter.WriteCompleteRowReport(writer, receipts);
                Exporter.EndXmlSpreadSheet(writer);
            }

            string slkText = File.ReadAllText(slk);
            Assert.StartsWith("ID;P", slkText);
            Assert.Contains("C;Y9;X2;K\"Display\"", slkText);
            Assert.Contains("C;Y9;X3;K\"Failed\"", slkText);
            Assert.Contains("C;Y5;X2;K\"Out of warranty\"", slkText);
            this.connectivity.SelectedDevice.GetWarranty().SetWarranty(WarrantyInfo.WarrantyStateType.Valid, null, "en-GB");
            this.logic.SaveTestSetResults(NewTestSet(), "rcp", this.warranty.Warranty, this.warranty.Vid).ExportToSlk(slk);
            Assert.Contains("C;Y5;X2;K\"Valid in this country\"", File.ReadAllText(slk));
            Assert.Contains("Your device has been updated from 1.5.0.100 to 2.1.0.200 (OS 10.0.14393.0).", receipt.SoftwareUpdateLocalized);
            Assert.Equal(receipt.ToString() + Environment.NewLine, File.ReadAllText(csv));
            Assert.Contains("1; Display; Failed; checked twice", receipt.ToString());
            Assert.Contains("2; Vibration; Passed; hums {low}", receipt.ToString());
            Assert.Contains("Warranty: Out of warranty", receipt.ToString());
            Assert.Contains("VID: Not valid: no VID", receipt.ToString());
            Assert.Contains("Software version: 1.5.0.100 (OS 8.10) (Out of date)", receipt.ToString());
            Assert.Contains("Your device has not been updated to 2.1.0.200 (OS 10.0.14393.0).", update.SoftwareUpdateLocalized);
            Assert.Contains("cable", update.SoftwareUpdateLocalized);
            Assert.Equal(receipt.Updated.ToString(System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat), receipt.LocalizedUpdated);
            foreach (var file in new[] { xml, swXml, all })
            {
                string text = XDocument.Load(file).ToString();
                Assert.Contains("351111111111111", text);
                Assert.Contains("RM-1045", text);
            }

            Assert.Contains("Dead pixels &amp; lines", XDocument.Load(all).ToString());
        }

        [Fact]
        public void FlashingHistoryKeepsTheLatestReportPerImei()
        {
            var first = new TestSet.Report();
            first["Imei"] = "111";
            var second = new TestSet.Report();
            second["Imei"] = "111";
            var other = new TestSet.Report();
            other["Imei"] = "222";
            this.logic.SaveFlashing(first);
            this.logic.SaveFlashing(other);
            this.logic.SaveFlashing(second);
            Assert.Same(second, this.logic.GetFlashingHistory("111"));
            Assert.Same(other, this.logic.GetFlashingHistory("222"));
            Assert.Null(this.logic.GetFlashingHistory("333"));
        }
    }
}
