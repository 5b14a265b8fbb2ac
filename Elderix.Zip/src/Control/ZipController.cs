using System.IO;
using System.IO.Compression;

namespace Elderix.Zip.Control
{
    /// <summary>
    /// Packs folders into zip files and unpacks zip data into folders.
    /// </summary>
    public static class ZipController
    {
        /// <summary>
        /// Zips every file below folder, with paths relative to it, into zipFile; an existing zipFile is replaced.
        /// </summary>
        public static void ZipFolder(string folder, string zipFile)
        {
            if (File.Exists(zipFile))
                File.Delete(zipFile);
            ZipFile.CreateFromDirectory(folder, zipFile);
        }

        /// <summary>
        /// Unpacks the zip held in data into folder (created when missing); files already there are overwritten.
        /// </summary>
        public static void UnzipToFolder(byte[] data, string folder)
        {
            Directory.CreateDirectory(folder);
            using (var archive = new ZipArchive(new MemoryStream(data)))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // Entries may be named Windows-style; every kind of separator is taken as one.
                    string name = entry.FullName.Replace('\\', '/');
                    string path = Path.Combine(folder, name.Replace('/', Path.DirectorySeparatorChar));
                    if (name.EndsWith("/"))
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, true);
                }
            }
        }
    }
}
