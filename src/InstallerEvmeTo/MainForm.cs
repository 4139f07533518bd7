/*
 * First-install window. The user picks a folder, which starts with the designer default, and
 * Install hands it together with the version manifest to a ProgressForm.
 */
using System;
using System.Windows.Forms;
using InstallerEvmeTo.Models;
using InstallerEvmeTo.Services;
using EvmeTo.Installer.Services;

namespace InstallerEvmeTo
{
    public partial class MainForm : Form
    {
        private readonly InstallerService _installerService;
        private readonly UIDialogService _uiDialogService;
        private readonly InstallationPathService _installationPathService;
        private readonly VersionInfo _versionInfo;

        public MainForm(VersionInfo versionInfo)
        {
            InitializeComponent();

            this.Text = "EvmeTo Installer";

            _versionInfo = versionInfo;


            _uiDialogService = new UIDialogService();

            _installerService = new InstallerService();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // A cancelled dialog returns null, which leaves the typed folder unchanged.
            var selected = _uiDialogService.SelectFolder(txtInstallFolder.Text);

            if (!string.IsNullOrWhiteSpace(selected))
            {
                txtInstallFolder.Text = selected;
            }
        }

        private async void installButton_Click(object sender, EventArgs e)
        {
            // Hidden rather than closed, so it can own the modal progress dialog. Closing it
            // afterwards ends Application.Run in Program.
            this.Hide();

            using var progressForm =
                new ProgressForm(_versionInfo,
                                txtInstallFolder.Text);

            // Blocks until the progress form closes, which it does after either success or an
            // error.
            progressForm.ShowDialog(this);

            Close();
        }
    }
}
