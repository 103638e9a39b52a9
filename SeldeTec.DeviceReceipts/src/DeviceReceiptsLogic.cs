/*
 * Saves device test-set and software-update results as files in a report folder, loads them back
 * as stored receipts, and keeps the latest flashing report per IMEI in memory. Saving builds a
 * timestamped file name, attaches VID and warranty data, and hands the object to Serializer.
 * Loading reads every matching file with Serializer and falls back to the old binary format, which
 * is converted and rewritten in the new format. ReportPath is set by the constructor and by
 * RefreshTestReportPath, and every save and every migration writes there, so it must point to the
 * wanted folder before those calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SeldeTec.DeviceConnection.Model;
using SeldeTec.DeviceReceipts.Model;
using SeldeTec.DeviceReceipts.Model.OldFormat;
using SeldeTec.DeviceTests.Tests;
using SeldeTec.Logics.Common;
using SeldeTec.Tracer;

namespace SeldeTec.DeviceReceipts
{
    using static DeviceConnection.WarrantyCheckLogic;
    using Report = DeviceTests.Tests.TestSet.Report;

    public class DeviceReceiptsLogic : ILogic, IDisposable
    {
        /// <summary>
        /// Shared by all instances and used only to read old-format reports in
        /// LoadOldFormatTestSetResults.
        /// </summary>
        private static readonly BinaryFormatter BinaryFormatter = new BinaryFormatter();
        /// <summary>
        /// Latest flashing report per IMEI, held only in memory by this instance; SaveFlashing
        /// keeps at most one entry per IMEI value.
        /// </summary>
        private readonly List<Report> flashingHistory = new List<Report>();

        public DeviceReceiptsLogic()
        {
            // Sets ReportPath to the default program-data folder, so saves and loads work without
            // an earlier RefreshTestReportPath call.
            RefreshTestReportPath();
        }

        public string ReportPath { get; private set; }

        /// <summary>
        /// Builds a name without extension from the current UTC time: the date, then the time with
        /// hundredths of a second, then the three device fields. Example: type "RM-1", code "C?2"
        /// and IMEI "35" give Report_yyyyMMdd_HHmmss_ff_RM1_C2_35 with real digits, because hyphens
        /// and question marks are removed from the whole name. Two calls for the same device within
        /// the same hundredth give the same name.
        /// </summary>
        public static string GetDefaultReportFilename(string productType, string productCode, string imei)
        {
            var now = DateTime.UtcNow;
            // Concatenation treats null as empty, so this branch is taken only when all three
            // values are null or empty. Any other mix keeps the empty fields, e.g.
            // Report_..._ff__C2_.
            if (string.IsNullOrEmpty(productType + productCode + imei))
            {
                return string.Format("Report_{0:yyyyMMdd}_{1:HHmmss_ff}", now, now);
            }

            return string.Format("Report_{0:yyyyMMdd}_{1:HHmmss_ff}_{2}_{3}_{4}", now, now, productType, productCode, imei).Replace("-", string.Empty).Replace("?", string.Empty);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Initialize()
        {
            // not used in this class.
        }

        /// <summary>
        /// Null or empty restores the default program-data folder; any other value is used as
        /// given, without checking that the folder exists. If it is missing, later loads from it
        /// return nothing and later saves throw.
        /// </summary>
        public void RefreshTestReportPath(string testReportPath = null)
        {
            if (string.IsNullOrEmpty(testReportPath))
            {
                ReportPath = FileSystemInfo.AppDataPath(FileSystemInfo.SpecialFolder.Progdata, true);
                return;
            }

            ReportPath = testReportPath;
        }

        /// <summary>
        /// Returns receipts from ReportPath first, then those from the old local-data folder if
        /// that folder exists. Loading old files also migrates them: each is rewritten into
        /// ReportPath under its own name and deleted from the old folder, so a later call finds it
        /// in ReportPath instead.
        /// </summary>
        public Collection<IStoredReceipt> LoadReceipts(string filesExtension)
        {
            var testSetReceipts = LoadTestSetsResults(ReportPath, filesExtension);
            var oldReportPath = FileSystemInfo.AppDataPath(FileSystemInfo.SpecialFolder.Localdata, false);

            if (Directory.Exists(oldReportPath))
            {
                var oldTestSetReceipts = LoadOldFormatTestSetsResults(oldReportPath, filesExtension);

                foreach (var oldReceipt in oldTestSetReceipts)
                {
                    testSetReceipts.Add(oldReceipt);
                }
            }

            return testSetReceipts;
        }

        /// <summary>
        /// A null testSet returns null and writes nothing. Otherwise the VID and warranty data are
        /// set on testSet itself before saving. The file named by GetDefaultReportFilename plus
        /// filesExtension is then created in ReportPath, replacing any file with the same name.
        /// </summary>
        public TestSetReceipt SaveTestSetResults(TestSet testSet, string filesExtension, WarrantyData warranty, VidData vid)
        {
            if (testSet == null)
            {
                return null;
            }

            testSet.Vid = new BaseDeviceInfo.VidData(vid);
            testSet.Warranty = new BaseDeviceInfo.WarrantyData(warranty);

            try
            {
                var reportFileName = string.Format("{0}.{1}", GetDefaultReportFilename(testSet.ProductType, testSet.ProductCode, testSet.Imei), filesExtension);
                Tracer<DeviceReceiptsLogic>.WriteInformation("Saving tests results to file: {0}", reportFileName);
                return SaveTestSetResults(testSet, ReportPath, reportFileName);
            }
            catch (Exception ex)
            {
                Tracer<DeviceReceiptsLogic>.WriteError(ex);
                // Errors are traced and then rethrown unchanged, so callers still get the
                // exception.
                throw;
            }
        }

        /// <summary>
        /// Takes the same steps as SaveTestSetResults, for a software-update result.
        /// softwareVersion is not checked for null; a null throws at the first assignment, before
        /// the try, so that error is not traced.
        /// </summary>
        public SwUpdateReceipt SaveSwUpdateResults(SwUpdate softwareVersion, string filesExtension, WarrantyData warranty, VidData vid)
        {
            softwareVersion.Vid = new BaseDeviceInfo.VidData(vid);
            softwareVersion.Warranty = new BaseDeviceInfo.WarrantyData(warranty);

            try
            {
                var reportFileName = string.Format("{0}.{1}", GetDefaultReportFilename(softwareVersion.ProductType, softwareVersion.ProductCode, softwareVersion.Imei), filesExtension);
                Tracer<DeviceReceiptsLogic>.WriteInformation("Saving tests results to file: {0}", reportFileName);
                return SaveSwUpdateResults(softwareVersion, ReportPath, reportFileName);
            }
            catch (Exception ex)
            {
                Tracer<DeviceReceiptsLogic>.WriteError(ex);
                throw;
            }
        }

        /// <summary>
        /// Replaces any stored report whose "Imei" entry matches this report's, so the list holds
        /// one report per IMEI, the one saved last.
        /// </summary>
        public void SaveFlashing(Report report)
        {
            RemoveFlashingHistory(report["Imei"].ToString());

            flashingHistory.Add(report);
        }

        /// <summary>
        /// Compares the "Imei" entry by exact, case-sensitive ordinal match and returns the first
        /// hit, or null when none matches.
        /// </summary>
        public Report GetFlashingHistory(string imei)
        {
            foreach (var flashing in flashingHistory)
            {
                if (string.CompareOrdinal(flashing["Imei"].ToString(), imei) == 0)
                {
                    return flashing;
                }
            }

            return null;
        }

        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one. The returned receipt
        /// pairs the full path with the same testSet object.
        /// </summary>
        private static TestSetReceipt SaveTestSetResults(TestSet testSet, string path, string reportFileName)
        {
            var filePath = Path.Combine(path, reportFileName);

            using (var stream = new FileStream(filePath, FileMode.Create))
            {
                Serializer.Serialize(stream, testSet);
            }

            return new TestSetReceipt(filePath, testSet);
        }

        private static SwUpdateReceipt SaveSwUpdateResults(SwUpdate softwareVersion, string path, string reportFileName)
        {
            var filePath = Path.Combine(path, reportFileName);

            using (var stream = new FileStream(filePath, FileMode.Create))
            {
                Serializer.Serialize(stream, softwareVersion);
            }

            return new SwUpdateReceipt(filePath, softwareVersion);
        }

        /// <summary>
        /// FileMode.Open throws if the file is gone. LoadTestSetsResults catches any exception from
        /// here and retries the file as old format.
        /// </summary>
        private static IStoredReceipt LoadReceipt(string file)
        {
            IStoredReceipt deserialized;
            using (var stream = new FileStream(file, FileMode.Open))
            {
                deserialized = Serializer.Deserialize(stream);
            }

            return deserialized;
        }

        private void Dispose(bool disposing)
        {
            // not used in this class.
        }

        private void RemoveFlashingHistory(string imei)
        {
            // Walks backwards so RemoveAt does not shift the indexes of entries not yet visited.
            for (var i = flashingHistory.Count - 1; i >= 0; i--)
            {
                if (string.CompareOrdinal(flashingHistory[i]["Imei"].ToString(), imei) == 0)
                {
                    flashingHistory.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns an empty collection when the folder is missing. Each file that fails to be read,
        /// converted or migrated is traced and left out, so one bad file does not stop the rest.
        /// </summary>
        private Collection<TestSetReceipt> LoadOldFormatTestSetsResults(string path, string filesExtension)
        {
            var items = new Collection<TestSetReceipt>();
            IEnumerable<string> files;

            try
            {
                files = Directory.EnumerateFiles(path, string.Format("*.{0}", filesExtension));
            }
            catch (DirectoryNotFoundException)
            {
                return items;
            }

            foreach (var file in files)
            {
                try
                {
                    var testSet = LoadOldFormatTestSetResults(file);
                    items.Add(new TestSetReceipt(file, testSet));
                }
                catch (Exception ex)
                {
                    Tracer<DeviceReceiptsLogic>.WriteError(ex, string.Format("Cannot load a file: {0}", file));
                }
            }

            return items;
        }

        /// <summary>
        /// Loads test set receipts from all reports in the path
        /// Method includes migration of old format report data to new format.
        /// Old format reports are removed and a saved in new format
        /// </summary>
        private Collection<IStoredReceipt> LoadTestSetsResults(string path, string filesExtension)
        {
            var items = new Collection<IStoredReceipt>();
            IEnumerable<string> files;

            try
            {
                files = Directory.EnumerateFiles(path, string.Format("*.{0}", filesExtension));
            }
            catch (DirectoryNotFoundException)
            {
                return items;
            }

            foreach (var file in files)
            {
                try
                {
                    // The new format is tried first; the old-format reader runs only after this
                    // throws.
                    var storedReceipt = LoadReceipt(file);
                    items.Add(storedReceipt);
                }
                catch (Exception ex)
                {
                    Tracer<DeviceReceiptsLogic>.WriteError(ex, string.Format("Cannot load a file: {0}", file));

                    // Old reports should also be readable so we try migration.
                    try
                    {
                        // Here path is ReportPath, so the migrated file is written back to the
                        // same path and kept, with its content replaced. The next load reads it in
                        // the new format.
                        var testSet = LoadOldFormatTestSetResults(file);
                        items.Add(new TestSetReceipt(file, testSet));
                    }
                    catch (Exception ex2)
                    {
                        // A file readable in neither format is traced and skipped, and it stays on
                        // disk.
                        Tracer<DeviceReceiptsLogic>.WriteError(ex2, string.Format("Cannot load a file (old format): {0}", file));
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Reads an old binary report and converts it with Converter.Convert. The result is saved
        /// into ReportPath under the old file's name, not a new timestamped one.
        /// </summary>
        private TestSet LoadOldFormatTestSetResults(string file)
        {
            TestSet deserialized;
            using (var stream = new FileStream(file, FileMode.Open))
            {
                var oldTestSet = (NokiaFinalTestApp.DeviceTests.Tests.TestSet)BinaryFormatter.Deserialize(stream);

                // The stream is closed when this using block ends, before the save below; this
                // matters when the save overwrites this same file.
                deserialized = Converter.Convert(oldTestSet);
            }

            // saving with default ReportPath first, so a failed save keeps the old file; the old
            // file is deleted unless the new one was written in its place
            var saved = SaveTestSetResults(deserialized, ReportPath, Path.GetFileName(file));
            // Full paths are compared ignoring case, so C:\R\a.rep and c:\r\A.rep count as the
            // same file, and it is not deleted.
            if (!string.Equals(Path.GetFullPath(saved.Filename), Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(file);
            }

            return deserialized;
        }
    }
}
