/*
 * Selects, validates and inspects DPL test mode packages on disk. The selection methods list *.dpl
 * files from one or two folders and keep packages whose description names the product type and
 * holds an MmosWimImage file whose RF tuning range covers the software version. The kept packages
 * are then ordered by descending revision. The checksum methods recompute a file's digest and
 * compare it with the digest recorded in the package, throwing InvalidOperationException on a
 * missing file or a mismatch. GetWimImageFileName repeats the range test to find the image file
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

namespace SeldeTec.AntaresExtension.SoftwareRepository
{
    using System.Text;

    using Microsoft.Antares;

    using Nokia.Packages.TestModePackage;

    using Package = Nokia.Packages.TestModePackage.Package;

    internal class TestPackageUtilities
    {
        #region Constants and Fields

        /// <summary>
        /// Search pattern for top-directory-only enumeration, so subfolders are never searched.
        /// </summary>
        private const string DplExtension = "*.dpl";

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Select correct dpl package from given searchPath.
        /// </summary>
        /// <param name="productType">
        /// Product Type.
        /// </param>
        /// <param name="softwareVersion">
        /// Software Version.
        /// </param>
        /// <param name="searchPath">
        /// Search Path.
        /// </param>
        /// <returns>
        /// Selected dpl file.
        /// </returns>
        public static IOrderedEnumerable<string> SelectCorrectDplPackage(string productType, string softwareVersion, string searchPath)
        {
            // ToList reads the listing at once, so a missing or inaccessible folder throws here
            // rather than when the result is enumerated.
            List<string> packageFiles = Directory.EnumerateFiles(searchPath, DplExtension, SearchOption.TopDirectoryOnly).ToList();
            return SelectedCorrectDplPackage(productType, softwareVersion, packageFiles);
        }

        /// <summary>
        /// Select correct dpl package from given searchPath.
        /// </summary>
        /// <param name="productType">
        /// Product Type.
        /// </param>
        /// <param name="softwareVersion">
        /// Software Version.
        /// </param>
        /// <param name="firstSearchPath">
        /// First Search Path.
        /// </param>
        /// <param name="secondSearchPath">
        /// Second Search Path.
        /// </param>
        /// <returns>
        /// Selected dpl file.
        /// </returns>
        public static IOrderedEnumerable<string> SelectCorrectDplPackage(string productType, string softwareVersion, string firstSearchPath, string secondSearchPath)
        {
            List<string> packageFiles = new List<string>();
            packageFiles.AddRange(Directory.EnumerateFiles(firstSearchPath, DplExtension, SearchOption.TopDirectoryOnly).ToList());
            // Files from both folders are simply appended; passing the same folder twice lists
            // each package twice.
            packageFiles.AddRange(Directory.EnumerateFiles(secondSearchPath, DplExtension, SearchOption.TopDirectoryOnly).ToList());
            return SelectedCorrectDplPackage(productType, softwareVersion, packageFiles);
        }

        /// <summary>
        /// Returns a lazy query, so nothing is loaded until the caller enumerates it. Each
        /// enumeration parses every package again: once for the filter and once more per kept file
        /// for the sort key.
        /// </summary>
        private static IOrderedEnumerable<string> SelectedCorrectDplPackage(string productType, string softwareVersion, List<string> packageFiles)
        {
            IOrderedEnumerable<string> correctDplFiles = packageFiles
                .Where((dpl) =>
                {
                    try
                    {
                        DplPackage pack = new DplPackage();
                        pack.LoadPackage(dpl);
                        var package = pack.DeserializePackage();
                        return TestPackageUtilities.IsPackageSuitableForDevice(package, "RF tuning", productType, softwareVersion);
                    }
                    catch (Exception)
                    {
                        // Any failure while loading, parsing or testing a package drops it from
                        // the candidates instead of failing the whole selection. This includes a
                        // package that lacks an Identification element.
                        return false;
                    }
                })
                .OrderByDescending(
                    (dpl) =>
                    {
                        // The sort key loads the package again, with no exception handling.
                        // Revisions are compared with Comparer, so "2.10" sorts ahead of "2.9" in
                        // this descending order.
                        DplPackage pack = new DplPackage();
                        pack.LoadPackage(dpl);
                        var package = pack.DeserializePackage();
                        return package.Content.PackageDescription.Revision;
                    },
                    new Comparer());

            if (correctDplFiles == null)
            {
                throw new InvalidOperationException(string.Format("Cannot locate proper test mode package for product type (RM) {0} (from {1} available).", productType, packageFiles.Count));
            }

            return correctDplFiles;
        }

        /// <summary>
        /// Validate checksum of all files in the package.
        /// </summary>
        /// <param name="deserializedDplPackage">
        /// The deserialized Dpl package.
        /// </param>
        /// <param name="searchPath">
        /// Search Path.
        /// </param>
        public static void ValidateChecksumOfDownloadedFiles(Package deserializedDplPackage, string searchPath)
        {
            IList<FileType> files = deserializedDplPackage.GetAllFilesFromPackage();

            // Stops at the first file that is missing or has a wrong checksum, because
            // ValidateChecksumOfDownloadedFile throws.
            foreach (FileType file in files)
            {
                ValidateChecksumOfDownloadedFile(file, searchPath);
            }
        }

        /// <summary>
        /// Validates the file checksum.
        /// </summary>
        /// <param name="deserializedDplPackage">
        /// The deserialized Dpl package.
        /// </param>
        /// <param name="searchPath">
        /// Search Path.
        /// </param>
        /// <param name="softwareVersion">
        /// Software Version.
        /// </param>
        public static void ValidateChecksumOfNeededFiles(Package deserializedDplPackage, string searchPath, string softwareVersion)
        {
            string imageFileName = GetWimImageFileName(deserializedDplPackage, "RF tuning", softwareVersion);

            // Only the package entry whose name matches the selected RF tuning image, ignoring
            // case, is checked. If no image fits, GetWimImageFileName throws before this point.
            List<FileType> files = deserializedDplPackage.GetAllFilesFromPackage().Where(file => string.Compare(file.Name, imageFileName, StringComparison.OrdinalIgnoreCase) == 0).ToList();

            foreach (FileType file in files)
            {
                ValidateChecksumOfDownloadedFile(file, searchPath);
            }
        }

        public static void ValidateChecksumOfDownloadedFile(FileType file, string searchPath)
        {
            // The file is expected directly under searchPath, with the name the package records.
            var fileInfo = new FileInfo(Path.Combine(searchPath, file.Name));

            // Validate if there is corresponding file on local.
            if (!fileInfo.Exists)
            {
                throw new InvalidOperationException(string.Format("File \"{0}\" not exist.", fileInfo.Name));
            }

            // Validate file checksum.
            var digest = new DigestType();
            // Expected and computed digests both use the method of a default DigestType; the
            // expected value is compared as hex text.
            var expectedChecksum = file.GetDigest(digest.method);
            var computedChecksum = file.CalculateHashFor(fileInfo, digest.method);
            // The computed digest comes back as Base64 and is turned into lowercase hex, so bytes
            // 0x0A 0xFF become "0aff". It is then compared ignoring case.
            var calculatedHexValue = ToHexString(Convert.FromBase64String(computedChecksum));

            if (string.Compare(calculatedHexValue, expectedChecksum, StringComparison.OrdinalIgnoreCase) != 0)
            {
                throw new InvalidOperationException(string.Format("File \"{0}\" has invalid checksum.", fileInfo.Name));
            }
        }

        /// <summary>
        /// A package fits when three conditions hold. Its typedes:Identification extension has a
        /// TypeDesignator child exactly equal to productType, and its Revision is not blank. At
        /// least one file is marked MmosWimImage and carries a typedes:MmosWimFile range for the
        /// use case that covers the software version. First throws when no Identification element
        /// exists, which the selection filter treats as unsuitable.
        /// </summary>
        public static bool IsPackageSuitableForDevice(Package package, string serviceToolUseCase, string productType, string softwareVersion)
        {
            return
                package.Content.PackageDescription.Extensions.Any.First(
                    (XmlElement e) => e.Name == "typedes:Identification").ChildNodes.Cast<XmlNode>().Any(
                        (n) => n.Name == "TypeDesignator" && n.InnerText.Equals(productType))
                && (!string.IsNullOrWhiteSpace(package.Content.PackageDescription.Revision)
                && package.GetAllFilesFromPackage().Any(
                    (f) => f.Extensions.Any.Any((n) => n.Name == "ft:FileType" && n.InnerText.Equals("MmosWimImage"))
                    && f.Extensions.Any.Any(
                            (n) =>
                                {
                                    if (n.Name == "typedes:MmosWimFile")
                                    {
                                        // Selects the Range elements under the Compatibility whose
                                        // useCase attribute equals serviceToolUseCase.
                                        var usecaseCompatibilities = n.SelectNodes("./UseCaseCompatibilities/Compatibility[@useCase='" + serviceToolUseCase + "']/Range");
                                        if (usecaseCompatibilities != null)
                                        {
                                            // Only the first matching range is used. With no
                                            // match, the XmlNodeList indexer returns null and the
                                            // element is rejected.
                                            var usecaseCompatibility = usecaseCompatibilities[0];
                                            if (usecaseCompatibility != null && usecaseCompatibility.Attributes != null)
                                            {
                                                // Both range ends and the device version lose their
                                                // last three characters before comparing, so
                                                // "1.2.03" becomes "1.2".
                                                var compatibilityFrom = TrimVariantVersionDigits(usecaseCompatibility.Attributes["from"].Value);
                                                var compatibilityTo = TrimVariantVersionDigits(usecaseCompatibility.Attributes["to"].Value);
                                                var displayedVersion = TrimVariantVersionDigits(softwareVersion);
                                                // Both ends are inclusive. For a range from "1.0.00"
                                                // to "1.5.99", trimming gives 1.0 and 1.5, and
                                                // version "1.3.12" trims to 1.3. Against 1.0 it
                                                // gives 0 and then -3, and against 1.5 it gives -2,
                                                // so it passes; "1.6.00" fails the upper bound.
                                                return Comparer.CompareVersions(compatibilityFrom, displayedVersion) <= 0 && Comparer.CompareVersions(displayedVersion, compatibilityTo) <= 0;
                                            }
                                        }
                                    }

                                    return false;
                                })));
        }

        /// <summary>
        /// Applies the same image and range test as IsPackageSuitableForDevice, without the product
        /// check, and returns the first matching file's name. First throws
        /// InvalidOperationException if no image fits the version.
        /// </summary>
        public static string GetWimImageFileName(Package package, string serviceToolUseCase, string softwareVersion)
        {
            var imageFile = package.GetAllFilesFromPackage().First(
                    (f) => f.Extensions.Any.Any((n) => n.Name == "ft:FileType" && n.InnerText.Equals("MmosWimImage"))
                    && f.Extensions.Any.Any(
                            (n) =>
                            {
                                if (n.Name == "typedes:MmosWimFile")
                                {
                                    var usecaseCompatibilities = n.SelectNodes("./UseCaseCompatibilities/Compatibility[@useCase='" + serviceToolUseCase + "']/Range");
                                    if (usecaseCompatibilities != null)
                                    {
                                        var usecaseCompatibility = usecaseCompatibilities[0];
                                        if (usecaseCompatibility != null && usecaseCompatibility.Attributes != null)
                                        {
                                            var compatibilityFrom = TrimVariantVersionDigits(usecaseCompatibility.Attributes["from"].Value);
                                            var compatibilityTo = TrimVariantVersionDigits(usecaseCompatibility.Attributes["to"].Value);
                                            var displayedVersion = TrimVariantVersionDigits(softwareVersion);
                                            return Comparer.CompareVersions(compatibilityFrom, displayedVersion) <= 0 && Comparer.CompareVersions(displayedVersion, compatibilityTo) <= 0;
                                        }
                                    }
                                }

                                return false;
                            }));

            // The name is relative; callers combine it with the DPL's folder.
            return imageFile.Name;
        }
        #endregion

        #region Methods

        private static string ToHexString(IEnumerable<byte> bytes)
        {
            StringBuilder sbr = new StringBuilder();
            foreach (byte b in bytes)
            {
                // "x2" writes each byte as exactly two lowercase hex digits, keeping leading
                // zeros, so the text is twice as long as the byte count.
                sbr.Append(b.ToString("x2"));
            }

            return sbr.ToString();
        }

        /// <summary>
        /// Delete the last three characters in given string, because version number is like "MajorVersionNumber.MinorVersionNumber". e.g. 1.2, 1.3
        /// </summary>
        /// <param name="versionString">
        /// The version String.
        /// </param>
        /// <returns>
        /// Trimmed string
        /// </returns>
        private static string TrimVariantVersionDigits(string versionString)
        {
            // Count() gives the character count; a string shorter than three characters makes
            // Substring throw ArgumentOutOfRangeException.
            return versionString.Substring(0, versionString.Count() - 3);
        }
        #endregion
    }
}
