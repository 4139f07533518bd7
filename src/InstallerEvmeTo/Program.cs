/*
 * Entry point that chooses between a fresh install, a no-op, a silent update and a prompted
 * update. It copies any available license, downloads the version manifest and checks the registry
 * record against the latest version. Then MainForm handles a missing install and a matching
 * version only informs the user. A cached package with a matching hash is installed in place once
 * the app closes, and any other case asks before opening ProgressForm.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvmeTo.Installer.Services;
using InstallerEvmeTo.Models;
using InstallerEvmeTo.Services;
using System;


namespace InstallerEvmeTo
{
    internal static class Program
    {
        private static readonly CheckInstallationService _checkInstallationService
            = new CheckInstallationService();

        private static readonly VersionInfoService _versionService = new VersionInfoService();

        // Main stays synchronous so that [STAThread] holds and the forms run on this STA thread;
        // an await here would resume them on a thread-pool thread. It blocks on the tasks only
        // before any form or message box exists, so no synchronization context can deadlock.
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            LicenceFileServices.CopyLicenseIfAvailable();
            // EVMETO_VERSION_URL points the installer at another update server.
            string infoUrl = Environment.GetEnvironmentVariable("EVMETO_VERSION_URL")
                ?? "https://updates.example/versionInfo/version.json";

            VersionInfo versionInfo = _versionService.GetVersionInfoAsync(infoUrl).GetAwaiter().GetResult();

            var installationStatus = _checkInstallationService.Check(versionInfo.LatestVersion);

            // Either the registry entry is missing or its folder was deleted, so this is treated
            // as a fresh install.
            if (!installationStatus.ExistsInstallationPath)
            {
                Application.Run(new MainForm(versionInfo));
                return;
            }
           
            if (installationStatus.IsVersionAlreadyInstalled)
            {
                MessageBox.Show(
                    $"This version {versionInfo.LatestVersion} is already installed at:\n\n{installationStatus.StoredInstallPath}",
                    "EvmeTo Installer");
                return;
            }

            // The same path that ProgressForm uses when it caches the package.
            string zipFile = UpdateFiles.GetZipPath(versionInfo.LatestVersion);

            // A package left from an earlier download is reused only when its SHA-256 matches the
            // manifest. This silent path installs into the stored folder without showing any form.
            if (File.Exists(zipFile) &&
                new HashService().Verify(zipFile, versionInfo.Sha256Windows))
            {
                WaitForApplicationExitAsync("EvmeTo").GetAwaiter().GetResult();
                var installerService = new InstallerService();
                installerService.InstallFromZipAsync(versionInfo, installationStatus.StoredInstallPath, zipFile).GetAwaiter().GetResult();
            }
            
            else
            {

                var result = MessageBox.Show(
                    $"A new version is available.\n\n" +
                    $"Installed version: {installationStatus.Version}\n" +
                    $"New version: {versionInfo.LatestVersion}\n\n" +
                    $"Location:\n{installationStatus.StoredInstallPath}\n\n" +
                    $"Do you want to update?",
                    "EvmeTo Update",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Information);

                // Cancel simply ends the program and leaves the installed version in place.
                if (result == DialogResult.OK)
                {
                    Application.Run(new ProgressForm(
                        versionInfo,
                        installationStatus.StoredInstallPath));
                }

            }
        }

        /// <summary>
        /// Polls by process name, without extension, every 500 ms. With the default 30 seconds that
        /// is about 60 checks; an app that exits after 2 seconds is seen as gone on about the fifth
        /// check. The Process objects are disposed each round, and a timeout throws, so
        /// installation never starts over a running app.
        /// </summary>
        private static async Task WaitForApplicationExitAsync(string processName, int timeoutSeconds = 30)
        {
            var timeout = DateTime.UtcNow.AddSeconds(timeoutSeconds);

            while (DateTime.UtcNow < timeout)
            {
                var processes = System.Diagnostics.Process.GetProcessesByName(processName);

                if (processes.Length == 0)
                {
                    return;
                }

                foreach (var process in processes)
                {
                    process.Dispose();
                }

                await Task.Delay(500);
            }

            throw new Exception($"Application {processName} did not exit in time.");
        }

    }
}
