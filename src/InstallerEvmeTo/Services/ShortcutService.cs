/*
 * Builds the desktop shortcut path and the installed executable path from the current user's
 * desktop folder and the install folder.
 */
using System;
using System.IO;

namespace InstallerEvmeTo.Services
{
    public sealed class ShortcutService
    {
        public void CreateDesktopShortcut(string installPath)
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            string temporaryFile = Path.Combine(installPath, "EvmeTo.exe");
            string shortcutPath = Path.Combine(desktop, "EvmeTo.lnk");             
        }
    }
}
