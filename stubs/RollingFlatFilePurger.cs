// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.RollingFlatFilePurger
// (Enterprise Library 6, not served here): deletes the oldest archives of a rolling log file.
using System.IO;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public class RollingFlatFilePurger
    {
        private readonly string directory;
        private readonly string baseFileName;
        private readonly int maxArchivedFiles;

        public RollingFlatFilePurger(string directory, string baseFileName, int maxArchivedFiles)
        {
            this.directory = directory;
            this.baseFileName = baseFileName;
            this.maxArchivedFiles = maxArchivedFiles;
        }

        /// <summary>
        /// Deletes the archives beyond the newest maxArchivedFiles; the live file stays.
        /// </summary>
        public void Purge()
        {
            string prefix = Path.GetFileNameWithoutExtension(baseFileName) + ".";
            string extension = Path.GetExtension(baseFileName);
            var archives = new DirectoryInfo(directory).GetFiles()
                .Where(file => file.Name != baseFileName && file.Name.StartsWith(prefix) && file.Name.EndsWith(extension))
                .OrderByDescending(file => file.LastWriteTimeUtc)
                .ThenByDescending(file => file.Name);
            foreach (FileInfo archive in archives.Skip(maxArchivedFiles))
            {
                archive.Delete();
            }
        }
    }
}
