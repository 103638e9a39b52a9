/*
 * Builds the localized sentence that reports a software update, showing each version alone or
 * together with its OS version.
 */
using System;
using CommonLocalization;
using SeldeTec.Tracer;

namespace SeldeTec.DeviceReceipts.Model
{
    public sealed class SoftwareHelper
    {
        private SoftwareHelper()
        {
        }

        public static string GetSoftwareUpdateLocalized(string fromSwVersion, string fromAkVersion, string toSwVersion, string toAkVersion, bool success)
        {
            try
            {
                // A failed update, or one without a starting version, names only the target
                // version; otherwise both versions are named.
                if (string.IsNullOrEmpty(fromSwVersion) || !success)
                {
                    var translationKey = success ? "YourDeviceHasBeenUpdated" : "YourDeviceHasNotBeenUpdated";
                    return string.Format(LocalizationManager.GetTranslation(translationKey), FormatSwAndAkVersions(toSwVersion, toAkVersion));
                }

                return string.Format(LocalizationManager.GetTranslation("YourDeviceHasBeenUpdatedFromTo"), FormatSwAndAkVersions(fromSwVersion, fromAkVersion), FormatSwAndAkVersions(toSwVersion, toAkVersion));
            }
            catch (Exception ex)
            {
                // Any error while formatting, such as a translation whose placeholders do not
                // match, is traced and gives an empty string.
                Tracer<SoftwareHelper>.WriteError(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Example: "1.2" and "10" with an OS translation T give "1.2 (T 10)". If one value is
        /// empty the other is returned alone; if both are empty the first, possibly null, is
        /// returned.
        /// </summary>
        private static string FormatSwAndAkVersions(string softwareVersion, string versionAk)
        {
            if (string.IsNullOrEmpty(versionAk))
            {
                return softwareVersion;
            }

            if (string.IsNullOrEmpty(softwareVersion))
            {
                return versionAk;
            }

            return string.Format("{0} ({1} {2})", softwareVersion, LocalizationManager.GetTranslation("OS").Trim(), versionAk);
        }
    }
}
