/*
 * Puts back the folder that BackupService moved aside, relying on the same _backup suffix.
 */
using System.IO;

public sealed class RollbackService
{
    private readonly TraceService _traceService;
    public RollbackService()
    {
        _traceService = TraceService.Instance;
    }

    public void RestoreBackup(string installationFolder)
    {
        string backup = installationFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + "_backup";

        if (!Directory.Exists(backup))
        {
            return;
        }
        // Directory.Move needs a free destination, so a partial installation is deleted first.
        // Without a backup, nothing is touched.
        if (Directory.Exists(installationFolder))
        {
            Directory.Delete(installationFolder, true);
        }

        Directory.Move(backup, installationFolder);
    }
}
