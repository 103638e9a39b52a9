// STAND-IN for the DPL test-mode package format (outside code that can't be had here). A DPL file
// is read as XML:
//   <Package><Content>
//     <PackageDescription><Revision>1.2</Revision><Extensions>...</Extensions></PackageDescription>
//     <Files><File name="image.wim"><Digest method="...#sha256">hex</Digest><Extensions>...</Extensions></File></Files>
//   </Content></Package>
// Each Extensions element holds any elements (for example typedes:Identification, ft:FileType).
namespace Nokia.Packages.TestModePackage
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Xml;

    public class DplPackage
    {
        private XmlDocument document;

        public void LoadPackage(string path)
        {
            this.document = new XmlDocument();
            this.document.Load(path);
        }

        public Package DeserializePackage()
        {
            var content = (XmlElement)this.document.SelectSingleNode("/Package/Content");
            var description = (XmlElement)content.SelectSingleNode("PackageDescription");
            return new Package(
                new PackageContent(new PackageDescription(description.SelectSingleNode("Revision").InnerText, Extensions.Of(description))),
                content.SelectNodes("Files/File").Cast<XmlElement>().Select(f => new FileType(f)).ToList());
        }
    }

    public class Package
    {
        private readonly IList<FileType> files;

        internal Package(PackageContent content, IList<FileType> files)
        {
            this.Content = content;
            this.files = files;
        }

        public PackageContent Content { get; private set; }

        public IList<FileType> GetAllFilesFromPackage()
        {
            return this.files;
        }
    }

    public class PackageContent
    {
        internal PackageContent(PackageDescription description)
        {
            this.PackageDescription = description;
        }

        public PackageDescription PackageDescription { get; private set; }
    }

    public class PackageDescription
    {
        internal PackageDescription(string revision, Extensions extensions)
        {
            this.Revision = revision;
            this.Extensions = extensions;
        }

        public string Revision { get; private set; }

        public Extensions Extensions { get; private set; }
    }

    public class Extensions
    {
        public XmlElement[] Any { get; private set; }

        internal static Extensions Of(XmlElement owner)
        {
            var extensions = owner.SelectSingleNode("Extensions");
            return new Extensions
            {
                Any = extensions == null ? new XmlElement[0] : extensions.ChildNodes.OfType<XmlElement>().ToArray()
            };
        }
    }

    public class DigestType
    {
        public string method = "http://www.w3.org/2001/04/xmlenc#sha256";
    }

    public class FileType
    {
        private readonly XmlElement element;

        internal FileType(XmlElement element)
        {
            this.element = element;
            this.Name = element.GetAttribute("name");
            this.Extensions = Extensions.Of(element);
        }

        public string Name { get; private set; }

        public Extensions Extensions { get; private set; }

        /// <summary>The digest the package stores for the file, as hex; null when it has none by that method.</summary>
        public string GetDigest(string method)
        {
            var digest = this.element.SelectNodes("Digest").Cast<XmlElement>().FirstOrDefault(d => d.GetAttribute("method") == method);
            return digest == null ? null : digest.InnerText.Trim();
        }

        /// <summary>The file's hash by the digest method, in Base64.</summary>
        public string CalculateHashFor(FileInfo file, string method)
        {
            using (HashAlgorithm hash = method.EndsWith("sha1", StringComparison.Ordinal) ? (HashAlgorithm)SHA1.Create() : SHA256.Create())
            using (var stream = file.OpenRead())
            {
                return Convert.ToBase64String(hash.ComputeHash(stream));
            }
        }
    }
}
