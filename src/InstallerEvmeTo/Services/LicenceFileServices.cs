/*
 * Copies a license.txt that lies beside the running installer into the per-user licence folder,
 * replacing an older copy. Without such a file nothing happens.
 */
using System;
using System.IO;

namespace InstallerEvmeTo.Services
{
    public static class LicenceFileServices
    {
        public static void CopyLicenseIfAvailable()
        {
            string sourceFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "license.txt");

            if (!File.Exists(sourceFile))
            {
                return;
            }

            Directory.CreateDirectory(AppFolders.LicenseFolder);
            File.Copy(sourceFile, AppFolders.LicenseFile, overwrite: true);
        }
    }
}
