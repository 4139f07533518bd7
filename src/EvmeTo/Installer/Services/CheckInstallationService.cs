/*
 * Decides which path the installer takes by comparing the stored registry record with the
 * advertised latest version. Check reads the stored install path and version through
 * InstallationPathService. It then tests the folder and the main executable on disk and packs the
 * answers into an immutable result that Program branches on.
 */
using System.IO;
using EvmeTo.Installer.Services;

/// <summary>
/// Read-only snapshot of the check. StoredInstallPath and Version hold whatever the registry
/// contained and may be null.
/// </summary>
public sealed class InstallationCheckResult
{
    public bool ExistsInstallationPath { get; }
    public bool IsVersionAlreadyInstalled { get; }
    public string StoredInstallPath { get; }
    public string Version { get; }

    public InstallationCheckResult(bool existsInstallationPath,
                                  bool isVersionAlreadyInstalled,
                                  string storedInstallPath,
                                  string version)
    {
        ExistsInstallationPath = existsInstallationPath;
        IsVersionAlreadyInstalled = isVersionAlreadyInstalled;
        StoredInstallPath = storedInstallPath;
        Version = version;
    }
}

namespace EvmeTo.Installer.Services
{

    public sealed class CheckInstallationService
    {
        private readonly InstallationPathService _installationPathService;
        private readonly InstallationCheckResult checkResult;

        public CheckInstallationService()
        {
            _installationPathService = new InstallationPathService();
        }

        public InstallationCheckResult Check(string latestVersion)
        {
            var installationPath = _installationPathService.GetInstallationPath();
            var installedVersion = _installationPathService.GetInstalledVersion();

            // True only when the stored path is non-blank and the folder still exists, so a
            // deleted folder counts as no installation.
            var hasInstallPath = !string.IsNullOrWhiteSpace(installationPath) &&
                                 Directory.Exists(installationPath);

            var hasMainExe = false;

            if (hasInstallPath)
            {
                var exePath = Path.Combine(installationPath, "EvmeTo.exe");
                hasMainExe = File.Exists(exePath);
            }

            // Ordinal, case-sensitive string match: 1.2 and 1.2.0 differ, so an update is offered.
            // A null stored version never matches a non-null latest version.
            var isVersionAlreadyInstalled = hasMainExe &&
                                            installedVersion == latestVersion;

            return new InstallationCheckResult(
                hasInstallPath,
                isVersionAlreadyInstalled,
                installationPath,
                installedVersion);
        }
    }
}
