/*
 * Builds the package URL by plain concatenation: base B and version 2.1.0 give B2.1.0.zip, so B
 * must already end with any separator or prefix.
 */
using InstallerEvmeTo.Models;

namespace InstallerEvmeTo.Services
{
    public class DownloadPathService
    {
        public string GetWindowsZipUrl(VersionInfo info)
        {
            return info.DownloadUrlWindows +
                info.LatestVersion +
                ".zip";
        }
    }
}
