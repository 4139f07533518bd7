/*
 * Tests of the installation record, the check built on it, and extraction.
 * CheckInstallationService is read against records saved by InstallationPathService, and
 * UnzipService gets one nested entry and one entry that leads out of the target folder. Each test
 * starts from TestSupport.Reset.
 */
using System.IO;
using System.IO.Compression;
using EvmeTo.Installer.Services;
using InstallerEvmeTo.Services;
using Xunit;

public class RecordAndUnzipTests
{
    [Fact]
    public void CheckInstallation_ReportsNoInstall_OtherVersion_SameVersion_AndDeletedFolder()
    {
        string installPath = Path.Combine(TestSupport.Reset(), "App");
        var check = new CheckInstallationService();
        var record = new InstallationPathService();

        Assert.False(check.Check("1.0.0").ExistsInstallationPath);

        Directory.CreateDirectory(installPath);
        File.WriteAllText(Path.Combine(installPath, "EvmeTo.exe"), "");
        record.SaveInstallation(installPath, "1.0.0");
        // Checking a different version reports the stored path and its version 1.0.0, but not as
        // already installed.
        var other = check.Check("1.1.0");
        Assert.True(other.ExistsInstallationPath);
        Assert.False(other.IsVersionAlreadyInstalled);
        Assert.Equal("1.0.0", other.Version);
        Assert.True(check.Check("1.0.0").IsVersionAlreadyInstalled);

        // With the folder deleted but the record kept, Check must report no installation.
        Directory.Delete(installPath, true);
        Assert.False(check.Check("1.0.0").ExistsInstallationPath);
    }

    [Fact]
    public void EnsureInstallationPath_PrefersSelectedThenStoredThenDefault_AndRecordCanBeRemoved()
    {
        string folder = TestSupport.Reset();
        var record = new InstallationPathService();
        string stored = Path.Combine(folder, "Stored"), selected = Path.Combine(folder, "Selected");
        // Under Mono the default folder is relative (no Program Files), so it lands here.
        System.Environment.CurrentDirectory = folder;

        // A blank selection, here one space, falls back to the default path because nothing is
        // stored yet.
        Assert.Equal(record.GetDefaultInstallationPath(), record.EnsureInstallationPath("1.0.0", " "));
        record.SaveInstallation(stored, "1.0.0");
        Assert.Equal(stored, record.EnsureInstallationPath("1.0.0"));
        // A selected path wins over the stored one and rewrites the record, version 1.1.0
        // included.
        Assert.Equal(selected, record.EnsureInstallationPath("1.1.0", selected));
        Assert.Equal("1.1.0", record.GetInstalledVersion());
        Assert.True(record.IsInstalled());

        record.RemoveInstallationInfo();
        Assert.Null(record.GetInstallationPath());
        Assert.Null(record.GetInstalledVersion());
    }

    [Fact]
    public void Unzip_ExtractsNestedEntries_AndRefusesEntriesOutsideTheFolder()
    {
        string folder = TestSupport.Reset();
        string zipFile = Path.Combine(folder, "p.zip");
        using (var archive = ZipFile.Open(zipFile, ZipArchiveMode.Create))
        {
            // An entry two folders deep; extraction has to create both subfolders.
            archive.CreateEntry("sub/deep/a.txt");
        }
        new UnzipService().Extract(zipFile, Path.Combine(folder, "App"));
        Assert.True(File.Exists(Path.Combine(folder, "App", "sub", "deep", "a.txt")));

        // ../App2/x.txt resolves to a sibling whose name begins with "App", so a plain prefix test
        // on the path would not catch it; the whole folder must be compared.
        File.WriteAllBytes(zipFile, TestSupport.Package("1.0.0", extraEntry: "../App2/x.txt"));
        Assert.Throws<IOException>(() => new UnzipService().Extract(zipFile, Path.Combine(folder, "App")));
        Assert.False(File.Exists(Path.Combine(folder, "App2", "x.txt")));
    }
}
