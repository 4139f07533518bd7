/*
 * Tests of three things: fetching and mapping the version manifest, InstallerService.DownloadAsync
 * with its cache reuse and SHA-256 check, and the licence copy. Each test starts from
 * TestSupport.Reset and uses a local HTTP server where a download is involved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using InstallerEvmeTo.Models;
using InstallerEvmeTo.Services;
using Xunit;

public class ManifestAndDownloadTests
{
    [Fact]
    public async Task VersionInfoService_MapsManifest_RejectsNullBody_AndSurfacesHttpErrors()
    {
        TestSupport.Reset();
        using var server = new TestSupport.Server(new Dictionary<string, byte[]>
        {
            ["version.json"] = Encoding.UTF8.GetBytes("{\"LatestVersion\":\"2.1.0\",\"DownloadUrlWindows\":\"http://h/EvmeTo-v\",\"Sha256Windows\":\"AB\",\"DownloadUrlHelper\":\"http://h/helper\"}"),
            // Mono's JavaScriptSerializer refuses a JSON null body; an empty one deserializes to null.
            ["empty.json"] = new byte[0],
        });
        var service = new VersionInfoService();

        VersionInfo info = await service.GetVersionInfoAsync(server.BaseUrl + "version.json");

        Assert.Equal("2.1.0", info.LatestVersion);
        Assert.Equal("AB", info.Sha256Windows);
        Assert.Equal("http://h/helper", info.DownloadUrlHelper);
        Assert.Equal("http://h/EvmeTo-v2.1.0.zip", new DownloadPathService().GetWindowsZipUrl(info));
        // An empty body deserializes to null and must come out as InvalidDataException; an
        // unlisted path gets a 404 from the server and surfaces as HttpRequestException.
        await Assert.ThrowsAsync<InvalidDataException>(() => service.GetVersionInfoAsync(server.BaseUrl + "empty.json"));
        await Assert.ThrowsAsync<HttpRequestException>(() => service.GetVersionInfoAsync(server.BaseUrl + "missing.json"));
    }

    [Fact]
    public async Task DownloadAsync_ReusesMatchingCache_AndRejectsMismatchingDownload()
    {
        TestSupport.Reset();
        byte[] body = Encoding.ASCII.GetBytes("installer bytes");
        using var server = new TestSupport.Server(new Dictionary<string, byte[]> { ["file"] = body });
        var installer = new InstallerService();
        Directory.CreateDirectory(AppFolders.Installer);
        // The target already holds bytes whose hash matches.
        File.WriteAllBytes(AppFolders.InstallerExe, body);

        // The expected hash is passed in lower case while Sha256 returns upper case, so the match
        // has to ignore case; no request may be made.
        await installer.DownloadAsync(server.BaseUrl + "file", AppFolders.InstallerExe, TestSupport.Sha256(body).ToLowerInvariant());
        Assert.Equal(0, server.Requests);

        // HelperExe has no cached copy, so exactly one request is made. The served body does not
        // hash to the given value, and ThrowsAsync demands exactly the base Exception type.
        var error = await Assert.ThrowsAsync<Exception>(() =>
            installer.DownloadAsync(server.BaseUrl + "file", AppFolders.HelperExe, TestSupport.Sha256(new byte[] { 1 })));
        Assert.StartsWith("SHA256 verification failed", error.Message);
        Assert.Equal(1, server.Requests);
    }

    [Fact]
    public void CopyLicenseIfAvailable_CopiesLicenseBesideInstaller_AndDoesNothingWithoutOne()
    {
        TestSupport.Reset();
        // CopyLicenseIfAvailable looks beside the running assembly, which here is the test output
        // folder; the first call runs before any file is there.
        string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "license.txt");

        LicenceFileServices.CopyLicenseIfAvailable();
        Assert.False(File.Exists(AppFolders.LicenseFile));

        File.WriteAllText(source, "licence text");
        // The source is deleted even if the copy throws, so later runs start without one.
        try
        {
            LicenceFileServices.CopyLicenseIfAvailable();
        }
        finally
        {
            File.Delete(source);
        }
        Assert.Equal("licence text", File.ReadAllText(AppFolders.LicenseFile));
    }
}
