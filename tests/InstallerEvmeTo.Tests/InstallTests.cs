/*
 * End-to-end tests of the installer against a local HTTP server from TestSupport. The first runs
 * the real entry point and MainForm through a full install. The second calls
 * InstallerService.InstallFromZipAsync directly to update over an existing install and to check
 * both rollback paths. The third installs and then uninstalls. Each test starts with
 * TestSupport.Reset, so no record, per-user folder or desktop shortcut is left from an earlier
 * test. Results are read back from disk, from the installation record and from the log that the
 * packaged EvmeTo.exe appends to when started.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using EvmeTo.Installer.Services;
using InstallerEvmeTo;
using InstallerEvmeTo.Models;
using InstallerEvmeTo.Services;
using Xunit;

public class InstallTests
{
    /// <summary>
    /// Path of the desktop shortcut that an install must create and an uninstall must remove.
    /// </summary>
    private static readonly string Shortcut = Path.Combine(
        System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "EvmeTo.lnk");

    [Fact]
    public void Program_ShowsMainFormOnSTAThread_ThenDownloadsVerifiesUnpacksRecordsStartsAndMakesShortcut()
    {
        string installPath = Path.Combine(TestSupport.Reset(), "App");
        byte[] package = TestSupport.Package("1.0.0");
        byte[] installerExe = Encoding.ASCII.GetBytes("installer");
        byte[] helperExe = Encoding.ASCII.GetBytes("helper");
        // The server looks files up by path. The package key is DownloadUrlWindows plus version
        // plus .zip: "EvmeTo-v" + "1.0.0" + ".zip".
        var files = new Dictionary<string, byte[]>
        {
            ["EvmeTo-v1.0.0.zip"] = package, ["installer"] = installerExe, ["helper"] = helperExe,
        };
        using var server = new TestSupport.Server(files);
        var info = new VersionInfo
        {
            LatestVersion = "1.0.0",
            DownloadUrlWindows = server.BaseUrl + "EvmeTo-v", Sha256Windows = TestSupport.Sha256(package),
            DownloadUrlInstaller = server.BaseUrl + "installer", Sha256Installer = TestSupport.Sha256(installerExe),
            DownloadUrlHelper = server.BaseUrl + "helper", Sha256Helper = TestSupport.Sha256(helperExe),
        };

        // The manifest is added after the server has started, which still works because the
        // server's loop reads this same dictionary. JavaScriptSerializer writes the property names
        // that VersionInfoService maps by name.
        files["version.json"] = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(info));
        System.Environment.SetEnvironmentVariable("EVMETO_VERSION_URL", server.BaseUrl + "version.json");

        // Started as the runtime starts it: on an STA thread only when the entry point carries
        // [STAThread]. MainForm must run on one, since its Browse button opens a folder dialog.
        var entryPoint = typeof(MainForm).Assembly.EntryPoint;
        // Invoking with null arguments fits an entry point that takes no parameters.
        var program = new Thread(() => entryPoint.Invoke(null, null));
        program.SetApartmentState(entryPoint.IsDefined(typeof(System.STAThreadAttribute), false) ? ApartmentState.STA : ApartmentState.MTA);
        program.Start();
        MainForm? mainForm = null;
        // Polls up to 100 times, 100 ms apart (about 10 s), for the form to open; if it never
        // does, mainForm stays null and BeginInvoke below throws.
        for (int i = 0; i < 100 && mainForm == null; i++)
        {
            Thread.Sleep(100);
            mainForm = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
        }
        var apartment = ApartmentState.Unknown;
        // BeginInvoke runs the lambda on the form's own thread, so the apartment read there is the
        // program thread's, and the text box and button are touched from the thread that owns
        // them.
        mainForm!.BeginInvoke(new System.Action(() =>
        {
            apartment = Thread.CurrentThread.GetApartmentState();
            mainForm.Controls.Find("txtInstallFolder", true)[0].Text = installPath;
            ((Button)mainForm.Controls.Find("btnInstall", true)[0]).PerformClick();
        }));
        // The assertions below run only once the entry point has returned, that is, after the form
        // has closed.
        program.Join();

        Assert.Equal(ApartmentState.STA, apartment);

        // The installer and helper copies must equal the served bytes, which they can only do
        // after downloading and passing their SHA-256 checks.
        Assert.Equal(installerExe, File.ReadAllBytes(AppFolders.InstallerExe));
        Assert.Equal(helperExe, File.ReadAllBytes(AppFolders.HelperExe));
        // The started program logged "1.0.0 " and a time, so the new install was launched; after
        // that the cached zip must be gone.
        Assert.StartsWith("1.0.0 ", TestSupport.WaitForRun(installPath));
        Assert.False(File.Exists(UpdateFiles.GetZipPath("1.0.0")));
        var record = new InstallationPathService();
        Assert.Equal(installPath, record.GetInstallationPath());
        Assert.Equal("1.0.0", record.GetInstalledVersion());

        // The shortcut is read as raw bytes rather than through a shell API: fixed header bytes
        // are compared, and the installed EvmeTo.exe path must appear in its text under the
        // default encoding.
        byte[] link = File.ReadAllBytes(Shortcut);
        Assert.Equal(0x4C, link[0]);
        Assert.Equal(new System.Guid("00021401-0000-0000-C000-000000000046").ToByteArray(), link.Skip(4, 16));
        Assert.Contains(Path.Combine(installPath, "EvmeTo.exe"), Encoding.Default.GetString(link));
    }

    [Fact]
    public async Task InstallFromZip_UpdatesInPlace_AndRollsBackAFailedUpdate()
    {
        string installPath = Path.Combine(TestSupport.Reset(), "App");
        var installer = new InstallerService();
        var record = new InstallationPathService();
        var v1 = new VersionInfo { LatestVersion = "1.0.0" };
        var v2 = new VersionInfo { LatestVersion = "1.1.0" };
        // Installs 1.0.0 from a package written straight into the cache, so no download takes
        // place.
        await installer.InstallFromZipAsync(v1, installPath, TestSupport.CachePackage(v1, TestSupport.Package("1.0.0")));
        // Lets the started 1.0.0 finish writing its log before the folder is changed again.
        TestSupport.WaitForRun(installPath);

        // Zip-slip entry: refused before the record is written, so files and record stay at 1.0.0.
        string zipFile = TestSupport.CachePackage(v2, TestSupport.Package("1.1.0", extraEntry: "../outside.txt"));
        await Assert.ThrowsAsync<IOException>(() => installer.InstallFromZipAsync(v2, installPath, zipFile));
        Assert.Equal("1.0.0", File.ReadAllText(Path.Combine(installPath, "version.txt")));
        Assert.Equal("1.0.0", record.GetInstalledVersion());
        // The zip entry would resolve to a sibling of the install folder; nothing may be written
        // there.
        Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(installPath), "outside.txt")));

        // No EvmeTo.exe: the start fails, the folder is rolled back and the zip stays cached.
        zipFile = TestSupport.CachePackage(v2, TestSupport.Package("1.1.0", withExe: false));
        await Assert.ThrowsAsync<FileNotFoundException>(() => installer.InstallFromZipAsync(v2, installPath, zipFile));
        Assert.Equal("1.0.0", File.ReadAllText(Path.Combine(installPath, "version.txt")));
        Assert.True(File.Exists(Path.Combine(installPath, "EvmeTo.exe")));
        Assert.True(File.Exists(zipFile));

        // A good package must still install after the two failures, showing that the rollbacks
        // left folder and record usable. zipFile names this same cache path, because CachePackage
        // derives it from the version alone.
        await installer.InstallFromZipAsync(v2, installPath, TestSupport.CachePackage(v2, TestSupport.Package("1.1.0")));
        Assert.Contains("1.1.0 ", TestSupport.WaitForRun(installPath));
        Assert.Equal("1.1.0", record.GetInstalledVersion());
        Assert.False(File.Exists(zipFile));
    }

    [Fact]
    public async Task Uninstall_RemovesShortcutFolderAndRecord()
    {
        string installPath = Path.Combine(TestSupport.Reset(), "App");
        var v1 = new VersionInfo { LatestVersion = "1.0.0" };
        await new InstallerService().InstallFromZipAsync(v1, installPath, TestSupport.CachePackage(v1, TestSupport.Package("1.0.0")));
        TestSupport.WaitForRun(installPath);
        Assert.True(File.Exists(Shortcut));

        // The path is passed in explicitly; the record is checked afterwards to confirm it was
        // cleared as well.
        new UninstallService().Uninstall(installPath);

        Assert.False(File.Exists(Shortcut));
        Assert.False(Directory.Exists(installPath));
        Assert.Null(new InstallationPathService().GetInstallationPath());
    }
}

static class ByteArrayExtensions
{
    /// <summary>
    /// Copies count bytes from offset into a new array. With two arguments this is chosen over
    /// LINQ's Skip, and Array.Copy throws if the range runs past the end.
    /// </summary>
    public static byte[] Skip(this byte[] data, int offset, int count)
    {
        var part = new byte[count];
        System.Array.Copy(data, offset, part, 0, count);
        return part;
    }
}
