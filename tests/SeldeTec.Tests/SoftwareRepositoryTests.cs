namespace SeldeTec.Tests
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Threading;

    using Microsoft.Antares;
    using SeldeTec.AntaresExtension.SoftwareRepository;

    using Xunit;

    public class SoftwareRepositoryTests
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        private static string Put(string folder, string name, string text)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Writes a DPL and, unless told otherwise, its image with a matching digest.</summary>
        private static string Dpl(string folder, string name, string revision, string productType, string from, string to, bool writeImage = true, bool rightDigest = true)
        {
            string image = name + ".wim";
            byte[] content = System.Text.Encoding.UTF8.GetBytes("image of " + name);
            if (writeImage)
            {
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, image), content);
            }

            string digest = BitConverter.ToString(SHA256.Create().ComputeHash(rightDigest ? content : new byte[1])).Replace("-", string.Empty);
            return Put(folder, name + ".dpl", string.Format(
                @"<Package><Content>
                    <PackageDescription><Revision>{1}</Revision><Extensions>
                      <typedes:Identification xmlns:typedes='urn:typedes'><TypeDesignator>{2}</TypeDesignator></typedes:Identification>
                    </Extensions></PackageDescription>
                    <Files><File name='{0}'><Digest method='http://www.w3.org/2001/04/xmlenc#sha256'>{5}</Digest><Extensions>
                      <ft:FileType xmlns:ft='urn:ft'>MmosWimImage</ft:FileType>
                      <typedes:MmosWimFile xmlns:typedes='urn:typedes'><UseCaseCompatibilities>
                        <Compatibility useCase='RF tuning'><Range from='{3}' to='{4}' /></Compatibility>
                      </UseCaseCompatibilities></typedes:MmosWimFile>
                    </Extensions></File></Files>
                  </Content></Package>",
                image, revision, productType, from, to, digest));
        }

        private static T Run<T>(Microsoft.Antares.Command.Command<T> command, string repository = null, CancellationToken token = default(CancellationToken))
        {
            new ActionContext(repository).Execute(command, token);
            return command.Result;
        }

        [Fact]
        public void TheNewestTestModeDplIsDownloaded()
        {
            string repository = Path.Combine(this.folder, "repo");
            string kind = Path.Combine(repository, "Lumia", "RM-1045", "Test Mode");
            Put(Path.Combine(kind, "1.9"), "old.dpl", "old");
            Put(Path.Combine(kind, "1.10"), "new.dpl", "new");
            Put(Path.Combine(kind, "1.10"), "new.wim", "image");
            Put(Path.Combine(repository, "Lumia", "RM-1045", "Other", "2.0"), "other.dpl", "other");
            string downloads = Path.Combine(this.folder, "downloads");

            string path = Run(new DownloadDplFileCommand("RM-1045", downloads), repository);
            Assert.Equal(Path.Combine(downloads, "new.dpl"), path);
            Assert.Equal("new", File.ReadAllText(path));
            Assert.Equal(string.Empty, Run(new DownloadDplFileCommand("RM-9999", downloads), repository));
        }

        [Fact]
        public void TheHighestSuitableRevisionWithAGoodImageIsFound()
        {
            string major = Path.Combine(this.folder, "major"), minor = Path.Combine(this.folder, "minor");
            Dpl(major, "r9", "1.9", "RM-1045", "1.2.00", "1.4.99");
            string r10 = Dpl(major, "r10", "1.10", "RM-1045", "1.3.00", "1.3.99");
            Dpl(major, "r11", "1.11", "RM-1045", "1.4.00", "1.5.99");
            Dpl(major, "r12", "1.12", "RM-9999", "1.0.00", "9.0.99");
            Dpl(minor, "r13", "1.13", "RM-1045", "1.0.00", "2.0.99", writeImage: false);
            Dpl(minor, "r14", "1.14", "RM-1045", "1.0.00", "2.0.99", rightDigest: false);
            Put(major, "broken.dpl", "<Package/>");

            var found = Run(new FindLocalMmosFilePathCommand(major, minor, "RM-1045", "1.3.05"));
            Assert.Equal(Tuple.Create(r10, Path.Combine(major, "r10.wim")), found);
            found = Run(new FindLocalMmosFilePathCommand(major, "RM-1045", "1.4.01"));
            Assert.Equal(Path.Combine(major, "r11.dpl"), found.Item1);
            Assert.Equal(Path.Combine(major, "r9.dpl"), Run(new FindLocalMmosFilePathCommand(major, "RM-1045", "1.2.00")).Item1);
            Assert.Null(Run(new FindLocalMmosFilePathCommand(major, minor, "RM-1045", "3.0.00")));
            Assert.Null(Run(new FindLocalMmosFilePathCommand(minor, "RM-1045", "1.3.05")));

            var cancelled = new CancellationTokenSource();
            cancelled.Cancel();
            var command = new FindLocalMmosFilePathCommand(major, "RM-1045", "1.3.05");
            Assert.ThrowsAny<OperationCanceledException>(() => new ActionContext(null).Execute(command, cancelled.Token));
        }
    }
}
