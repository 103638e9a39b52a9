using System;
using System.ComponentModel;
using System.Globalization;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Shows an Int16 Q8 value as dBm (value / 256) and reads dBm text back.
    /// </summary>
    public class Q8dBmTypeConverter : Int16Converter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is short)
            {
                return NumberConversions.ConvertQ8ToDouble((short)value).ToString("0.00##", culture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                double dBm = double.Parse(text.Replace("dBm", string.Empty).Trim(), NumberStyles.Float, culture);
                return checked((short)Math.Round(dBm * 256));
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
