/*
 * Deletes folders and files only when they are present, so missing targets are no-ops. It also
 * removes the app's shortcut from the current user's desktop, and a folder is removed with all of
 * its contents.
 */
using System;
using System.IO;

namespace InstallerEvmeTo.Services
{
    public sealed class FileCleanupService
    {
        public void DeleteFolder(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive: true);
            }
        }

        public void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public void DeleteDesktopShortcut()
        {
            string desktopShortcut =Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                "EvmeTo.lnk");

            DeleteFile(desktopShortcut);
        }
    }
}
