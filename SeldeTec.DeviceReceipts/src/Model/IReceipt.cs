/*
 * Declares two read-only receipt contracts: the device, software, warranty, VID and summary
 * details a receipt carries, and a stored-receipt extension adding a file name, two display
 * strings and XML spreadsheet export.
 */
using System;
using SeldeTec.DeviceConnection.Model;
namespace SeldeTec.DeviceReceipts.Model
{
    public interface IReceipt
    {
        string Imei { get; }
        string ProductCode { get; }
        string ProductType { get; }
        string ProductName { get; }
        DateTime Updated { get; }
        BaseDeviceInfo.SoftwareData Software { get; }
        BaseDeviceInfo.WarrantyData Warranty { get; }
        BaseDeviceInfo.VidData Vid { get; }
        string AdditionalInfo { get; }
    }

    public interface IStoredReceipt : IReceipt
    {
        string Filename { get; }
        string LocalizedUpdated { get; }
        string SoftwareUpdateLocalized { get; }
        void ExportToXmlSpreadSheet(string filePath);
    }
}
