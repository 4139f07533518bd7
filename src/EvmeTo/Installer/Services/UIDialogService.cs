/*
 * Wraps the modal Windows Forms dialogs the installer shows: a folder picker, plus information and
 * error message boxes with fixed captions.
 */
using System.Windows.Forms;

namespace EvmeTo.Installer.Services
{
    public sealed class UIDialogService
    {
        /// <summary>
        /// Opens at currentFolder and returns the chosen path, or null when the user cancels. The
        /// dialog is disposed on return.
        /// </summary>
        public string? SelectFolder(string currentFolder)
        {
            using var dialog = new FolderBrowserDialog()
            {
                Description = "Select EvmeTo installation folder",
                SelectedPath = currentFolder,
                ShowNewFolderButton = true
            };

            return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
        }

        public void ShowInfo(string message)
        {
            MessageBox.Show(
                message,
                "EvmeTo Installer",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        public void ShowError(string message)
        {
            MessageBox.Show(
                message,
                "EvmeTo Installer Error",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }
}
