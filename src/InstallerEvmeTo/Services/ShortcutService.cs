/*
 * Writes the desktop shortcut EvmeTo.lnk for the installed executable as a Windows shell link in
 * the .lnk binary format: a header, a LinkInfo with the target's local path and the install folder
 * as the working directory. It needs no COM, so it runs the same under Mono.
 */
using System;
using System.IO;
using System.Text;

namespace InstallerEvmeTo.Services
{
    public sealed class ShortcutService
    {
        private static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");
        private const uint HasLinkInfo = 0x02, HasWorkingDir = 0x10, IsUnicode = 0x80;

        public void CreateDesktopShortcut(string installPath)
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            string targetPath = Path.Combine(installPath, "EvmeTo.exe");
            string shortcutPath = Path.Combine(desktop, "EvmeTo.lnk");             

            Directory.CreateDirectory(desktop);

            // FileMode.Create replaces an existing shortcut.
            using var writer = new BinaryWriter(File.Open(shortcutPath, FileMode.Create));

            // ShellLinkHeader, 0x4C bytes: size, CLSID, flags, attributes (archive), three
            // zero file times, size, icon index, show normal, hotkey and reserved fields.
            writer.Write(0x4C);
            writer.Write(LinkClsid.ToByteArray());
            writer.Write(HasLinkInfo | HasWorkingDir | IsUnicode);
            writer.Write(0x20);
            writer.Write(new byte[24]);
            writer.Write(0);
            writer.Write(0);
            writer.Write(1);
            writer.Write(new byte[12]);

            // LinkInfo: a 0x1C byte header, a VolumeID of a fixed drive with an empty label, the
            // null-terminated local base path and an empty common path suffix.
            byte[] basePath = Encoding.Default.GetBytes(targetPath + "\0");
            const int headerSize = 0x1C, volumeIdSize = 0x11;
            writer.Write(headerSize + volumeIdSize + basePath.Length + 1);
            writer.Write(headerSize);
            writer.Write(1);
            writer.Write(headerSize);
            writer.Write(headerSize + volumeIdSize);
            writer.Write(0);
            writer.Write(headerSize + volumeIdSize + basePath.Length);
            writer.Write(volumeIdSize);
            writer.Write(3);
            writer.Write(0);
            writer.Write(0x10);
            writer.Write((byte)0);
            writer.Write(basePath);
            writer.Write((byte)0);

            // StringData WORKING_DIR: a character count and UTF-16 text, then the terminal block.
            writer.Write((ushort)installPath.Length);
            writer.Write(Encoding.Unicode.GetBytes(installPath));
            writer.Write(0);
        }
    }
}
