/*
 * Unpacks a zip archive into a folder and refuses any entry whose path resolves outside it;
 * InstallFromZipAsync uses it for the app package.
 */
using System.IO.Compression;
using System.IO;

namespace InstallerEvmeTo.Services
{
    /// <summary>
    /// Extract files
    /// </summary>
    public sealed class UnzipService
    {
        public void Extract(string zipFile,
                        string destinationFolder)
        {
            Directory.CreateDirectory(destinationFolder);

            // Full path with exactly one trailing separator, so the prefix test cannot accept a
            // sibling such as C:\AppX when the root is C:\App.
            string destinationRoot = Path.GetFullPath(destinationFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

            using var archive = ZipFile.OpenRead(zipFile);

            foreach (var entry in archive.Entries)
            {
                string targetPath = Path.GetFullPath(Path.Combine(destinationRoot, entry.FullName));

                // For example, an entry ../x.dll under C:\App\ resolves to C:\x.dll and throws.
                // Entries already extracted stay in place.
                if (!targetPath.StartsWith(destinationRoot, System.StringComparison.OrdinalIgnoreCase))
                {
                    throw new IOException("Zip entry is outside of the destination folder: " + entry.FullName);
                }

                // An empty Name marks a directory entry, whose full name ends in a slash.
                if (string.IsNullOrEmpty(entry.Name))
                {
                    Directory.CreateDirectory(targetPath);
                    continue;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(targetPath)!);
                entry.ExtractToFile(targetPath, overwrite: true);
            }
        }
    }
}
