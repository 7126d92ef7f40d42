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
        internal abstract byte[] GeneratePartition(byte[] input, int offset, int length);

        internal byte[] GeneratePartition(byte[] input)
        {
            return GeneratePartition(input, 0, input.Length);
        }
    }
}
