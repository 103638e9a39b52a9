/*
 * Finds the newest package for a product type in the software repository and downloads its DPL
 * file to a local folder, then returns that file's path. ExecuteCore first runs a latest-package
 * query and then a download command, both through the action context. Context must therefore be
 * set before the command executes. An empty string means the repository returned no package.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Antares;
using Microsoft.Antares.Command;
using Microsoft.Antares.SoftwareRepository;
using Microsoft.Antares.SoftwareRepository.Packages;
using Microsoft.Antares.SoftwareRepository.Model;

namespace SeldeTec.AntaresExtension.SoftwareRepository
{
    /// <summary>
    ///     Download file from web service.
    /// </summary>
    public class DownloadDplFileCommand : Command<string>
    {
        #region Private Fields

        [Dependency]
        internal IActionContext Context;

        private readonly string productType;
        private readonly string downloadPath;

        #endregion

        #region Constructors

        public DownloadDplFileCommand(string productType, string downloadPath)
        {
            this.productType = productType;
            this.downloadPath = downloadPath;
        }

        #endregion

        #region Protected Methods

        protected override string ExecuteCore()
        {
            // Find latest software version by product type.
            GetLatestPackageQuery latestPackageQuery = new GetLatestPackageQuery("Lumia", productType, null, "Test Mode");
            this.Context.Execute(latestPackageQuery, this.CancellationToken);
            SoftwarePackage latestPackage = latestPackageQuery.Result;
            // A missing package is reported as an empty string instead of an exception, so callers
            // must check for it.
            if (latestPackage == null)
            {
                return String.Empty;
            }

            // Find DPL.
            SoftwareFile dplFile = latestPackage.Files.First(
                @file =>
                {
                    // GetExtension yields null for a null name, and the comparison ignores case,
                    // so ".DPL" also matches. If no file matches, First throws
                    // InvalidOperationException.
                    var extension = Path.GetExtension(@file.FileName);
                    return extension != null && extension.Equals(".dpl", StringComparison.OrdinalIgnoreCase);
                });

            // Download DPL.
            var command = new DownloadFileCommand(latestPackage, dplFile, this.downloadPath, true);
            this.Context.Execute(command, this.CancellationToken);
            // The path is built from downloadPath and the file name in the package, not read back
            // from the download command.
            return Path.Combine(this.downloadPath, dplFile.FileName);
        }

        #endregion
    }
}
