/*
 * Turns VID data into display strings. Valid data shows its number. Other states go through
 * ConvertToLocalizationKey, which picks a resource key whose text also serves as a format, with
 * the exception text as its argument. ToLocalizedString and GetLocalizedActivationDate use the
 * current language. ToFormatString uses the English resource and, for known errors, puts a short
 * code in place of the exception text.
 */
using System;
using System.Security.Authentication;
using CommonLocalization;
using SeldeTec.DeviceConnection.Model;
using SeldeTec.Logics.Common.Exceptions;

namespace SeldeTec.DeviceReceipts.Extensions
{
    public static class VidDataExtension
    {
        /// <summary>
        /// The key depends on whether an exception is present. The translation is then filled with
        /// the exception text, which is empty when there is no exception.
        /// </summary>
        private static string GetLocalizedError(this BaseDeviceInfo.VidData vidData)
        {
            var key = vidData.State.ConvertToLocalizationKey(vidData.Exception != null);
            var translation = LocalizationManager.GetTranslation(key);
            return string.Format(translation, BaseDeviceInfoExtension.ExceptionToString(vidData.Exception));
        }

        public static string GetLocalizedActivationDate(this BaseDeviceInfo.VidData vidData)
        {
            // Errors from invalid credentials still show the stored activation date, as in the
            // no-error case.
            if (vidData.Exception == null || vidData.Exception is InvalidCredentialException)
            {
                return vidData.ActivationDate;
            }

            return vidData.GetLocalizedError();
        }

        #region For JSON serialization

        /// <summary>
        /// Throws NotImplementedException for any state not listed, so every caller throws for such
        /// a state. NotChecked without an error shares the software-version key.
        /// </summary>
        private static string ConvertToLocalizationKey(this BaseDeviceInfo.VidData.VidState state, bool isError)
        {
            switch (state)
            {
                case BaseDeviceInfo.VidData.VidState.NotChecked:
                    return isError ? "Warranty_NotChecked" : "SoftwareVersion_NotChecked";
                case BaseDeviceInfo.VidData.VidState.NotValid:
                    return "Warranty_NotValid";
                case BaseDeviceInfo.VidData.VidState.Valid:
                    return "{0}";
                default:
                    throw new NotImplementedException(string.Format("Unknown state: {0}", state));
            }
        }

        /// <summary>
        /// Convert vid data to string format expected by the JSON converter.
        /// </summary>
        /// <param name="vidData">vid data used for conversion</param>
        /// <returns>string representation of vid data for JSON serialization</returns>
        public static string ToFormatString(this BaseDeviceInfo.VidData vidData)
        {
            if (vidData.State == BaseDeviceInfo.VidData.VidState.Valid)
            {
                return string.Format("{0}", vidData.Number);
            }

            // isError is passed as true whatever the exception is, so NotChecked always uses the
            // warranty key here.
            var key = vidData.State.ConvertToLocalizationKey(true);
            var format = LocalizationManager.Instance().EnglishResource(key).ToString();

            string formatArgument;
            // The first matching test wins, in this order; the three message tests are
            // case-insensitive substring matches. Example: state NotValid with a
            // NoInternetConnectionException fills the English NotValid format with "2".
            if (vidData.Exception == null)
            {
                formatArgument = "0";
            }
            else if (vidData.Exception is InvalidCredentialException)
            {
                formatArgument = "1";
            }
            else if (vidData.Exception is NoInternetConnectionException)
            {
                formatArgument = "2";
            }
            else if (vidData.Exception.Message.ToLowerInvariant().Contains("invalid response from device"))
            {
                formatArgument = "3";
            }
            else if (vidData.Exception.Message.ToLowerInvariant().Contains("value cannot be null"))
            {
                formatArgument = "4";
            }
            else if (vidData.Exception.Message.ToLowerInvariant().Contains("device is not in normal"))
            {
                formatArgument = "5";
            }
            else
            {
                // Any other exception puts its full text into the English format, localized where
                // ExceptionToString maps its type.
                formatArgument = BaseDeviceInfoExtension.ExceptionToString(vidData.Exception);
            }

            return string.Format(format, formatArgument);
        }

        /// <summary>
        /// Convert vid data to correct locale.
        /// </summary>
        /// <param name="vidData">vid data used for conversion</param>
        /// <returns>vid data in localized string format</returns>
        public static string ToLocalizedString(this BaseDeviceInfo.VidData vidData)
        {
            // Valid data gives the same result as ToFormatString. Other states use the
            // current-language translation and the exception text instead of English and a code.
            if (vidData.State == BaseDeviceInfo.VidData.VidState.Valid)
            {
                return string.Format("{0}", vidData.Number);
            }

            return vidData.GetLocalizedError();
        }

        #endregion // For JSON serialization
    }
}
