/*
 * Builds cached package names from the version. For example, version 2.1.0 yields a name ending in
 * -v2.1.0.zip inside Cache.
 */
using System.IO;

public static class UpdateFiles
{
    public static string GetZipFileName(string version) 
        => $"EvmeTo-v{version}.zip";

    public static string GetZipPath(string version)  => Path.Combine(AppFolders.Cache, GetZipFileName(version));
}
