/*
 * Wraps a test set as a stored receipt tied to a file name and renders it as plain text, a SYLK
 * sheet or an XML spreadsheet. Each export reads the same device fields, the test reports in order
 * and the summary text. The software update line comes from SoftwareUpdateLocalized, or "-" when
 * there is no updater report. Labels come from LocalizationManager, so the output follows the
 * language current at export time. FromReceiptsList picks these receipts out of a mixed list.
 */
using SeldeTec.DeviceReceipts.Extensions;
using SeldeTec.DeviceTests.Tests;
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using CommonLocalization;

namespace SeldeTec.DeviceReceipts.Model
{
    public class TestSetReceipt : TestSet, IStoredReceipt
    {
        /// <summary>
        /// Formatted again on each read with the current language's date-time pattern, so a
        /// language switch changes the result without rebuilding the receipt.
        /// </summary>
        public string LocalizedUpdated { get { return Updated.ToString(LocalizationManager.Instance().CurrentLanguage.DateTimeFormat); } }
        public string SoftwareUpdateLocalized
        {
            get
            {
                // Empty when there is no report, no "ToSwVerion" entry, or a "ProgrammingSuccess"
                // entry that is false; a missing "ProgrammingSuccess" entry counts as success, and
                // a non-boolean one makes the cast throw.
                if (SwUpdaterReport == null || 
                    !SwUpdaterReport.ContainsKey("ToSwVerion") ||
                    (SwUpdaterReport.ContainsKey("ProgrammingSuccess") &&
                    !(bool)SwUpdaterReport["ProgrammingSuccess"]))
                    return String.Empty;
                var fromAkVersion = GetSwUpdaterReportValue("FromAkVersion");
                var fromSwVersion = GetSwUpdaterReportValue("FromSwVerion");
                var toAkVersion = GetSwUpdaterReportValue("ToAkVersion");
                var toSwVersion = GetSwUpdaterReportValue("ToSwVerion");
                // The exports print "-" only for a null report, so a report rejected above shows
                // as an empty value.
                return SoftwareHelper.GetSoftwareUpdateLocalized(fromSwVersion, fromAkVersion, toSwVersion, toAkVersion, true);
            }
        }

        public string Filename { get; private set; }

        public TestSetReceipt(string filename, TestSet testSet)
            : base(testSet)
        {
            Filename = filename;
        }

        /// <summary>
        /// Keeps TestSetReceipt entries in input order and drops other receipt types and null
        /// entries; empty input gives an empty list.
        /// </summary>
        public static IList<TestSetReceipt> FromReceiptsList(IEnumerable<IStoredReceipt> reports)
        {
            var list = new List<TestSetReceipt>();
            foreach (var report in reports)
            {
                var testSetReceipt = report as TestSetReceipt;
                if (testSetReceipt != null)
                    list.Add(testSetReceipt);
            }
            return list;
        }

        /// <summary>
        /// StreamWriter creates or overwrites the file, and WriteLine adds one more line break
        /// after text that already ends with one.
        /// </summary>
        public void ExportToSlk(string filePath)
        {
            using (var stream = new StreamWriter(filePath))
            {
                stream.WriteLine(this.ToSlk());
            }
        }

        /// <summary>
        /// The file holds ToString's text, so its layout and "; " separators follow that method.
        /// </summary>
        public void ExportToCsv(string filePath)
        {
            using (var stream = new StreamWriter(filePath))
            {
                stream.WriteLine(this.ToString());
            }
        }

