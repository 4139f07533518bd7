/*
 * Launches the installed app's main executable from the given folder and returns without waiting
 * for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;

public sealed class RunService
{
    private readonly TraceService _traceService;   

    public RunService()
    {
        _traceService = TraceService.Instance;
    }
    public void Start(string installationFolder)
    {
        string exePath = Path.Combine(
            installationFolder,"EvmeTo.exe");
        _traceService.Write("Starting exePath:\n" + exePath + "\n");

        if (!File.Exists(exePath))
        {
            throw new FileNotFoundException(
                "EvmeTo.exe not found.",
                exePath);
        }

        _traceService.Write("Starting:\n" + exePath);
        // With shell execute, the executable runs with the install folder as its working
        // directory. Process.Start returns null when no new process starts, and that case becomes
        // an exception.
        var process = Process.Start(
            new ProcessStartInfo
            {
                FileName = exePath,
                WorkingDirectory = installationFolder,
                UseShellExecute = true
            });

        if (process is null)
        {
            throw new InvalidOperationException(
                "Unable to start EvmeTo.");
        }
    }
}
