/*
 * Turns warranty data into localized text. Depending on the state, it gives a plain translation,
 * the exception text alone, or a translation used as a format around the exception text.
 */
using System;
using CommonLocalization;
using SeldeTec.DeviceConnection.Model;

namespace SeldeTec.DeviceReceipts.Extensions
{
    public static class WarrantyDataExtension
    {
        public static string ToLocalizedString(this BaseDeviceInfo.WarrantyData warrantyData)
        {
            // These two states translate their key directly, with no format step; the error flag
            // does not change their key.
            if (warrantyData.State == BaseDeviceInfo.WarrantyData.WarrantyState.OutOfWarranty
                || warrantyData.State == BaseDeviceInfo.WarrantyData.WarrantyState.ValidInThisCountry)
            {
                var key = warrantyData.State.ConvertToLocalizationKey(warrantyData.Exception != null);
                return LocalizationManager.GetTranslation(key);
            }

            // Unknown skips the key mapping and shows only the exception text, which is empty when
            // no exception is set.
            if (warrantyData.State == BaseDeviceInfo.WarrantyData.WarrantyState.Unknown)
            {
                return BaseDeviceInfoExtension.ExceptionToString(warrantyData.Exception);
            }

            // NotChecked and NotValid reach here and get the exception text as {0}. Any other
            // state throws NotImplementedException from ConvertToLocalizationKey.
            var translation = LocalizationManager.GetTranslation(warrantyData.State.ConvertToLocalizationKey(warrantyData.Exception != null));
            return string.Format(translation, BaseDeviceInfoExtension.ExceptionToString(warrantyData.Exception));
        }

        private static string ConvertToLocalizationKey(this BaseDeviceInfo.WarrantyData.WarrantyState state, bool isError)
        {
            switch (state)
            {
                case BaseDeviceInfo.WarrantyData.WarrantyState.NotChecked:
                    return isError ? "Warranty_NotChecked" : "SoftwareVersion_NotChecked";
                case BaseDeviceInfo.WarrantyData.WarrantyState.NotValid:
                    return "Warranty_NotValid";
                case BaseDeviceInfo.WarrantyData.WarrantyState.OutOfWarranty:
                    return "OutOfWarranty";
                case BaseDeviceInfo.WarrantyData.WarrantyState.ValidInThisCountry:
                    return "ValidInThisCountry";
                default:
                    throw new NotImplementedException(string.Format("Unknown state: {0}", state));
            }
        }
    }
}
