/*
 * Searches one or two local folders for DPL test packages that fit a product type and software
 * version. It returns the first package whose RF tuning image file is present with a matching
 * checksum. TestPackageUtilities supplies the candidates ordered by descending revision. Each
 * candidate is reloaded and validated, and candidates that fail are logged and skipped; null means
 * none passed.
 */
using System;
using System.IO;
using Microsoft.Antares;
using Microsoft.Antares.Command;
using SeldeTec.Tracer;
using Nokia.Packages.TestModePackage;

namespace SeldeTec.AntaresExtension.SoftwareRepository
{
    /// <summary>
    ///     Find local path of MMOS files.
    /// </summary>
    public class FindLocalMmosFilePathCommand : Command<Tuple<string, string>>
    {
        #region Private Fields

        private readonly string productType;
        private readonly string majorSearchPath;
        private readonly string minorSearchPath;
        private readonly string softwareVersion;

        #endregion

        #region Constructors

        public FindLocalMmosFilePathCommand(string majorSearchPath, string minorSearchPath, string productType, string softwareVersion)
        {
            this.majorSearchPath = majorSearchPath;
            this.minorSearchPath = minorSearchPath;
            this.productType = productType;
            this.softwareVersion = softwareVersion;
        }

        /// <summary>
        /// Leaves minorSearchPath empty, so ExecuteCore lists only majorSearchPath.
        /// </summary>
        public FindLocalMmosFilePathCommand(string majorSearchPath, string productType, string softwareVersion)
        {
            this.majorSearchPath = majorSearchPath;
            this.minorSearchPath = string.Empty;
            this.productType = productType;
            this.softwareVersion = softwareVersion;
        }

        #endregion

        #region Protected Methods

        protected override Tuple<string, string> ExecuteCore()
        {
            // The folder listings are read eagerly here, so a missing folder throws before the
            // loop. Filtering and sorting only run once the result is enumerated.
            var packageFilePathsForSave = string.IsNullOrEmpty(this.minorSearchPath)
                                              ? TestPackageUtilities.SelectCorrectDplPackage(
                                                  this.productType, this.softwareVersion, this.majorSearchPath)
                                              : TestPackageUtilities.SelectCorrectDplPackage(
                                                    this.productType,
                                                    this.softwareVersion,
                                                    this.majorSearchPath,
                                                    this.minorSearchPath);
            // Enumerating runs the suitability filter and the revision sort, which load every
            // candidate. Errors raised while loading for the sort surface here, outside the
            // per-file try.
            foreach (var dplFile in packageFilePathsForSave)
            {
                try
                {
                    var searchPath = Path.GetDirectoryName(dplFile);
                    // Cancellation is checked before loading and again after the checksum pass,
                    // the two slow steps.
                    this.CancellationToken.ThrowIfCancellationRequested();
                    DplPackage pack = new DplPackage();
                    pack.LoadPackage(dplFile);
                    var package = pack.DeserializePackage();

                    // Validate Mmos Image file checksum.
                    TestPackageUtilities.ValidateChecksumOfNeededFiles(package, searchPath, this.softwareVersion);
                    this.CancellationToken.ThrowIfCancellationRequested();
                    // Item1 is the DPL path; Item2 is the image file in the same folder as the
                    // DPL.
                    return new Tuple<string, string>(
                        dplFile,
                        Path.Combine(searchPath, TestPackageUtilities.GetWimImageFileName(package, "RF tuning", this.softwareVersion)));
                }
                catch (OperationCanceledException)
                {
                    // Rethrown so that cancellation stops the search, instead of the general catch
                    // below logging it as a bad package.
                    throw;
                }
                catch (Exception ex)
                {
                    Tracer<FindLocalMmosFilePathCommand>.WriteWarning("Local package cannot be loaded: {0}", ex);
                }
            }

            return null;
        }

        #endregion
    }
}
