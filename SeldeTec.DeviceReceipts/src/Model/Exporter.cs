/*
 * Builds reports in the XML Spreadsheet format by writing elements straight to an XmlWriter, so
 * all state lives in the writer's stack of open elements. A caller first calls
 * BeginXmlSpreadSheet, which writes the Workbook root and the Styles block and leaves a Worksheet
 * and its Table open. It then writes rows with WritePhoneInfo, WriteTestsResults or
 * WriteCompleteRowReport, and finally calls EndXmlSpreadSheet to close Table, Worksheet and
 * Workbook. Every row goes through WriteRow, whose style names must match the IDs that WriteStyles
 * defines: wrap, bold, green and red.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using CommonLocalization;
using SeldeTec.DeviceConnection.Model;
using SeldeTec.DeviceReceipts.Extensions;
using SeldeTec.DeviceTests.Tests;
using SeldeTec.Logics.Common;

namespace SeldeTec.DeviceReceipts.Model
{
    /// <summary>
    /// Stateless helpers: each method assumes the writer sits at the element level that the
    /// required call order leaves it in.
    /// </summary>
    public static class Exporter
    {
        /// <summary>
        /// Describes one spreadsheet cell before WriteRow turns it into a Cell element. It is a
        /// struct, so a default instance has a null Value, a null Style and zero merges.
        /// </summary>
        public struct CellData
        {
            /// <summary>
            /// A boxed int is written with ss:Type "Number" and any other value as "String" from
            /// ToString(). A null value makes WriteRow skip the cell entirely.
            /// </summary>
            public object Value { get; set; }
            /// <summary>
            /// Must be one of the style IDs from WriteStyles. Null or empty falls back to "wrap" in
            /// WriteRow.
            /// </summary>
            public string Style { get; set; }
            /// <summary>
            /// Number of extra columns this cell spans to its right. At 0 no ss:MergeAcross
            /// attribute is written.
            /// </summary>
            public uint MergeAcross { get; set; }
            /// <summary>
            /// Number of extra rows this cell spans downward. At 0 no ss:MergeDown attribute is
            /// written.
            /// </summary>
            public uint MergeDown { get; set; }
        }

        /// <summary>
        /// Opens the Workbook root element and leaves it open. EndXmlSpreadSheet's last
        /// WriteEndElement closes it.
        /// </summary>
        public static void WriteHeader(XmlWriter writer)
        {
            writer.WriteStartDocument();
            // The raw processing instruction marks the file as a spreadsheet document so that it
            // opens in a spreadsheet application instead of a plain XML viewer.
            writer.WriteRaw("<?mso-application progid=\"Excel.Sheet\"?>");

            // Elements written later without an explicit namespace inherit this default namespace,
            // so Styles, Worksheet, Row and Cell all belong to the spreadsheet schema.
            writer.WriteStartElement("Workbook", "urn:schemas-microsoft-com:office:spreadsheet");
            writer.WriteAttributeString("xmlns", "o", null, "urn:schemas-microsoft-com:office:office");
            writer.WriteAttributeString("xmlns", "x", null, "urn:schemas-microsoft-com:office:excel");
            // Binds the "ss" prefix that every later attribute call passes as its prefix, such as
            // ss:ID and ss:StyleID.
            writer.WriteAttributeString("xmlns", "ss", null, "urn:schemas-microsoft-com:office:spreadsheet");
            writer.WriteAttributeString("xmlns", "html", null, "http://www.w3.org/TR/REC-html40");
        }

        /// <summary>
        /// Writes seven label/value rows for one device. The label is bold, and MergeAcross = 2
        /// makes each value span three columns. Rows come out in the order shown, and a null value
        /// leaves only the label in its row.
        /// </summary>
        public static void WritePhoneInfo(XmlWriter writer, BaseDeviceInfo receipt)
        {
            WriteRow(
                writer, new List<CellData>
                {
                    new CellData { Value = LocalizationManager.GetTranslation("TypeTable"), Style = "bold" },
                    new CellData { Value = receipt.ProductType, MergeAcross = 2 }
                });
            WriteRow(
                writer, new List<CellData>
                {
                    new CellData { Value = LocalizationManager.GetTranslation("ProductCodeTable"), Style = "bold" },
                    new CellData { Value = receipt.ProductCode, MergeAcross = 2 }
                });
            WriteRow(
                writer, new List<CellData>
                {
                    new CellData { Value = LocalizationManager.GetTranslation("SwVersionTable"), Style = "bold" },
                    new CellData { Value = receipt.Software.ToLocalizedString(), MergeAcross = 2 }
                });
            WriteRow(
                writer, new List<CellData>
                {
                    new CellData { Value = LocalizationManager.GetTranslation("ImeiTable"), Style = "bold" },
                    new CellData { Value = receipt.Imei, MergeAcross = 2 }
                });
            // The timestamp is formatted with the invariant culture, so the text stays the same
            // whatever the machine's locale is.
            WriteRow(
                writer, new List<CellData>
                {
                    new CellData { Value = LocalizationManager.GetTranslation("DateTable"), Style = "bold" },
                    new CellData
                    {
                        Value = receipt.Updated.ToString(CultureInfo.InvariantCulture),
                        MergeAcross = 2
                    }
                });
            WriteRow(
                writer, new List<CellData>
                {
                    new CellData { Value = LocalizationManager.GetTranslation("WarrantyTable"), Style = "bold" },
                    new CellData { Value = receipt.Warranty.ToLocalizedString(), MergeAcross = 2 }
                });
            WriteRow(
                writer, new List<CellData>
                {
                    new CellData { Value = LocalizationManager.GetTranslation("VIDTable"), Style = "bold" },
                    new CellData { Value = receipt.Vid.ToLocalizedString(), MergeAcross = 2 }
                });
        }

        /// <summary>
        /// After the header and styles, it declares one column width per spreadsheet column, then
        /// leaves Worksheet and Table open for rows. With three values in TestType.Test there are 9
        /// fixed columns plus 3 × 2 plus 1, giving 16 Column elements.
        /// </summary>
        public static void BeginXmlSpreadSheet(XmlWriter writer)
        {
            WriteHeader(writer);
            WriteStyles(writer);
            // The nine fixed widths match the nine fixed header cells in WriteMultiReportHeader,
            // from the row number through the software update column.
            var columns = new List<string> { "30", "60", "60", "140", "115", "75", "100", "120", "140" };

            var values = Enum.GetValues(typeof (TestType.Test));

            // Two columns per possible test, for result and comment, are reserved from the full
            // enum, not from the tests actually present, so the width list can be longer than the
            // row.
            foreach (var value in values)
            {
                columns.Add("50");
                columns.Add("120");
            }
            // Width for the trailing summary column.
            columns.Add("120");

            const string sheetName = "TestReport";

            // The sheet title is the translation of "TestReport" and goes through WriteSheet's
            // bracket handling.
            WriteSheet(writer, LocalizationManager.GetTranslation(sheetName), columns);
        }

        /// <summary>
        /// Writes the header row for the multi-receipt report. Its column layout must match the
        /// data rows that WriteCompleteRowReport writes for the same types list.
        /// </summary>
        private static void WriteMultiReportHeader(XmlWriter writer, List<TestType.Test> types)
        {
            var data = new List<CellData>();
            data.AddRange(
                new[]
                {
                    new CellData {Value = LocalizationManager.GetTranslation("NumericalOrderTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("TypeTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("ProductCodeTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("SwVersionTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("ImeiTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("DateTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("WarrantyTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("VIDTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("SoftwareUpdateTable"), Style = "bold"}
                });

            // Each test gets two header cells, its display name and "name, comment", which pair
            // with the result and comment cells written per receipt.
            foreach (var type in types)
            {
                var displayName = TestReport.DisplayName(type);
                data.Add(new CellData {Value = displayName, Style = "bold"});
                data.Add(
                    new CellData
                    {
                        Value = string.Format("{0}, {1}", displayName, LocalizationManager.GetTranslation("TestComment")),
                        Style = "bold"
                    }
                    );
            }

            // The summary header appears only when there is at least one test, mirroring the
            // AdditionalInfo cell that WriteCompleteRowReport adds under the same condition.
            if (types.Count > 0)
            {
                data.Add(new CellData {Value = LocalizationManager.GetTranslation("Summary"), Style = "bold"});
            }

            WriteRow(writer, data);
        }

        /// <summary>
        /// Closes, in order, the Table and Worksheet opened by WriteSheet and the Workbook opened
        /// by WriteHeader. Styles was already closed inside WriteStyles, so three closes are
        /// exactly what BeginXmlSpreadSheet leaves open.
        /// </summary>
        public static void EndXmlSpreadSheet(XmlWriter writer)
        {
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes one header row and then one row per receipt, numbering rows from 1. Every receipt
        /// gets a result/comment pair for each test that any receipt in the list holds, so all rows
        /// have the same columns.
        /// </summary>
        public static void WriteCompleteRowReport(XmlWriter writer, List<IStoredReceipt> receipts)
        {
            // The test list is computed once and shared by the header and every row, so their
            // column orders agree.
            var allTests = GetCommonTests(receipts);
            WriteMultiReportHeader(writer, allTests);
            var rowNumber = 1;
            foreach (var set in receipts)
            {
                var data = new List<CellData>();
                data.AddRange(
                    new[]
                    {
                        new CellData {Value = rowNumber++},
                        new CellData {Value = set.ProductType},
                        new CellData {Value = set.ProductCode},
                        new CellData {Value = set.Software.ToLocalizedString()},
                        new CellData {Value = set.Imei},
                        new CellData {Value = set.Updated.ToString(CultureInfo.InvariantCulture)},
                        new CellData {Value = set.Warranty.ToLocalizedString()},
                        new CellData {Value = set.Vid.ToLocalizedString()},
                        new CellData {Value = set.SoftwareUpdateLocalized}
                    });
                // Receipts that are not TestSetReceipt carry no test results, and every test
                // column for them falls through to the NA branch.
                var setDetails = set as TestSetReceipt;
                foreach (var test in allTests)
                {
                    var singleTest = setDetails != null ? setDetails.Test(test) : null;
                    if (singleTest != null)
                    {
                        // Pass shows in green, NotExecuted shows the translated "NotExecuted" text
                        // in bold, and every other result shows its display text in red.
                        data.Add(
                            new CellData
                            {
                                Value = singleTest.Result == TestReport.ResultType.NotExecuted
                                    ? LocalizationManager.GetTranslation("NotExecuted")
                                    : TestReport.DisplayResult(singleTest.Result),
                                Style = singleTest.Result == TestReport.ResultType.Pass
                                    ? "green"
                                    : singleTest.Result == TestReport.ResultType.NotExecuted ? "bold" : "red"
                            });

                        data.Add(new CellData {Value = singleTest.Comment});
                    }
                    else
                    {
                        // Filler pair for a test this receipt lacks, so later cells stay under the
                        // right headers.
                        data.Add(
                            new CellData
                            {
                                Value = LocalizationManager.GetTranslation("NA"),
                                Style = "bold"
                            });
                        data.Add(new CellData {Value = LocalizationManager.GetTranslation("NA")});
                    }
                }

                // Matches the conditional Summary header in WriteMultiReportHeader.
                if (allTests.Count > 0)
                {
                    data.Add(new CellData {Value = set.AdditionalInfo});
                }

                WriteRow(writer, data);
            }
        }

        /// <summary>
        /// Returns every distinct test type found in any TestSetReceipt in the list, not only those
        /// shared by all of them. Other receipt types add nothing, and an empty input yields an
        /// empty list.
        /// </summary>
        public static List<TestType.Test> GetCommonTests(IEnumerable<IStoredReceipt> list)
        {
            var query = list.SelectMany(
                set =>
                {
                    var receipt = set as TestSetReceipt;
                    return receipt != null
                        ? (IEnumerable<TestReport>)receipt.ToCollection()
                        : new Collection<TestReport>();
                })
                .Select(test => test.Test)
                .Distinct();

            return query.ToList();
        }

        /// <summary>
        /// Defines the four styles that cells refer to by ID. All of them wrap text and align to
        /// the top; "bold" adds a bold font, and "green" and "red" add a bold coloured font.
        /// </summary>
        public static void WriteStyles(XmlWriter writer)
        {
            writer.WriteStartElement("Styles");

            writer.WriteStartElement("Style"); // wrapped
            writer.WriteAttributeString("ss", "ID", null, "wrap");
            writer.WriteStartElement("Alignment");
            writer.WriteAttributeString("ss", "WrapText", null, "1");
            writer.WriteAttributeString("ss", "Vertical", null, "Top");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("Style"); // bold
            writer.WriteAttributeString("ss", "ID", null, "bold");
            writer.WriteStartElement("Alignment");
            writer.WriteAttributeString("ss", "WrapText", null, "1");
            writer.WriteAttributeString("ss", "Vertical", null, "Top");
            writer.WriteEndElement();
            writer.WriteStartElement("Font");
            writer.WriteAttributeString("ss", "Bold", null, "1");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("Style"); // pass
            writer.WriteAttributeString("ss", "ID", null, "green");
            writer.WriteStartElement("Alignment");
            writer.WriteAttributeString("ss", "WrapText", null, "1");
            writer.WriteAttributeString("ss", "Vertical", null, "Top");
            writer.WriteEndElement();
            writer.WriteStartElement("Font");
            writer.WriteAttributeString("ss", "Bold", null, "1");
            writer.WriteAttributeString("ss", "Color", null, "#008800");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("Style"); // fail
            writer.WriteAttributeString("ss", "ID", null, "red");
            writer.WriteStartElement("Alignment");
            writer.WriteAttributeString("ss", "WrapText", null, "1");
            writer.WriteAttributeString("ss", "Vertical", null, "Top");
            writer.WriteEndElement();
            writer.WriteStartElement("Font");
            writer.WriteAttributeString("ss", "Bold", null, "1");
            writer.WriteAttributeString("ss", "Color", null, "#FF0000");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Opens a Worksheet with the given name and its Table, and writes one Column per width
        /// string. Both elements stay open for rows, and the Column elements have to come before
        /// any Row.
        /// </summary>
        public static void WriteSheet(XmlWriter writer, string name, List<string> columns)
        {
            // The name goes through NotAllowedChars.Remove for '[' and then for ']' before it is
            // used as ss:Name.
            name = NotAllowedChars.Remove(name, '[');
            name = NotAllowedChars.Remove(name, ']');
            writer.WriteStartElement("Worksheet");
            writer.WriteAttributeString("ss", "Name", null, name);
            writer.WriteStartElement("Table");

            for (var i = 0; i < columns.Count; i++)
            {
                writer.WriteStartElement("Column");
                writer.WriteAttributeString("ss", "Width", null, columns[i]);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes a four-column table for a single test set: a bold header row, then one row per
        /// test numbered from 1, with the same colour rule for results as WriteCompleteRowReport.
        /// </summary>
        public static void WriteTestsResults(XmlWriter writer, TestSet testSet)
        {
            WriteRow(
                writer, new List<CellData>
                {
                    new CellData {Value = LocalizationManager.GetTranslation("NumericalOrderTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("TestNameTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("StatusTable"), Style = "bold"},
                    new CellData {Value = LocalizationManager.GetTranslation("CommentTable"), Style = "bold"}
                });

            var rowNumber = 1;
            foreach (var test in testSet.ToCollection())
            {
                WriteRow(
                    writer, new List<CellData>
                    {
                        new CellData {Value = rowNumber++, Style = "bold"},
                        new CellData {Value = TestReport.DisplayName(test.Test)},
                        new CellData
                        {
                            Value = test.Result == TestReport.ResultType.NotExecuted
                                ? LocalizationManager.GetTranslation("NotExecuted")
                                : TestReport.DisplayResult(test.Result),
                            Style = test.Result == TestReport.ResultType.Pass
                                ? "green"
                                : test.Result == TestReport.ResultType.NotExecuted ? "bold" : "red"
                        },
                        new CellData {Value = test.Comment}
                    });
            }
        }

        /// <summary>
        /// Writes one Row with a Cell per non-null value. Cells carry no ss:Index, so after a
        /// skipped null value the following cells take the next free column.
        /// </summary>
        public static void WriteRow(XmlWriter writer, IEnumerable<CellData> cells)
        {
            writer.WriteStartElement("Row");
            foreach (var cell in cells)
            {
                if (cell.Value == null)
                {
                    continue;
                }
                writer.WriteStartElement("Cell");

                // An empty or missing Style falls back to "wrap", so every written cell has a
                // StyleID that WriteStyles defines.
                writer.WriteAttributeString("ss", "StyleID", null, String.IsNullOrEmpty(cell.Style) ? "wrap" : cell.Style);
                if (cell.MergeAcross > 0)
                {
                    writer.WriteAttributeString("ss", "MergeAcross", null,
                        cell.MergeAcross.ToString(CultureInfo.InvariantCulture));
                }
                if (cell.MergeDown > 0)
                {
                    writer.WriteAttributeString("ss", "MergeDown", null,
                        cell.MergeDown.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteStartElement("Data");

                // Only a boxed int is typed as Number; other numeric types such as long or double
                // are written as strings.
                writer.WriteAttributeString("ss", "Type", null, (cell.Value is int) ? "Number" : "String");

                // Only "\r\n" is a line break here; a lone "\n" stays in the text and goes through
                // the single WriteString below. For "a\r\nb" the output is the text "a", a CDATA
                // section holding "\n", then the text "b".
                var parts = cell.Value.ToString().Split(new[] {"\r\n"}, StringSplitOptions.None);
                if (parts.GetLength(0) > 1)
                {
                    for (var index = 0; index < parts.GetLength(0); index++)
                    {
                        var part = parts[index];
                        writer.WriteString(part);
                        if (index < parts.GetLength(0) - 1)
                        {
                            writer.WriteCData("\n");
                        }
                    }
                }
                else
                {
                    writer.WriteString(cell.Value.ToString());
                }

                // Closes Data, and the next line closes Cell.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
    }
}
