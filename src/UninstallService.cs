/*
 * Removes an installation in three steps: the desktop shortcut, then the install folder, then the
 * registry record. An exception from the folder delete stops the run before the record is removed.
 */
using InstallerEvmeTo.Services;
using EvmeTo.Installer.Services;

public sealed class UninstallService
{
    private readonly FileCleanupService _cleanup;
    private readonly InstallationPathService _installation;

    public UninstallService()
    {
        _cleanup = new FileCleanupService();
        _installation = new InstallationPathService();
    }

    public void Uninstall(string installPath)
    {

        _cleanup.DeleteDesktopShortcut();

        _cleanup.DeleteFolder(installPath);

        _installation.RemoveInstallationInfo();
    }
}
