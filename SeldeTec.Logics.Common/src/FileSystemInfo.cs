// In namespace SeldeTec, not SeldeTec.Logics.Common: its callers also use System.IO, whose
// FileSystemInfo would make the name ambiguous; a type in an enclosing namespace is found first.
namespace SeldeTec
{
    using System;
    using System.IO;

    /// <summary>
    /// The program's own folders. Under Mono the user folders follow XDG_CONFIG_HOME (AppData),
    /// XDG_DATA_HOME (Localdata) and HOME (Documents).
    /// </summary>
    public static class FileSystemInfo
    {
        private const string ProgramFolder = "SeldeTec";

        public enum SpecialFolder
        {
            AppData,
            Progdata,
            Localdata,
            Documents
        }

        public static string AppDataPath(SpecialFolder folder, bool create)
        {
            Environment.SpecialFolder system;
            switch (folder)
            {
                case SpecialFolder.AppData: system = Environment.SpecialFolder.ApplicationData; break;
                case SpecialFolder.Progdata: system = Environment.SpecialFolder.CommonApplicationData; break;
                case SpecialFolder.Localdata: system = Environment.SpecialFolder.LocalApplicationData; break;
                default: system = Environment.SpecialFolder.MyDocuments; break;
            }

            string path = Path.Combine(Environment.GetFolderPath(system), ProgramFolder);
            if (create)
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }
    }
}
