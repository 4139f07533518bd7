/*
 * Keeps the install location and the installed version as two string values under a per-user
 * registry key. CheckInstallationService reads this record to detect an install, and
 * InstallerService writes it after unpacking. The other methods test, remove or establish the
 * record, falling back to a folder under Program Files when nothing is stored or chosen.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace EvmeTo.Installer.Services
{
    public sealed class InstallationPathService
    {
        private const string RegistryPath = @"Software\EvmeTo\Installer";
        private const string InstallPathValue = "InstallPath";
        private const string VersionValue = "Version";

        public void SaveInstallation(string installPath, string version)
        {
            // CreateSubKey opens the key for writing and creates it on the first install.
            using var registryKey = Registry.CurrentUser.CreateSubKey(RegistryPath);

            if (registryKey is null)
            {
                throw new InvalidOperationException("Cannot access installer registry key.");
            }

            registryKey.SetValue(InstallPathValue, installPath, RegistryValueKind.String);
            registryKey.SetValue(VersionValue, version, RegistryValueKind.String);
        }

        public string? GetInstallationPath()
        {
            using var registryKey = Registry.CurrentUser.OpenSubKey(RegistryPath);

            // Null when the key or the value is missing, or when the value is not a string.
            return registryKey?.GetValue(InstallPathValue) as string;
        }

        public string? GetInstalledVersion()
        {
            using var registryKey = Registry.CurrentUser.OpenSubKey(RegistryPath);

            return registryKey?.GetValue(VersionValue) as string;
        }

        public bool IsInstalled()
        {
            var installPath = GetInstallationPath();

            return !string.IsNullOrWhiteSpace(installPath) && Directory.Exists(installPath);
        }

        public void RemoveInstallationInfo()
        {
            using var parentKey = Registry.CurrentUser.OpenSubKey(@"Software\EvmeTo", writable: true);

            if (parentKey is null)
            {
                return;
            }

            // Removes only the Installer subkey with its values. The parent key stays, and a
            // missing subkey is ignored.
            parentKey.DeleteSubKey("Installer", throwOnMissingSubKey: false);
        }

        public string GetDefaultInstallationPath()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                "EvmeTo");
        }

        /// <summary>
        /// Precedence is a non-blank selectedPath, then the stored path, then the default. For
        /// example, with nothing stored and no selection, the result is the Program Files folder,
        /// which is created and written to the registry before it is returned.
        /// </summary>
        public string EnsureInstallationPath(string version, string? selectedPath = null)
        {
            var installPath = GetInstallationPath();

            if (!string.IsNullOrWhiteSpace(selectedPath))
            {
                installPath = selectedPath;
            }

            if (string.IsNullOrWhiteSpace(installPath))
            {
                installPath = GetDefaultInstallationPath();
            }

            Directory.CreateDirectory(installPath);

            SaveInstallation(installPath, version);

            return installPath;
        }
    }
}
