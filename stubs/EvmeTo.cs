// Stand-in for the installed EvmeTo application, built and packed by update-server.sh, the
// stand-in for the real update server. It opens no window: it appends the version packed beside
// it (version.txt) and the time to EvmeTo-runs.log in its own folder, then exits.
using System;
using System.IO;

static class EvmeTo
{
    static void Main()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        string version = File.ReadAllText(Path.Combine(folder, "version.txt")).Trim();
        File.AppendAllText(Path.Combine(folder, "EvmeTo-runs.log"),
            version + " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine);
    }
}
