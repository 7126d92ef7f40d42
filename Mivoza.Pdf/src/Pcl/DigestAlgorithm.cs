namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Base of the message digests (SHA-256, SHA-384, SHA-512).
    /// </summary>
    internal abstract class DigestAlgorithm
    {
        /// <summary>
        /// The digest of length bytes of input from offset.
        /// </summary>
        internal abstract byte[] ComputeDigest(byte[] input, int offset, int length);

        internal byte[] ComputeDigest(byte[] input)
        {
            return ComputeDigest(input, 0, input.Length);
        }
    }
}