        public void ExportToXmlSpreadSheet(string filePath)
        {
            var xws = new XmlWriterSettings() { Indent = true };
            using (XmlWriter xw = XmlWriter.Create(filePath, xws))
            {
                Exporter.WriteHeader(xw);
                Exporter.WriteStyles(xw);

                // Four column widths are set here, which is why the value cells below merge two
                // more cells across to span columns two to four.
                Exporter.WriteSheet(xw,
                    LocalizationManager.GetTranslation("TestReport"),
                    new List<string> { "90", "150", "70", "500" });

                Exporter.WritePhoneInfo(xw, this);

                Exporter.WriteRow(xw, new List<Exporter.CellData>
                {
                    new Exporter.CellData
                    {
                        Value = LocalizationManager.GetTranslation("SoftwareUpdateTable"),
                        Style = "bold"
                    },
                    new Exporter.CellData
                    {
                        Value = SwUpdaterReport == null ? "-" : SoftwareUpdateLocalized,
                        MergeAcross = 2,
                    }
                });

                // An empty Row leaves a blank spacer row between the software line and the test
                // results.
                xw.WriteStartElement("Row");
                xw.WriteEndElement();

                Exporter.WriteTestsResults(xw, this);

                xw.WriteStartElement("Row");
                xw.WriteEndElement();

                // The summary cell spans three columns and three rows for longer text; a null
                // AdditionalInfo becomes an empty cell.
                Exporter.WriteRow(xw, new List<Exporter.CellData>
                {
                    new Exporter.CellData{ Value = LocalizationManager.GetTranslation("Summary"), Style = "bold"},
                    new Exporter.CellData{ Value = AdditionalInfo ?? String.Empty, MergeAcross = 2, MergeDown = 2 }
                });

                // Closes three elements still open at this point before the document is ended.
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndDocument();
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendLine(String.Format("{0} {1}", LocalizationManager.GetTranslation("DeviceType"), ProductType));
            builder.AppendLine(String.Format("{0} {1}", LocalizationManager.GetTranslation("DeviceProductCode"), ProductCode));
            builder.AppendLine(String.Format("{0} {1}", LocalizationManager.GetTranslation("DeviceImei"), Imei));
            // Here the translated text is itself the format string and Updated fills its {0}, so
            // the translation needs that placeholder and no stray braces.
            builder.AppendLine(String.Format(LocalizationManager.GetTranslation("ReceiptDate"), Updated));
            builder.AppendLine(String.Format("{0} {1}", LocalizationManager.GetTranslation("Warranty"), Warranty.ToLocalizedString()));
            builder.AppendLine(String.Format("{0} {1}", LocalizationManager.GetTranslation("VID"), Vid.ToLocalizedString()));
            builder.AppendLine(String.Format("{0} {1}", LocalizationManager.GetTranslation("DeviceSwVersion"), Software.ToLocalizedString()));
            builder.AppendLine(String.Format("{0} {1}", LocalizationManager.GetTranslation("SoftwareUpdate"), SwUpdaterReport == null ? "-" : SoftwareUpdateLocalized));
            builder.AppendLine(String.Format("{0}; {1}; {2}; {3}",
                LocalizationManager.GetTranslation("NumericalOrderTable"),
                LocalizationManager.GetTranslation("TestNameTable"),
                LocalizationManager.GetTranslation("StatusTable"),
                LocalizationManager.GetTranslation("CommentTable")));

            // Numbering starts at 1 and follows TestReports order; comments go in as they are,
            // without the line-break replacement the SLK export applies.
            int j = 1;
            foreach (var report in TestReports)
            {
                string str = String.Format("{0}; {1}; {2}; {3}", j, TestReport.DisplayName(report.Test), TestReport.DisplayResult(report.Result), report.Comment);
                builder.AppendLine(str);
                j++;
            }

            builder.AppendLine(String.Format("{0} {1}", LocalizationManager.GetTranslation("SummaryPrefix"), AdditionalInfo));
            return builder.ToString();
        }

        /// <summary>
        /// Replaces each Environment.NewLine with the character 0x1B followed by " :", so a
        /// multi-line value stays on one SYLK record line; other line-break forms are kept and null
        /// becomes an empty string.
        /// </summary>
        private static string NewLineInSlk(string value)
        {
            if (value == null)
                return String.Empty;
            return value.Replace(Environment.NewLine, String.Format("{0} :", (char)0x1B));
        }

        /// <summary>
        /// In SYLK, "ID;P" opens the file, each "C;Y&lt;row&gt;;X&lt;col&gt;;K&lt;value&gt;" record
        /// fills one cell, "F;W" sets column widths and "E" ends it. Rows 1 to 6 hold label and
        /// value pairs, row 7 stays blank and row 8 holds the table headings.
        /// </summary>
        private string ToSlk()
        {
            var builder = new StringBuilder();
            builder.AppendLine("ID;P");
            builder.AppendLine(String.Format("C;Y1;X1;K\"{0}\"", LocalizationManager.GetTranslation("TypeTable")));
            builder.AppendLine(String.Format("C;Y1;X2;K\"{0}\"", ProductType));
            builder.AppendLine(String.Format("C;Y2;X1;K\"{0}\"", LocalizationManager.GetTranslation("ProductCodeTable")));
            builder.AppendLine(String.Format("C;Y2;X2;K\"{0}\"", ProductCode));
            builder.AppendLine(String.Format("C;Y3;X1;K\"{0}\"", LocalizationManager.GetTranslation("ImeiTable")));
            builder.AppendLine(String.Format("C;Y3;X2;K\"{0}\"", Imei));
            builder.AppendLine(String.Format("C;Y4;X1;K\"{0}\"", LocalizationManager.GetTranslation("DateTable")));
            builder.AppendLine(String.Format("C;Y4;X2;K\"{0}\"", Updated));
            builder.AppendLine(String.Format("C;Y5;X1;K\"{0}\"", LocalizationManager.GetTranslation("WarrantyTable")));
            builder.AppendLine(String.Format("C;Y5;X2;K\"{0}\"", Warranty.ToLocalizedString()));
            builder.AppendLine(String.Format("C;Y6;X1;K\"{0}\"", LocalizationManager.GetTranslation("SoftwareUpdateTable")));
            builder.AppendLine(String.Format("C;Y6;X2;K\"{0}\"", SwUpdaterReport == null ? "-" : SoftwareUpdateLocalized));

            builder.AppendLine(String.Format("C;Y8;X1;K\"{0}\"", LocalizationManager.GetTranslation("NumericalOrderTable")));
            builder.AppendLine(String.Format("C;Y8;X2;K\"{0}\"", LocalizationManager.GetTranslation("TestNameTable")));
            builder.AppendLine(String.Format("C;Y8;X3;K\"{0}\"", LocalizationManager.GetTranslation("StatusTable")));
            builder.AppendLine(String.Format("C;Y8;X4;K\"{0}\"", LocalizationManager.GetTranslation("CommentTable")));

            // Test i goes to row i + 8, so the first test sits on row 9; its number is written
            // without quotes, as a numeric value.
            int i = 1;
            foreach (var report in TestReports)
            {
                builder.AppendLine(String.Format("C;Y{0};X1;K{1}", i + 8, i));
                builder.AppendLine(String.Format("C;Y{0};X2;K\"{1}\"", i + 8, TestReport.DisplayName(report.Test)));
                builder.AppendLine(String.Format("C;Y{0};X3;K\"{1}\"", i + 8, TestReport.DisplayResult(report.Result)));
                builder.AppendLine(String.Format("C;Y{0};X4;K\"{1}\"", i + 8, NewLineInSlk(report.Comment)));
                ++i;
            }

            // After the loop i is one past the test count, so i + 9 leaves one blank row: with 3
            // tests on rows 9 to 11, i is 4 and the summary lands on row 13.
            builder.AppendLine(String.Format("C;Y{0};X1;K\"{1}\"", i + 9, LocalizationManager.GetTranslation("Summary")));
            builder.AppendLine(String.Format("C;Y{0};X2;K\"{1}\"", i + 9, NewLineInSlk(AdditionalInfo)));

            // Each record sets width for a first-to-last column range, giving columns 1 to 4
            // widths of 15, 30, 10 and 50.
            builder.AppendLine(String.Format("F;W1 1 15"));
            builder.AppendLine(String.Format("F;W2 2 30"));
            builder.AppendLine(String.Format("F;W3 3 10"));
            builder.AppendLine(String.Format("F;W4 4 50"));
            builder.AppendLine(String.Format("E"));
            return builder.ToString();
        }
    }
}
