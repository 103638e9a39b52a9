namespace SeldeTec.DeviceReceipts.Model
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using CommonLocalization;
    using SeldeTec.DeviceConnection.Model;
    using SeldeTec.DeviceReceipts.Extensions;

    /// <summary>
    /// Represents a Sw Update result.
    /// </summary>
    public class SwUpdateReceipt : DeviceConnection.Model.SwUpdate, IStoredReceipt
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SwUpdateReceipt" /> class.
        /// </summary>
        /// <param name="filename">Name of the file in which the object is stored.</param>
        /// <param name="softwareUpdate">Source object.</param>
        public SwUpdateReceipt(string filename, DeviceConnection.Model.SwUpdate softwareUpdate) 
            : base(softwareUpdate)
        {
            // The file name is kept so the receipt can point back to the file it was loaded from.
            this.Filename = filename;
        }

        /// <summary>
        /// Gets time as local time formatted from Updated value.
        /// </summary>
        public string LocalizedUpdated
        {
            get
            {
                // The format comes from the current language on each read, so the text follows a
                // language switch without reloading.
                return this.Updated.ToString(LocalizationManager.Instance().CurrentLanguage.DateTimeFormat);
            }
        }

        /// <summary>
        /// Gets AK-version information.
        /// </summary>
        public string SoftwareUpdateLocalized
        {
            get
            {
                string oldAkVersion = this.Software.AkVersion;
                string oldPhVersion = this.Software.Version;
                string newAkVersion = this.Update.AkVersion;
                string newPhVersion = this.Update.Version;

                string softwareUpdateInformationText = SoftwareHelper.GetSoftwareUpdateLocalized(
                    oldPhVersion,
                    oldAkVersion,
                    newPhVersion,
                    newAkVersion,
                    this.Passed);

                // When there is an error, its text is appended after the summary.
                if (this.Exception != null)
                {
                    softwareUpdateInformationText = softwareUpdateInformationText + Environment.NewLine + this.Exception.ExceptionToString();
                }

                return softwareUpdateInformationText;
            }
        }

        /// <summary>
        /// Gets name of the file in which the TestSet is stored.
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// Returns the list of SwUpdateReceipt from a receipt list
        /// </summary>
        /// <param name="reports">Receipts.</param>
        /// <returns>List of SwUpdateReceipts.</returns>
        public static IList<SwUpdateReceipt> FromReceiptsList(IEnumerable<IStoredReceipt> reports)
        {
            // Only software-update receipts are kept; other receipt kinds are skipped, and an
            // empty input gives an empty list.
            var result = new List<SwUpdateReceipt>();            
            foreach (var report in reports)
            {
                var sw = report as SwUpdateReceipt;
                if (sw != null)
                {
                    result.Add(sw);
                }
            }

            return result;
        }

        /// <summary>
        /// Exports the swUpdate results to excel spreadsheet.
        /// </summary>
        /// <param name="filePath">The destination file path.</param>
        public void ExportToXmlSpreadSheet(string filePath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            
            using (var writer = XmlWriter.Create(filePath, settings))
            {
                Exporter.WriteHeader(writer);
                Exporter.WriteStyles(writer);

                // results
                var colNames = new List<string> { "90", "150", "70", "500" };
                Exporter.WriteSheet(writer, LocalizationManager.GetTranslation("TestReport"), colNames);

                // phone info
                Exporter.WritePhoneInfo(writer, this);

                // updated sw version
                Exporter.WriteRow(
                    writer,
                    new List<Exporter.CellData>
                {
                    new Exporter.CellData
                    {
                        Value = LocalizationManager.GetTranslation("UpdatedSwVersionTable"),
                        Style = "bold"
                    },
                    new Exporter.CellData
                    {
                        Value = this.Update.ToLocalizedString(),
                        MergeAcross = 2
                    }
                });

                // close worksheet
                writer.WriteEndElement();

                // close wokrbook
                writer.WriteEndElement();

                // close worksheets
                writer.WriteEndElement();

                // close workbook
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Returns the string representation of object
        /// </summary>
        /// <returns>The string representation of object.</returns>
        public override string ToString()
        {
            var testsetOutputMessageLocalized = new StringBuilder();

            testsetOutputMessageLocalized.AppendLine(string.Format("{0} {1}", LocalizationManager.GetTranslation("DeviceType"), this.ProductType));
            testsetOutputMessageLocalized.AppendLine(string.Format("{0} {1}", LocalizationManager.GetTranslation("DeviceProductCode"), this.ProductCode));
            testsetOutputMessageLocalized.AppendLine(string.Format("{0} {1}", LocalizationManager.GetTranslation("DeviceImei"), this.Imei));
            // The "ReceiptDate" translation is itself the format string and must contain a {0}
            // placeholder for the time.
            testsetOutputMessageLocalized.AppendLine(string.Format(LocalizationManager.GetTranslation("ReceiptDate"), this.Updated));
            testsetOutputMessageLocalized.AppendLine(string.Format("{0} {1}", LocalizationManager.GetTranslation("Warranty"), this.Warranty.ToLocalizedString()));
            testsetOutputMessageLocalized.AppendLine(string.Format("{0} {1}", LocalizationManager.GetTranslation("VID"), this.Vid.ToLocalizedString()));
            testsetOutputMessageLocalized.AppendLine(string.Format("{0} {1}", LocalizationManager.GetTranslation("DeviceSwVersion"), this.Software.ToLocalizedString()));            
            testsetOutputMessageLocalized.AppendLine(string.Format("{0} {1}", LocalizationManager.GetTranslation("DeviceUpdatedSwVersion"), this.Update.ToLocalizedString()));
            testsetOutputMessageLocalized.AppendLine(string.Format(
                "{0} {1}",
                LocalizationManager.GetTranslation("Result"),
                this.Passed ? LocalizationManager.GetTranslation("Passed") : LocalizationManager.GetTranslation("Failed")));
            return testsetOutputMessageLocalized.ToString();
        }

        #region IReceipt interface

        /// <summary>
        /// Gets device IMEI.
        /// </summary>
        string IReceipt.Imei
        {
            get
            {
                return this.Imei;
            }
        }

        /// <summary>
        /// Gets product code of the device.
        /// </summary>
        string IReceipt.ProductCode
        {
            get
            {
                return this.ProductCode;
            }
        }

        /// <summary>
        /// Gets product type of the device.
        /// </summary>
        string IReceipt.ProductType
        {
            get
            {
                return this.ProductType;
            }
        }

        /// <summary>
        /// Gets product type of the device.
        /// </summary>
        string IReceipt.ProductName
        {
            get
            {
                return this.ProductName;
            }
        }

        /// <summary>
        /// Gets software data.
        /// </summary>
        SoftwareData IReceipt.Software
        {
            get
            {
                return this.Software;
            }
        }
       
        /// <summary>
        /// Gets warranty information data.
        /// </summary>
        BaseDeviceInfo.WarrantyData IReceipt.Warranty
        {
            get
            {
                return this.Warranty;
            }
        }

        /// <summary>
        /// Gets VID data.
        /// </summary>
        BaseDeviceInfo.VidData IReceipt.Vid
        {
            get
            {
                return this.Vid;
            }
        }

        /// <summary>
        /// Gets possible additional info for the session.
        /// </summary>
        string IReceipt.AdditionalInfo
        {
            get
            {
                return this.AdditionalInfo;
            }
        }
        #endregion
    }
}
