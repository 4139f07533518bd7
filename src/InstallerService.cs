/*
 * Runs the download and install steps for the forms and Program. DownloadAsync fetches one file
 * through DownloadService. It skips the fetch when a file already on disk matches its SHA-256 and
 * throws when the fresh copy does not match. InstallFromZipAsync then moves any current
 * installation aside, unpacks a package into the target folder, records the folder and version in
 * the registry, starts the app and removes the cached zip. When unpacking or starting fails, the
 * previous installation is moved back.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using InstallerEvmeTo.Models;
using InstallerEvmeTo.Services;
using EvmeTo.Installer.Services;

public class InstallerService
{
    private readonly TraceService _traceService;
    private readonly DownloadService _downloadService;
    private readonly HashService _hashService;
    private readonly InstallationPathService _installationPathService;
    private readonly BackupService _backupService;
    private readonly UnzipService _unzipService;
    private readonly RunService _runService;
    private readonly ShortcutService _shortcutService;
    private readonly FileCleanupService _fileCleanupService;
    private readonly RollbackService _rollbackService;
    private readonly UninstallService _uninstallService;


    public InstallerService()
    {
        _traceService = TraceService.Instance;
        _downloadService = new DownloadService();
        _hashService = new HashService();
        _installationPathService = new InstallationPathService();
        _backupService = new BackupService();
        _unzipService = new UnzipService();
        _runService = new RunService();
        _shortcutService = new ShortcutService();
        _fileCleanupService = new FileCleanupService();
        _rollbackService = new RollbackService();
        _uninstallService = new UninstallService();
    }

    /// <summary>
    /// Each reported percentage is wrapped with a status naming the file. The
    /// Progress&lt;double&gt; is created here, so its callbacks post to the synchronization context
    /// of the thread that calls this method.
    /// </summary>
    public async Task DownloadAsync(string downloadUrl,
                                string localFile,
                                string expectedSha256,
                                IProgress<InstallerProgress>? progress = null)
    {
        // Cache hit: an existing file with the expected hash is reused without any network
        // request.
        if (File.Exists(localFile))
        {
            if (_hashService.Verify(localFile, expectedSha256))
            {
                return;
            }
        }

        // DownloadService opens the file with FileMode.Create, which needs the parent folder to
        // exist.
        Directory.CreateDirectory(Path.GetDirectoryName(localFile)!);

        await _downloadService.DownloadFileAsync(
            downloadUrl,
            localFile,
            new Progress<double>(value =>
            {
                progress?.Report(new InstallerProgress
                {
                    Status = $"Downloading {Path.GetFileName(localFile)}",
                    Percentage = value
                });
            }));

        // A mismatched file stays on disk. On the next call it fails the check at the top and is
        // downloaded again over itself.
        if (!_hashService.Verify(localFile, expectedSha256))
        {
            throw new Exception(
                $"SHA256 verification failed for {localFile}");
        }
    }

    /// <summary>
    /// The order matters: the current installation is moved aside first, and the registry records
    /// the new version before the app starts. A failure from unpacking to the start rolls the folder
    /// back and propagates, so the zip is deleted only after a successful start and a failure
    /// leaves the package in the cache.
    /// </summary>
    public async Task InstallFromZipAsync(VersionInfo versionInfo,
                                      string installPath,
                                      string zipFile)
    {
        _traceService.Write("Installing from:\n" + zipFile);
        _traceService.Write("Extracting:\n" + zipFile + "\nTo:\n" + installPath);


        // Resets attributes such as read-only on the folder's top-level files before extraction
        // overwrites them; files in subfolders keep their attributes.
        ClearFileAttributes(installPath);

        try
        {
            _backupService.BackupCurrentInstallation(installPath);

            _unzipService.Extract(zipFile,
                installPath);

            _traceService.Write("Extracting completed");

            _shortcutService.CreateDesktopShortcut(installPath);

            _installationPathService.SaveInstallation(
                installPath,
                versionInfo.LatestVersion);

            _traceService.Write("Starting installationPath:\n" + installPath + "\n");
            _runService.Start(installPath);
        }
        catch
        {
            // Puts the moved-aside installation back; after a fresh install nothing is touched.
            _rollbackService.RestoreBackup(installPath);
            throw;
        }

        // A failure to delete the zip is only logged, so a finished install is not reported as
        // failed.
        try
        {
            _traceService.Write("Deleting zip: " + zipFile);

            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
                _traceService.Write("Zip deleted successfully");
            }
            else
            {
                _traceService.Write("Zip file does not exist");
            }
        }
        catch (Exception ex)
        {
            _traceService.Write("Zip delete failed: " + ex.Message);
        }

        // All the steps above run synchronously on the caller's thread.
        await Task.CompletedTask;
    }

    private void ClearFileAttributes(string folder)
    {
        if (!Directory.Exists(folder))
        {
            _traceService.Write("Attribute cleanup skipped. Folder does not exist: " + folder);
            return;
        }
        
        foreach (var file in Directory.GetFiles(folder))
        {
            try
            {
                File.SetAttributes(file, FileAttributes.Normal);
                _traceService.Write("Attributes cleared: " + file);
            }
            catch (Exception ex)
            {
                _traceService.Write($"Could not clear attributes for {file}:\n{ex}");
            }
        }
    }
    private void ReportProgress(IProgress<InstallerProgress>? progress, string status, double percentage)
    {
        progress?.Report(new InstallerProgress
        {
            Status = status,
            Percentage = percentage,
        });
    }
}
