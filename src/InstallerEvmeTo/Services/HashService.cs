/*
 * Computes a file's SHA-256 and compares it with a hex string taken from the version manifest.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace InstallerEvmeTo.Services
{
    public class HashService
    {
        public string ComputeSha256(string filePath)
        {
            using var stream = File.OpenRead(filePath);
            using var sha256 = SHA256.Create();

            var hash = sha256.ComputeHash(stream);

            // BitConverter yields uppercase pairs joined by dashes, for example AB-0F. Removing
            // the dashes leaves 64 hex characters, and the comparison below ignores case.
            return BitConverter.ToString(hash).Replace("-","");
        }

        public bool Verify(string filePath, string expectedHash)
        {
            string actualHash = ComputeSha256(filePath);

            return string.Equals(actualHash, expectedHash, StringComparison.OrdinalIgnoreCase);
        }
    }
}
