/*
 * The version manifest (version.json). VersionInfoService fills it by property name: the latest
 * version, and a download URL with its SHA-256 for the package, the installer and the helper.
 */
namespace InstallerEvmeTo.Models
{
    public class VersionInfo
    {
        public string LatestVersion { get; set; }

        /// <summary>
        /// Base of the package URL; DownloadPathService appends the version and .zip.
        /// </summary>
        public string DownloadUrlWindows { get; set; }
        public string Sha256Windows { get; set; }
        public string DownloadUrlInstaller { get; set; }
        public string Sha256Installer { get; set; }
        public string DownloadUrlHelper { get; set; }
        public string Sha256Helper { get; set; }
    }
}
