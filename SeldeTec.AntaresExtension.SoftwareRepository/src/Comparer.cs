/*
 * Orders dotted version strings by comparing their parts as integers from left to right. Both the
 * descending revision sort and the compatibility range checks in TestPackageUtilities use it.
 */
using System.Collections.Generic;
using System;

namespace SeldeTec.AntaresExtension.SoftwareRepository
{
    internal class Comparer : IComparer<string>
    {
        public static int CompareVersions(string x, string y)
        {
            string[] xparts = x.Split(new[] { "." }, StringSplitOptions.None);
            string[] yparts = y.Split(new[] { "." }, StringSplitOptions.None);
            int result = 0;
            // Only the parts that both strings have are compared, so "1.2" and "1.2.7" come out
            // equal.
            for (int i = 0; i < xparts.Length && i < yparts.Length; i++)
            {
                // The result is a difference, not -1/0/1: "3.10" against "3.9" gives 1.
                result = int.Parse(xparts[i]) - int.Parse(yparts[i]);
                if (result != 0)
                {
                    return result;
                }
            }

            return result;
        }

        public int Compare(string x, string y)
        {
            return Comparer.CompareVersions(x, y);
        }
    }
}
