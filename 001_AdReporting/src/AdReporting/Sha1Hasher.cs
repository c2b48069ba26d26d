namespace AdReporting
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Hashes a value together with a salt into upper-case SHA-1 hex, so the raw value never leaves the
    /// device.
    /// </summary>
    internal class Sha1Hasher : IPathResolver
    {
        public string ResolvePath(string basePath, string relativePath)
        {
            byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(basePath + relativePath));
            return Convert.ToHexString(hash);
        }
    }
}
