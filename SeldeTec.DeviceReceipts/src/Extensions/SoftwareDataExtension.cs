/*
 * Formats a device's software data as one localized line: a status translated by its state,
 * preceded by the version and, when present, the OS version.
 */
using CommonLocalization;
using SeldeTec.DeviceConnection.Model;
using SeldeTec.Tracer;

namespace SeldeTec.DeviceReceipts.Extensions
{
    public static class SoftwareDataExtension
    {
        public static string ToLocalizedString(this BaseDeviceInfo.SoftwareData softwareData)
        {
            string key;
            switch (softwareData.State)
            {
                case BaseDeviceInfo.SoftwareData.SoftwareState.NotChecked: key = "SoftwareVersion_NotChecked"; break;
                case BaseDeviceInfo.SoftwareData.SoftwareState.NotVerified: key = "SoftwareVersion_NotVerified"; break;
                case BaseDeviceInfo.SoftwareData.SoftwareState.ErrorCheckingLatestSoftware: key = "SoftwareVersion_ErrorCheckingLatestSoftware"; break;
                case BaseDeviceInfo.SoftwareData.SoftwareState.OutOfDate: key = "SoftwareVersion_OutOfDate"; break;
                case BaseDeviceInfo.SoftwareData.SoftwareState.UpToDate: key = "SoftwareVersion_UpToDate"; break;
                // An unlisted state is traced, and an empty key is passed to the translation
                // lookup.
                default: Tracer<BaseDeviceInfo.SoftwareData>.WriteError(string.Format("Missing implementation: state is unknown: {0}", softwareData.State)); key = string.Empty; break;
            }

            var statusString = LocalizationManager.GetTranslation(key);
            // Without a version only the status is returned, even when AkVersion is set.
            if (string.IsNullOrEmpty(softwareData.Version))
            {
                return statusString;
            }

            if (string.IsNullOrEmpty(softwareData.AkVersion))
            {
                return string.Format("{0} ({1})", softwareData.Version, statusString);
            }

            // Example: Version "1.2", AkVersion "10" and an OS translation T give "1.2 (T 10)
            // (status)". The OS translation is trimmed so its padding does not show.
            var ak = string.Format("{0} {1}", LocalizationManager.GetTranslation("OS").Trim(), softwareData.AkVersion);
            return string.Format("{0} ({1}) ({2})", softwareData.Version, ak, statusString);
        }
    }
}
