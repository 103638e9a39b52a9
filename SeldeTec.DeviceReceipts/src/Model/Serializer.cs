/*
 * Writes device receipts, either a test set or a software update, as UTF-8 XML with one element
 * per line, and rebuilds them from a file stream. Both Serialize overloads write a root element
 * and then call shared writers for software, warranty, VID, report and exception data. Every line
 * passes through one of two WriteLine overloads, and the one that takes an argument HTML-encodes
 * it before formatting. Deserialize loads the whole file into an XmlDocument and picks a reader by
 * the root element's name. The readers pull single values by XPath through a helper that throws
 * when an element is missing. Exceptions are stored as a type name plus reflected property values,
 * rebuilt by reflection, and each result is wrapped in a receipt that keeps the source file name.
 */
namespace SeldeTec.DeviceReceipts.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using SeldeTec.DeviceConnection;
    using SeldeTec.DeviceConnection.Model;
    using SeldeTec.DeviceTests.Tests;
    using SeldeTec.DeviceTests.Tests.Base;

    /// <summary>
    /// Handles serialization and deserialization of receipts.
    /// </summary>
    internal static class Serializer
    {
        /// <summary>
        /// Serializes testset to given stream.
        /// </summary>
        /// <param name="stream">Result stream.</param>
        /// <param name="testSet">Testset to serialize.</param>
        public static void Serialize(Stream stream, TestSet testSet)
        {
            // TestSet
            // Imei
            // ProductType
            // ProductCode
            // Software
            // State
            // AkVersion
            // Version
            // Warranty
            // State
            // Vid
            // State
            // Number
            // SwUpdaterReport
            // Property
            // Value (object type: Time (DateTime), IsAutomatedTest (bool)
            // AdditionalInfo
            // TestReports
            // Test
            // Test
            // Mode
            // Updated
            // Result
            // Exception (type name)
            // AdditionalInfo (info)
            WriteLine(stream, @"<?xml version=""1.0"" encoding=""utf-8"" ?>");
            // The root name TestSet is what Deserialize checks to send the file to
            // DeserializeTestSet. Element order inside it does not matter on read, because every
            // value is found by XPath name.
            WriteLine(stream, @"<TestSet>");
            // Scalar fields use the formatting overload, so a value such as A&B is written as
            // A&amp;B and a null property becomes an empty element.
            WriteLine(stream, @"<Imei>{0}</Imei>", testSet.Imei);
            WriteLine(stream, @"<ProductType>{0}</ProductType>", testSet.ProductType);
            WriteLine(stream, @"<ProductCode>{0}</ProductCode>", testSet.ProductCode);
            WriteLine(stream, @"<ProductName>{0}</ProductName>", testSet.ProductName);
            WriteSoftware(stream, testSet.Software);
            WriteWarranty(stream, testSet.Warranty);
            WriteVid(stream, testSet.Vid);
            // Written even when the report is null; the resulting empty element reads back as a
            // null report.
            WriteSwUpdaterReport(stream, testSet.SwUpdaterReport);
            WriteLine(stream, @"<AdditionalInfo>{0}</AdditionalInfo>", testSet.AdditionalInfo);
            // The round-trip "o" format keeps date, time and kind so that DateTime.Parse in the
            // reader restores the value. This line uses the plain overload, so the formatted text
            // is not encoded a second time.
            WriteLine(stream, string.Format(@"<Created>{0:o}</Created>", testSet.Created));
            // Each item from ToCollection becomes one TestReport element, and DeserializeTestSet
            // later feeds each one back through AddTest.
            WriteTestReports(stream, testSet.ToCollection());
            WriteLine(stream, @"</TestSet>");
        }

        /// <summary>
        /// Serializes software update to given stream.
        /// </summary>
        /// <param name="stream">Result stream.</param>
        /// <param name="softwareUpdate">Software update to serialize.</param>
        public static void Serialize(Stream stream, SwUpdate softwareUpdate)
        {
            WriteLine(stream, @"<?xml version=""1.0"" encoding=""utf-8"" ?>");
            // The root name SwUpdate sends the file to DeserializeSwUpdate when it is loaded.
            WriteLine(stream, @"<SwUpdate>");
            WriteLine(stream, @"<Imei>{0}</Imei>", softwareUpdate.Imei);
            WriteLine(stream, @"<ProductType>{0}</ProductType>", softwareUpdate.ProductType);
            WriteLine(stream, @"<ProductCode>{0}</ProductCode>", softwareUpdate.ProductCode);
            WriteLine(stream, @"<ProductName>{0}</ProductName>", softwareUpdate.ProductName);
            WriteSoftware(stream, softwareUpdate.Software);
            // The software writer is reused with the element name Update, so both versions share
            // the Version, AkVersion and State layout.
            WriteSoftware(stream, softwareUpdate.Update, "Update");
            WriteWarranty(stream, softwareUpdate.Warranty);
            WriteVid(stream, softwareUpdate.Vid);
            WriteLine(stream, @"<AdditionalInfo>{0}</AdditionalInfo>", softwareUpdate.AdditionalInfo);
            WriteLine(stream, string.Format(@"<Created>{0:o}</Created>", softwareUpdate.Created));
            WriteLine(stream, string.Format(@"<Updated>{0:o}</Updated>", softwareUpdate.Updated));
            // A bool formats as True or False, which bool.Parse accepts when the receipt is read
            // back.
            WriteLine(stream, string.Format(@"<Passed>{0}</Passed>", softwareUpdate.Passed));
            WriteLine(stream, string.Format(@"<Cancelled>{0}</Cancelled>", softwareUpdate.Cancelled));
            // A null Exception still writes an empty Exception element, and the reader turns an
            // element with no children back into null.
            WriteException(stream, softwareUpdate.Exception);
            WriteLine(stream, @"</SwUpdate>");
        }

        /// <summary>
        /// Writes software data.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="software">Software data to serialize.</param>
        /// <param name="key">Element name.</param>
        private static void WriteSoftware(Stream stream, BaseDeviceInfo.SoftwareData software, string key = "Software")
        {
            // The key is inserted unencoded as the element name, so it has to be a valid XML name;
            // the two keys used are Software and Update.
            WriteLine(stream, @"<{0}>", key);
            WriteLine(stream, @"<Version>{0}</Version>", software.Version);
            WriteLine(stream, @"<AkVersion>{0}</AkVersion>", software.AkVersion);
            // State is written by its enum name, which DeserializeSoftware parses back with
            // Enum.Parse.
            WriteLine(stream, @"<State>{0}</State>", software.State);
            WriteLine(stream, @"</{0}>", key);
        }

        /// <summary>
        /// Writes warranty data.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="warranty">Warranty data to serialize.</param>
        private static void WriteWarranty(Stream stream, BaseDeviceInfo.WarrantyData warranty)
        {
            WriteLine(stream, @"<Warranty>");
            WriteLine(stream, @"<State>{0}</State>", warranty.State);
            // Warranty always gets an Exception child, possibly empty, because DeserializeWarranty
            // selects that child without a null check.
            WriteException(stream, warranty.Exception);
            WriteLine(stream, @"</Warranty>");
        }

        /// <summary>
        /// Writes VID data.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="vid">VID data to serialize.</param>
        private static void WriteVid(Stream stream, BaseDeviceInfo.VidData vid)
        {
            WriteLine(stream, @"<Vid>");
            WriteLine(stream, @"<State>{0}</State>", vid.State);
            WriteLine(stream, @"<Number>{0}</Number>", vid.Number);
            WriteException(stream, vid.Exception);
            WriteLine(stream, @"</Vid>");
        }

        /// <summary>
        /// Writes testset report.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="report">Report to serialize.</param>
        private static void WriteSwUpdaterReport(Stream stream, TestSet.Report report)
        {
            WriteLine(stream, @"<SwUpdaterReport>");
            // A null report leaves the element empty, and DeserializeSwUpdaterReport maps an
            // element without children back to null.
            if (report != null)
            {
                foreach (string key in report.Keys)
                {
                    // Each key becomes the element name itself. DateTime values get the round-trip
                    // format so the reader's DateTime.TryParse recognises them, and every other
                    // value is written with ToString.
                    var value = report[key];
                    if (value is DateTime)
                    {
                        WriteLine(stream, string.Format(@"<{0}>{1:o}</{0}>", key, value));
                    }
                    else
                    {
                        // On read the text is tried as a bool first, then as a DateTime, and is
                        // otherwise kept as a string, so a string value of True comes back as a
                        // bool.
                        WriteLine(stream, string.Format(@"<{0}>{1}</{0}>", key, value));
                    }
                }
            }
            
            WriteLine(stream, @"</SwUpdaterReport>");
        }

        /// <summary>
        /// Writes test set test reports.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="testReports">Test reports to serialize.</param>
        private static void WriteTestReports(Stream stream, IEnumerable<TestReport> testReports)
        {
            WriteLine(stream, @"<TestReports>");
            // A null sequence writes an empty TestReports element.
            if (testReports != null)
            {
                foreach (TestReport testReport in testReports)
                {
                    WriteTestReport(stream, testReport);
                }
            }

            WriteLine(stream, @"</TestReports>");
        }

        /// <summary>
        /// Writes single test report.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="testReport">Test report to serialize.</param>
        private static void WriteTestReport(Stream stream, TestReport testReport)
        {
            WriteLine(stream, @"<TestReport>");
            WriteLine(stream, @"<Argument>{0}</Argument>", testReport.Argument);
            WriteLine(stream, @"<Order>{0}</Order>", testReport.Order);
            // Test, Mode and Result are written by enum name to match the Enum.Parse calls in
            // DeserializeTestSetResults, and Order must be text that int.Parse accepts.
            WriteLine(stream, @"<Test>{0}</Test>", testReport.Test);
            WriteLine(stream, @"<Mode>{0}</Mode>", testReport.Mode);
            // Errors and AdditionalInfo are nested lists that may be empty but are always written,
            // because the reader needs the Errors element to exist.
            WriteErrors(stream, testReport.Errors);
            WriteAdditionalInfo(stream, testReport.AdditionalInfo);
            WriteLine(stream, @"<Result>{0}</Result>", testReport.Result);
            // Uses the round-trip format, which DateTime.Parse reads back when the report is
            // loaded.
            WriteLine(stream, string.Format(@"<Updated>{0:o}</Updated>", testReport.Updated));
            WriteLine(stream, @"<IsAutomatedTest>{0}</IsAutomatedTest>", testReport.IsAutomatedTest);
            WriteLine(stream, @"</TestReport>");
        }

        /// <summary>
        /// Writes test info to target stream.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="additionalInfo">Test info to serialize.</param>
        private static void WriteAdditionalInfo(Stream stream, IEnumerable<string> additionalInfo)
        {
            WriteLine(stream, @"<AdditionalInfo>");
            if (additionalInfo != null)
            {
                foreach (string info in additionalInfo)
                {
                    // Each entry is encoded on its own, so every string becomes one Info element
                    // and the reader restores them in the same order.
                    WriteLine(stream, @"<Info>{0}</Info>", info);
                }
            }

            WriteLine(stream, @"</AdditionalInfo>");
        }

        /// <summary>
        /// Writes errors to target stream.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="exceptions">Exceptions to serialize.</param>
        private static void WriteErrors(Stream stream, IEnumerable<Exception> exceptions)
        {
            WriteLine(stream, @"<Errors>");
            if (exceptions != null)
            {
                foreach (Exception e in exceptions)
                {
                    // Null entries produce empty Exception elements, which DeserializeErrors
                    // drops, so the list read back can be shorter than the one written.
                    WriteException(stream, e);
                }
            }

            WriteLine(stream, @"</Errors>");
        }

        /// <summary>
        /// Writes single exception to target stream.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="exception">Exception to serialize.</param>
        /// <param name="innerException">Indicates if this exception is inner exception.</param>
        private static void WriteException(Stream stream, Exception exception, bool innerException = false)
        {
            // The same routine writes nested inner exceptions. Only the wrapping element name
            // differs, which lets an inner exception sit inside its parent's Properties block.
            string element = innerException ? @"InnerException" : @"Exception";
            WriteLine(stream, string.Format(@"<{0}>", element));
            if (exception != null)
            {
                // Name holds the full type name only. Assembly holds the assembly-qualified name,
                // which is the one the reader passes to Type.GetType.
                WriteLine(stream, @"<Name>{0}</Name>", exception.GetType().FullName);
                WriteLine(stream, @"<Assembly>{0}</Assembly>", exception.GetType().AssemblyQualifiedName);
                
                // exception properties
                WriteLine(stream, @"<Properties>");
                // Every public instance property of the runtime type is written as an element
                // named after the property, including properties declared on derived types.
                foreach (PropertyInfo property in exception.GetType().GetProperties())
                {
                    // InnerException is written as a nested exception element instead of as text.
                    // The recursion stops at an exception whose InnerException is null, which
                    // writes an empty element.
                    if (string.CompareOrdinal(property.Name, "InnerException") == 0)
                    {
                        WriteException(stream, exception.InnerException, innerException: true);
                        continue;
                    }
                    
                    object value = property.GetValue(exception);
                    // Other values are flattened to encoded ToString text, so a property comes
                    // back only if ConvertToObject handles its type.
                    string innerText = value == null ? string.Empty : WebUtility.HtmlEncode(value.ToString());
                    WriteLine(stream, string.Format(@"<{0}>{1}</{0}>", property.Name, innerText));
                }

                WriteLine(stream, @"</Properties>");
            }

            // The closing tag always matches the opening one, so the element is written even when
            // nothing goes inside it.
            WriteLine(stream, string.Format(@"</{0}>", element));
        }

        /// <summary>
        /// Writes given value to target stream.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="value">Value to write.</param>
        private static void WriteLine(Stream stream, string value)
        {
            // GetBytes never emits the UTF-8 preamble, so no byte order mark appears between lines
            // even though the encoder is created with it enabled.
            var encoder = new UTF8Encoding(true);
            // Every call ends with Environment.NewLine, so each element sits on its own line.
            byte[] text = encoder.GetBytes(value + Environment.NewLine);
            // The stream is neither flushed nor closed here, so the caller stays responsible for
            // it.
            stream.Write(text, 0, text.Length);
        }

        /// <summary>
        /// Writes given value encoding html symbols to target stream.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        /// <param name="value">Value to write.</param>
        /// <param name="arg">Value to write.</param>
        private static void WriteLine(Stream stream, string value, object arg)
        {
            // Only the argument is encoded; the format string is used as it is. With the format
            // <Imei>{0}</Imei> and the argument 12<3, the written line is <Imei>12&lt;3</Imei>.
            string encoded = arg == null ? string.Empty : WebUtility.HtmlEncode(arg.ToString());
            var encoder = new UTF8Encoding(true);
            // Because value acts as a format string, any literal brace in it would have to be
            // doubled.
            byte[] text = encoder.GetBytes(string.Format(value + Environment.NewLine, encoded));
            stream.Write(text, 0, text.Length);
        }

        /// <summary>
        /// Deserializes a single receipt from given stream.
        /// </summary>
        /// <param name="stream">Stream containing a receipt.</param>
        /// <returns>Deserialized receipt.</returns>
        public static IStoredReceipt Deserialize(FileStream stream)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null; // Resolving a DTD may cause an XmlException to be thrown, possibly in response to a DoS attack.
            // Load reads the whole stream, so malformed XML throws before the root element is
            // checked.
            doc.Load(stream);
            // The root element name picks the reader; the two names accepted match what the
            // Serialize overloads write.
            if (string.CompareOrdinal(doc.DocumentElement.Name, "TestSet") == 0)
            {
                return DeserializeTestSet(doc, stream.Name);
            }

            if (string.CompareOrdinal(doc.DocumentElement.Name, "SwUpdate") == 0)
            {
                return DeserializeSwUpdate(doc, stream.Name);    
            }
            
            // Any other root element is rejected, with the file name attached to the exception.
            throw new FileLoadException("Wrong format", stream.Name);
        }

        /// <summary>
        /// Deserializes a single TestSet.
        /// </summary>
        /// <param name="doc">XML doc to deserialize receipt from.</param>
        /// <param name="filename">Name of the file in which the TestSet will be stored.</param>
        /// <returns>Deserialized TestSet.</returns>
        private static TestSetReceipt DeserializeTestSet(XmlDocument doc, string filename)
        {
            // Each Deserialize call throws NullReferenceException when its element is missing, so
            // all of these fields are required.
            string imei = Deserialize(doc, "/TestSet/Imei");
            string productType = Deserialize(doc, "/TestSet/ProductType");
            string productCode = Deserialize(doc, "/TestSet/ProductCode");
            string productName = Deserialize(doc, "/TestSet/ProductName");
            BaseDeviceInfo.SoftwareData software = DeserializeSoftware(doc.SelectSingleNode("/TestSet/Software"));
            // The SwUpdaterReport element must exist; its children become the report, or the
            // report is null when it has none.
            TestSet.Report report = DeserializeSwUpdaterReport(doc.SelectSingleNode("/TestSet/SwUpdaterReport"));
            // Warranty and Vid are assigned after construction. A missing Vid element is
            // tolerated, but a missing Warranty element is not.
            var testSet = new TestSet(productType, productCode, productName, imei, software, report)
            {
                Warranty = DeserializeWarranty(doc.SelectSingleNode("/TestSet/Warranty")),
                Vid = DeserializeVid(doc.SelectSingleNode("/TestSet/Vid")),
                AdditionalInfo = Deserialize(doc, "/TestSet/AdditionalInfo"),
                Created = DateTime.Parse(Deserialize(doc, "/TestSet/Created"))
            };
            // Test reports are read last and appended one at a time through AddTest.
            // DeserializeTestSetResults returns null when TestReports is absent, so that element
            // is needed here.
            IEnumerable<TestReport> testReports = DeserializeTestSetResults(doc.SelectSingleNode("/TestSet/TestReports"));
            foreach (TestReport testResult in testReports)
            {
                testSet.AddTest(testResult);
            }

            // Wraps the rebuilt test set together with the name of the file it was read from.
            return new TestSetReceipt(filename, testSet);
        }

        /// <summary>
        /// Deserializes a single SwUpdate.
        /// </summary>
        /// <param name="doc">XML doc to deserialize receipt from.</param>
        /// <param name="filename">Name of the file in which the TestSet will be stored.</param>
        /// <returns>Deserialized TestSet.</returns>
        private static SwUpdateReceipt DeserializeSwUpdate(XmlDocument doc, string filename)
        {
            string imei = Deserialize(doc, "/SwUpdate/Imei");
            string productType = Deserialize(doc, "/SwUpdate/ProductType");
            string productCode = Deserialize(doc, "/SwUpdate/ProductCode");
            string productName = Deserialize(doc, "/SwUpdate/ProductName");
            BaseDeviceInfo.SoftwareData software = DeserializeSoftware(doc.SelectSingleNode("/SwUpdate/Software"));
            // Update is read with the same software reader as Software, so it has the same
            // required elements.
            BaseDeviceInfo.SoftwareData update = DeserializeSoftware(doc.SelectSingleNode("/SwUpdate/Update"));
            var swUpdate = new SwUpdate(productType, productCode, productName, imei, software, update)
            {            
                Warranty = DeserializeWarranty(doc.SelectSingleNode("/SwUpdate/Warranty")),
                Vid = DeserializeVid(doc.SelectSingleNode("/SwUpdate/Vid")),
                AdditionalInfo = Deserialize(doc, "/SwUpdate/AdditionalInfo"),
                Created = DateTime.Parse(Deserialize(doc, "/SwUpdate/Created"))
            };
            // The completion values are read separately and applied in one SwUpdateFinished call
            // after construction, instead of being set as properties.
            bool passed = bool.Parse(Deserialize(doc, "/SwUpdate/Passed"));
            bool cancelled = bool.Parse(Deserialize(doc, "/SwUpdate/Cancelled"));
            // An empty Exception element gives a null exception here.
            Exception exception = DeserializeException(doc.SelectSingleNode("/SwUpdate/Exception"));
            DateTime updated = DateTime.Parse(Deserialize(doc, "/SwUpdate/Updated"));
            swUpdate.SwUpdateFinished(passed, cancelled, exception, updated);
            return new SwUpdateReceipt(filename, swUpdate);
        }

        /// <summary>
        /// Deserializes test set results
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <returns>Deserialized nodes.</returns>
        private static IEnumerable<TestReport> DeserializeTestSetResults(XmlNode node)
        {
            // Stays null when the TestReports node is absent, while a node that exists but is
            // empty yields an empty list.
            List<TestReport> testReports = null;
            if (node != null)
            {
                testReports = new List<TestReport>();
                foreach (XmlNode child in node.SelectNodes("TestReport"))
                {
                    if (child != null)
                    {
                        // Enum.Parse is case-sensitive and throws on an unknown name, so a receipt
                        // naming a test that is not in TestType.Test fails to load.
                        TestType.Test test = (TestType.Test)Enum.Parse(typeof(TestType.Test), Deserialize(child, "Test"));
                        int order = int.Parse(Deserialize(child, "Order"));
                        ModeSwitcherLogic.Mode mode = (ModeSwitcherLogic.Mode)Enum.Parse(typeof(ModeSwitcherLogic.Mode), Deserialize(child, "Mode"));
                        string argument = Deserialize(child, "Argument");
                        TestReport.ResultType result = (TestReport.ResultType)Enum.Parse(typeof(TestReport.ResultType), Deserialize(child, "Result"));
                        // Reads the round-trip text that WriteTestReport wrote.
                        DateTime updated = DateTime.Parse(Deserialize(child, "Updated"));
                        var errors = DeserializeErrors(child.SelectSingleNode("Errors"));
                        IEnumerable<string> additionalInfo = DeserializeAdditionalInfo(child.SelectSingleNode("AdditionalInfo"));
                        // Result, Updated and Errors are assigned after construction, and the
                        // additional info is appended item by item to the report's own collection.
                        var testReport = new TestReport(test, order, mode, argument) { Result = result, Updated = updated, Errors = errors };
                        foreach (string info in additionalInfo)
                        {
                            testReport.AdditionalInfo.Add(info);
                        }

                        testReports.Add(testReport);
                    }
                }
            }

            return testReports;
        }

        /// <summary>
        /// Deserializes errors.
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <returns>Deserialized nodes.</returns>
        private static System.Collections.ObjectModel.Collection<Exception> DeserializeErrors(XmlNode node)
        {
            var exceptions = new System.Collections.ObjectModel.Collection<Exception>();
            // node must not be null. An empty Errors element has no child nodes, which gives an
            // empty collection.
            if (node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    // Each child is read as an exception; an empty one comes back null and is
                    // skipped.
                    Exception exception = DeserializeException(child);
                    if (exception != null)
                    {
                        exceptions.Add(exception);
                    }
                }                
            }

            return exceptions;
        }

        /// <summary>
        /// Deserializes warranty data.
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <returns>Deserialized nodes.</returns>
        private static BaseDeviceInfo.WarrantyData DeserializeWarranty(XmlNode node)
        {
            // node must not be null, and its Exception child must exist, because
            // DeserializeException reads ChildNodes without checking.
            Exception exception = DeserializeException(node.SelectSingleNode("Exception"));
            BaseDeviceInfo.WarrantyData.WarrantyState warrantyState =
                (BaseDeviceInfo.WarrantyData.WarrantyState)Enum.Parse(typeof(BaseDeviceInfo.WarrantyData.WarrantyState), Deserialize(node, "State"));
            return new BaseDeviceInfo.WarrantyData(warrantyState, exception);
        }

        /// <summary>
        /// Deserializes software data data.
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <returns>Deserialized nodes.</returns>
        private static BaseDeviceInfo.SoftwareData DeserializeSoftware(XmlNode node)
        {
            // Version and State are required, while AkVersion is optional.
            string version = Deserialize(node, "Version");
            string akVersion = string.Empty;
            try
            {
                // A missing AkVersion element makes Deserialize throw NullReferenceException,
                // which is caught so the value stays an empty string.
                akVersion = Deserialize(node, "AkVersion");
            }
            catch (NullReferenceException)
            {
            }

            BaseDeviceInfo.SoftwareData.SoftwareState softwareState =
                (BaseDeviceInfo.SoftwareData.SoftwareState)Enum.Parse(typeof(BaseDeviceInfo.SoftwareData.SoftwareState), Deserialize(node, "State"));
            return new BaseDeviceInfo.SoftwareData(softwareState, version, akVersion);
        }

        /// <summary>
        /// Deserializes vid data.
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <returns>Deserialized nodes.</returns>
        private static BaseDeviceInfo.VidData DeserializeVid(XmlNode node)
        {
            // A missing Vid element gives a default VidData instead of an error.
            if (node != null)
            {
                string number = Deserialize(node, "Number");
                BaseDeviceInfo.VidData.VidState vidState =
                    (BaseDeviceInfo.VidData.VidState)Enum.Parse(typeof(BaseDeviceInfo.VidData.VidState), Deserialize(node, "State"));
                Exception exception = DeserializeException(node.SelectSingleNode("Exception"));
                return new BaseDeviceInfo.VidData(number, vidState, exception);
            }

            return new BaseDeviceInfo.VidData();
        }

        /// <summary>
        /// Deserializes testset report.
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <returns>Deserialized nodes.</returns>
        private static TestSet.Report DeserializeSwUpdaterReport(XmlNode node)
        {
            TestSet.Report report = null;
            // node must not be null. XmlDocument does not preserve whitespace by default, so the
            // empty element written for a null report has no children and null is returned.
            if (node.ChildNodes.Count > 0)
            {
                report = new TestSet.Report();
                foreach (XmlNode child in node.ChildNodes)
                {
                    string innerText = child.InnerText;
                    bool propertyValue;
                    DateTime timePropertyValue;
                    // The value's type is recovered from its text alone: True or False becomes a
                    // bool, parsable date text becomes a DateTime, and anything else stays a
                    // string. A string that happens to read as a date therefore comes back as a
                    // DateTime.
                    if (bool.TryParse(innerText, out propertyValue))
                    {
                        report[child.Name] = propertyValue;
                    }
                    else if (DateTime.TryParse(innerText, out timePropertyValue))
                    {
                        report[child.Name] = timePropertyValue;
                    }
                    else
                    {
                        report[child.Name] = innerText;
                    }
                }
            }

            return report;
        }

        /// <summary>
        /// Deserializes single exception.
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <returns>Deserialized nodes.</returns>
        private static Exception DeserializeException(XmlNode node)
        {
            Exception ex = null;
            // An element with no children stands for a null exception, which is what
            // WriteException writes for a null value.
            if (node.ChildNodes.Count > 0)
            {
                // The assembly-qualified name lets Type.GetType look beyond the calling assembly.
                string typeName = Deserialize(node, "Assembly");
                // Two fixed name prefixes are rewritten before lookup, so type names stored under
                // the old prefixes can resolve to types under the replacement names.
                typeName = typeName.Replace("NokiaFinalTestApp", "SeldeTec");
                typeName = typeName.Replace("Nokia.Antares", "Microsoft.Antares");
                Type type = Type.GetType(typeName);
                // Unresolvable names and types that are not exceptions both fall back to
                // Exception, so the result is always an Exception instance.
                if (type == null || !typeof(Exception).IsAssignableFrom(type))
                {
                    type = typeof(Exception);
                }

                // Construction is tried with no arguments first, then with an empty message
                // string, and finally replaced by a plain Exception.
                try
                {   // empty constructor
                    ex = Activator.CreateInstance(type) as Exception;
                }
                catch (Exception)
                {
                    try
                    {   // message string constructor
                        // A type that has only a message constructor gets an empty message here,
                        // which the Properties loop below may overwrite.
                        ex = Activator.CreateInstance(type, new object[] { string.Empty }) as Exception;
                    }
                    catch (Exception)
                    {   // exception could not be deserialized, created a new one
                        ex = new Exception();
                    }
                }

                // From here on, members are looked up on Exception itself, so only base Exception
                // members are restored. Elements for properties declared on derived types find no
                // member and are ignored.
                type = typeof(Exception);

                // The Properties element must be present whenever the node has children.
                foreach (XmlNode child in node.SelectSingleNode("Properties").ChildNodes)
                {
                    var prop = type.GetProperty(child.Name);
                    // A property that has a set accessor is assigned directly from
                    // ConvertToObject, and an unsupported type assigns null.
                    if (prop != null && prop.SetMethod != null)
                    {
                        prop.SetValue(ex, ConvertToObject(child, prop.PropertyType));
                    }
                    else 
                    {
                        // Exception properties without a public setter are backed by internal fields
                        FieldInfo field = type.GetField("_" + child.Name, 
                                                         BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic);
                        // Otherwise the field is looked up as an underscore plus the element name,
                        // ignoring case. For example, Message looks up _Message, which matches a
                        // field named _message if Exception declares one. The nested
                        // InnerException element takes this path, and ConvertToObject rebuilds it
                        // recursively.
                        if (field != null)
                        {
                            field.SetValue(ex, ConvertToObject(child, field.FieldType));
                        }
                    }
                }
            }

            // Null only when the element had no children.
            return ex;
        }

        /// <summary>
        /// Deserializes additional info.
        /// </summary>
        /// <param name="node">Parent node.</param>
        /// <returns>Deserialized nodes.</returns>
        private static IEnumerable<string> DeserializeAdditionalInfo(XmlNode node)
        {
            var info = new System.Collections.ObjectModel.Collection<string>();
            // A missing or empty element gives an empty collection, never null.
            if (node != null && node.ChildNodes.Count > 0)
            {
                foreach (XmlNode child in node.SelectNodes("Info"))
                {
                    if (child != null)
                    {
                        // Only Info children are read; each one's text is decoded and kept in
                        // document order.
                        info.Add(WebUtility.HtmlDecode(child.InnerText));
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Deserializes value of given node.
        /// </summary>
        /// <param name="doc">Xml document to deserialize.</param>
        /// <param name="xpath">Node xpath presented as 'XPath'.</param>
        /// <returns>Value of the given node.</returns>
        private static string Deserialize(XmlNode doc, string xpath)
        {
            // SelectSingleNode returns null for a missing element, so reading InnerText throws
            // NullReferenceException. DeserializeSoftware relies on this to treat AkVersion as
            // optional.
            return WebUtility.HtmlDecode(doc.SelectSingleNode(xpath).InnerText);
        }

        /// <summary>
        /// Converts given value to an object of given type.
        /// </summary>
        /// <param name="node">XmlNode to convert.</param>
        /// <param name="type">Target type.</param>
        /// <returns>Converted object.</returns>
        private static object ConvertToObject(XmlNode node, Type type)
        {
            // Only string, Exception, int, uint and object are converted; any other type yields
            // null.
            if (type == typeof(string))
            {
                return node.InnerText;
            }

            // A member typed as Exception, such as the inner exception, is rebuilt recursively
            // from the nested element.
            if (type == typeof(Exception))
            {
                return DeserializeException(node);
            }

            // Parsed with the current culture, so text such as -5 becomes the int -5, and text
            // that is not a number throws.
            if (type == typeof(int))
            {
                return int.Parse(node.InnerText);
            }

            if (type == typeof(uint))
            {
                return uint.Parse(node.InnerText);
            }

            // Members typed as object receive the raw text.
            if (type == typeof(object))
            {
                return node.InnerText;
            }

            // Members of any other type are set to null by the caller.
            return null;
        }
    }
}
