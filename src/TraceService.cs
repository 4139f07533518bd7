/*
 * Appends timestamped lines to a single trace log in the user's roaming application data. Every
 * service shares it through a lazily created singleton.
 */
using System;
using System.IO;

public sealed class TraceService
{
    /// <summary>
    /// Lazy&lt;T&gt; creation is thread-safe by default, so only one instance is ever built.
    /// </summary>
    private static readonly Lazy<TraceService> _instance =
        new Lazy<TraceService>(() => new TraceService());

    public static TraceService Instance
    {
        get
        {
            return _instance.Value;
        }
    }
    private readonly string _logFile; //filename

    private TraceService()
    {// user/{name}_OR_ComputerName/AppData/Roaming/EvmeTo/installer-trace.log
        string folder = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "EvmeTo");
        Directory.CreateDirectory(folder);
        _logFile = Path.Combine(folder,"installer-trace.log"); 
    }
    

    public void Write(string message)
    {
        // The lock serializes appends from different threads to the same file; each call opens and
        // closes the file.
        lock (this)
        {
            File.AppendAllText(
                _logFile,
                $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} " +
                $"{message}{Environment.NewLine}");
        }
    }
}
