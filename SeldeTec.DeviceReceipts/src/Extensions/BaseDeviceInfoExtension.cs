/*
 * Turns an exception into user-facing text. Three known exception types map to fixed localized
 * messages. Any other exception gives its message followed by the text of its inner exceptions,
 * found recursively.
 */
using System;
using System.Security.Authentication;
using CommonLocalization;
using SeldeTec.Logics.Common.Exceptions;

namespace SeldeTec.DeviceReceipts.Extensions
{
    public static class BaseDeviceInfoExtension
    {
        /// <summary>
        /// Null gives an empty string. The type checks use is, so subclasses also match, and they
        /// run before the inner exception is looked at. Example: a message "Save failed." with an
        /// inner InvalidCredentialException gives "Save failed." plus a space and the credentials
        /// translation.
        /// </summary>
        public static string ExceptionToString(this Exception ex)
        {
            if (ex == null)
            {
                return string.Empty;
            }

            if (ex is InvalidCredentialException)
            {
                return LocalizationManager.GetTranslation("Warranty_InvalidCredentials");
            }

            if (ex is NoInternetConnectionException)
            {
                return LocalizationManager.GetTranslation("Error_NoInternetConnection");
            }

            if (ex is ReadingDeviceInfoException)
            {
                return LocalizationManager.GetTranslation("Error_ReadingDeviceInfoFailed");
            }

            if (ex.InnerException != null)
            {
                return string.Format("{0} {1}", ex.Message, ExceptionToString(ex.InnerException));
            }

            return ex.Message;
        }
    }
}
