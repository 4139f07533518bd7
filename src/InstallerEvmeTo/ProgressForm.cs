/*
 * Modal window that performs a full download and install once it is shown. OnShown downloads the
 * installer and helper executables into their per-user folders, then the versioned package into
 * the cache. Each file is checked against its SHA-256 from the manifest, and InstallerService
 * finally unpacks and starts the app. Every step reports through SetStatus and SetProgress, and
 * the form closes itself whether the work succeeds or fails.
 */
using System;
using System.Windows.Forms;
using InstallerEvmeTo.Models;
using InstallerEvmeTo.Services;

namespace InstallerEvmeTo
{
    public partial class ProgressForm : Form
    {
        private readonly InstallerService _installerService;
        private readonly VersionInfo _versionInfo;
        private readonly string _installPath;

        public ProgressForm(VersionInfo versionInfo, string installPath)
        {
            InitializeComponent();

            _versionInfo = versionInfo;
            _installPath = installPath;

            _installerService = new InstallerService();
        }

        /// <summary>
        /// Runs from OnShown so the window is visible before the work begins. Any failing step
        /// skips the remaining steps, and its message is shown in a box.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            SetStatus("Starting installer...");
            SetProgress(0);

            try
            {
                // Each download reports from 0 to 100 on its own, so the bar restarts for every
                // file.
                await _installerService.DownloadAsync(
                    _versionInfo.DownloadUrlInstaller,
                    AppFolders.InstallerExe,
                    _versionInfo.Sha256Installer,
                    new Progress<InstallerProgress>(progress =>
                    {
                        SetProgress(progress.Percentage);
                        SetStatus(progress.Status);
                    }));

                await _installerService.DownloadAsync(
                    _versionInfo.DownloadUrlHelper,
                    AppFolders.HelperExe,
                    _versionInfo.Sha256Helper,
                    new Progress<InstallerProgress>(progress =>
                    {
                        SetProgress(progress.Percentage);
                        SetStatus(progress.Status);
                    }));

                // The same path that Program checks for a cached package on a later run.
                string zipFile = UpdateFiles.GetZipPath(_versionInfo.LatestVersion);

                var downloadPathService = new DownloadPathService();
                string windowsUrl = downloadPathService.GetWindowsZipUrl(_versionInfo);    

                await _installerService.DownloadAsync(
                    windowsUrl,
                    zipFile,
                    _versionInfo.Sha256Windows,
                    new Progress<InstallerProgress>(progress =>
                    {
                        SetProgress(progress.Percentage);
                        SetStatus(progress.Status);
                    }));

                SetStatus("Installing...");

                await _installerService.InstallFromZipAsync(
                    _versionInfo,
                    _installPath,
                    zipFile);

                SetProgress(100);

                SetStatus("Installation finished.");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            Close();
        }

        public void SetStatus(string message)
        {

            // Invoke runs the update on the UI thread and blocks until it is done, since controls
            // may only be changed from the thread that created them.
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                        SetStatus(message)));
                return;

            }

            lblStatus.Text = message;
        }
        public void SetProgress(double value)
        {

            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                        SetProgress(value)));
                return;
            }

            // Truncates the value, then clamps it to the bar's range, which defaults to 0 to 100.
            // For example, 99.7 shows 99, 104 shows 100, and a negative value shows the minimum.
            int safeValue =
                Math.Max(progressBar1.Minimum,
                    Math.Min((int)value,
                            progressBar1.Maximum));

            progressBar1.Value = safeValue;

            lblPercentage.Text =
                $"{safeValue}%";
        }
    }
}
