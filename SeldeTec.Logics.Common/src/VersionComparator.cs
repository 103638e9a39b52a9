namespace SeldeTec.Logics.Common
{
    using System;
    using System.Globalization;

    public static class VersionComparator
    {
        /// <summary>
        /// Compares dotted versions part by part as numbers; a missing part counts as 0.
        /// Returns -1, 0 or 1.
        /// </summary>
        public static int Compare(string first, string second)
        {
            string[] a = first.Split('.');
            string[] b = second.Split('.');
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                long x = i < a.Length ? long.Parse(a[i], CultureInfo.InvariantCulture) : 0;
                long y = i < b.Length ? long.Parse(b[i], CultureInfo.InvariantCulture) : 0;
                if (x != y)
                {
                    return x < y ? -1 : 1;
                }
            }

            return 0;
        }
    }
}
