/*
 * Moves an existing installation folder aside to a sibling folder with a backup suffix.
 * RollbackService builds the same name, so it can move the folder back.
 */
using System.IO;

public sealed class BackupService
{
    private const string BackupSuffix= "_backup";
    private readonly TraceService _traceService;

    public BackupService()
    {
        _traceService = TraceService.Instance;
    }

    public void BackupCurrentInstallation(string installationFolder)
    {
        // Sibling path: for example C:\App, or C:\App\ with a trailing separator, becomes
        // C:\App_backup. Keeping it on the same volume lets Directory.Move work, since it cannot
        // move across volumes.
        string backupFolder = installationFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + BackupSuffix;

        _traceService.Write("Backup requested:\n" + installationFolder);
        _traceService.Write("Backup target:\n" + backupFolder);

        // Remove previous temporary backup if it exists.
        if (Directory.Exists(backupFolder))
        {
            _traceService.Write("BackupService: deleting old backup folder");
            // Directory.Move fails when the destination already exists, so any stale backup has to
            // be removed first.
            Directory.Delete(backupFolder, recursive: true);
            _traceService.Write("BackupService: backup folder is deleted");
        }

        // Move current installation to backup.
        if (Directory.Exists(installationFolder))
        {
            _traceService.Write("BackupService: moving installation folder to backupFOlder");
            // If the installation folder is missing, nothing moves, and any earlier backup has
            // already been deleted above.
            Directory.Move(installationFolder, backupFolder);

            _traceService.Write("Backup completed");
        }
    } 
}
