/*
 * Computes the per-user folder layout. Every path hangs off a product folder under local or
 * roaming application data, and those two bases are fixed when the class is first used. Each read
 * of a derived path rebuilds it. The progress form downloads the installer and helper executables
 * into the Installer and Helper folders, and Cache holds the downloaded zip packages.
 */
using System;
using System.IO;

public static class AppFolders
{
    private static readonly string localBase =
        Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "EvmeTo");
    private static readonly string roamingBase =
        Path.Combine(Environment.GetFolderPath(
            Environment.SpecialFolder.ApplicationData),
            "EvmeTo");


    public static string Local => localBase;
    public static string Roaming => roamingBase;

    /// <summary>
    /// Default folder used by UpdateFiles.GetZipPath.
    /// </summary>
    public static string Cache => Path.Combine(localBase, "Cache");
    public static string Installer => Path.Combine(localBase, "Installer");

    public static string InstallerExe =>
        Path.Combine(Installer,
            "InstallerEvmeTo.exe");

    public static string Helper => Path.Combine(localBase, "Helper");

    public static string HelperExe =>
        Path.Combine(Helper,
            "HelperEvmeTo.exe");

    public static string Logs => Path.Combine(localBase, "Logs");

    public static string LicenseFolder =>
        Path.Combine(localBase, "licenseId");
    public static string LicenseFile =>
        Path.Combine(LicenseFolder,
            "license.txt");
}
