using System;

namespace Nokia.NtaBlockLibrary.Utility
{
    /// <summary>
    /// Number formats of the blocks.
    /// </summary>
    public static class NumberConversions
    {
        /// <summary>
        /// Q8 fixed point to a number: the raw value divided by 256, e.g. -15360 gives -60.0.
        /// </summary>
        public static double ConvertQ8ToDouble(short value)
        {
            return value / 256.0;
        }
    }

    /// <summary>
    /// Texts of the blocks' values.
    /// </summary>
    public static class StringConversions
    {
        /// <summary>
        /// A band name ("BandIII", "Band III", any case) or its number ("2"); ArgumentException
        /// on any other text.
        /// </summary>
        public static TdScdmaBand ConvertToTdScdmaBand(string band)
        {
            TdScdmaBand result;
            if (band == null || !Enum.TryParse(band.Replace(" ", string.Empty), true, out result) || !Enum.IsDefined(typeof(TdScdmaBand), result))
            {
                throw new ArgumentException(string.Format("'{0}' is not a TD-SCDMA band.", band), "band");
            }

            return result;
        }
    }
}
