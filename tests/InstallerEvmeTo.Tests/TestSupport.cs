/*
 * Shared by the tests: the run's HOME is a fresh temporary folder (README), so AppFolders, the
 * desktop and Mono's registry live there; Reset clears them between tests. Serve answers HTTP on
 * 127.0.0.1 only, and Package builds a zip around the stand-in EvmeTo.exe from stubs/.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using EvmeTo.Installer.Services;
using InstallerEvmeTo.Models;
using InstallerEvmeTo.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The assembly attribute above runs tests one at a time, which these helpers need because every
/// test shares the same per-user folders, record and desktop shortcut.
/// </summary>
static class TestSupport
{
    /// <summary>
    /// Clears the record, the whole local app folder and the desktop shortcut, then returns a new
    /// empty temp folder with a unique name; earlier temp folders stay in place.
    /// </summary>
    public static string Reset()
    {
        new InstallationPathService().RemoveInstallationInfo();
        new FileCleanupService().DeleteFolder(AppFolders.Local);
        new FileCleanupService().DeleteDesktopShortcut();
        string folder = Path.Combine(Path.GetTempPath(), "evmeto-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public sealed class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        public string BaseUrl { get; }
        public int Requests;

        public Server(Dictionary<string, byte[]> files)
        {
            // Binding port 0 lets the system choose a free loopback port, which is then released
            // for HttpListener to use.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            // Serves on a background task until Dispose closes the listener; GetContext then
            // throws and the loop returns.
            Task.Run(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = _listener.GetContext(); } catch { return; }
                    // Counts every request, found or not, using Interlocked because the test
                    // thread reads Requests.
                    Interlocked.Increment(ref Requests);
                    // The key is the URL path without its leading slash, so /version.json looks up
                    // "version.json"; anything else gets a 404 with an empty body.
                    if (files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out var body))
                    {
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => _listener.Close();
    }

    /// <summary>
    /// Builds the zip in memory: EvmeTo.exe from the test output folder unless withExe is false,
    /// version.txt holding the version, and optionally one single-byte entry whose name is used as
    /// given, so it can point outside the folder.
    /// </summary>
    public static byte[] Package(string version, bool withExe = true, string? extraEntry = null)
    {
        using var stream = new MemoryStream();
        using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
        {
            void Add(string name, byte[] data)
            {
                using var entry = archive.CreateEntry(name).Open();
                entry.Write(data, 0, data.Length);
            }
            if (withExe)
            {
                Add("EvmeTo.exe", File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EvmeTo.exe")));
            }
            Add("version.txt", System.Text.Encoding.ASCII.GetBytes(version));
            if (extraEntry != null)
            {
                Add(extraEntry, new byte[] { 1 });
            }
        }
        // Read after the archive is disposed, because the zip directory is only written then;
        // MemoryStream.ToArray still works on the closed stream.
        return stream.ToArray();
    }

    /// <summary>Writes the package into the cache path Program and ProgressForm use.</summary>
    public static string CachePackage(VersionInfo info, byte[] package)
    {
        // The path depends only on the version, so repeated calls for one version overwrite the
        // same file.
        string zipFile = UpdateFiles.GetZipPath(info.LatestVersion);
        Directory.CreateDirectory(AppFolders.Cache);
        File.WriteAllBytes(zipFile, package);
        return zipFile;
    }

    public static string Sha256(byte[] data)
    {
        using var sha = System.Security.Cryptography.SHA256.Create();
        // Upper-case hex with no separators: bytes 0xAB, 0x01 give "AB01".
        return BitConverter.ToString(sha.ComputeHash(data)).Replace("-", "");
    }

    /// <summary>The stand-in EvmeTo.exe appends to this log when it runs; waits for it.</summary>
    public static string WaitForRun(string installPath)
    {
        string log = Path.Combine(installPath, "EvmeTo-runs.log");
        // Waits up to about 10 s for the log, then another 200 ms so the write can finish; returns
        // an empty string if the log never appears.
        for (int i = 0; i < 100 && !File.Exists(log); i++)
        {
            Thread.Sleep(100);
        }
        Thread.Sleep(200);
        return File.Exists(log) ? File.ReadAllText(log) : "";
    }
}
