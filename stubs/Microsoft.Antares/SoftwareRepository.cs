// Stand-in for the Antares software repository client (see ActionContext.cs).
namespace Microsoft.Antares.SoftwareRepository.Model
{
    using System.Collections.Generic;

    public class SoftwareFile
    {
        public string FileName { get; internal set; }
    }

    public class SoftwarePackage
    {
        public string Version { get; internal set; }

        public IList<SoftwareFile> Files { get; internal set; }

        internal string Folder { get; set; }
    }
}

namespace Microsoft.Antares.SoftwareRepository
{
    using System;
    using System.IO;
    using System.Linq;

    using Microsoft.Antares.Command;
    using Microsoft.Antares.SoftwareRepository.Model;

    /// <summary>The repository folder.</summary>
    public class Repository
    {
        internal Repository(string folder)
        {
            this.Folder = folder;
        }

        internal string Folder { get; private set; }
    }

    /// <summary>Copies a file of a package into the download folder; the result is its path.</summary>
    public class DownloadFileCommand : Command<string>
    {
        private readonly SoftwarePackage package;
        private readonly SoftwareFile file;
        private readonly string downloadPath;
        private readonly bool overwrite;

        public DownloadFileCommand(SoftwarePackage package, SoftwareFile file, string downloadPath, bool overwrite)
        {
            this.package = package;
            this.file = file;
            this.downloadPath = downloadPath;
            this.overwrite = overwrite;
        }

        protected override string ExecuteCore()
        {
            Directory.CreateDirectory(this.downloadPath);
            string target = Path.Combine(this.downloadPath, this.file.FileName);
            File.Copy(Path.Combine(this.package.Folder, this.file.FileName), target, this.overwrite);
            return target;
        }
    }
}

namespace Microsoft.Antares.SoftwareRepository.Packages
{
    using System;
    using System.IO;
    using System.Linq;

    using Microsoft.Antares.Command;
    using Microsoft.Antares.SoftwareRepository.Model;

    /// <summary>
    /// The newest package of a type for a product type; null when the repository has none. The
    /// folder layout has no level for the product code, so it narrows nothing here.
    /// </summary>
    public class GetLatestPackageQuery : Command<SoftwarePackage>
    {
        [Dependency]
        internal Repository Repository;

        private readonly string productLine;
        private readonly string productType;
        private readonly string packageType;

        public GetLatestPackageQuery(string productLine, string productType, string productCode, string packageType)
        {
            this.productLine = productLine;
            this.productType = productType;
            this.packageType = packageType;
        }

        protected override SoftwarePackage ExecuteCore()
        {
            string folder = Path.Combine(this.Repository.Folder, this.productLine, this.productType, this.packageType);
            if (!Directory.Exists(folder))
            {
                return null;
            }

            return Directory.GetDirectories(folder)
                .Select(d => new SoftwarePackage
                {
                    Folder = d,
                    Version = Path.GetFileName(d),
                    Files = Directory.GetFiles(d).Select(f => new SoftwareFile { FileName = Path.GetFileName(f) }).ToList()
                })
                .OrderByDescending(p => p.Version, new VersionOrder())
                .FirstOrDefault();
        }

        private class VersionOrder : System.Collections.Generic.IComparer<string>
        {
            public int Compare(string x, string y)
            {
                return new Version(x).CompareTo(new Version(y));
            }
        }
    }
}
