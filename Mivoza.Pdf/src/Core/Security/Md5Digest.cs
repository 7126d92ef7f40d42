using System.Security.Cryptography;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// MD5 digest used by the standard security handler to derive keys.
    /// </summary>
    internal class Md5Digest
    {
        /// <summary>
        /// The MD5 digest of the data.
        /// </summary>
        internal byte[] ComputeHash(byte[] data)
        {
            return MD5.HashData(data);
        }

        /// <summary>
        /// Resets the digest state (each call of ComputeHash starts afresh).
        /// </summary>
        internal void Reset()
        {
        }
    }
}
