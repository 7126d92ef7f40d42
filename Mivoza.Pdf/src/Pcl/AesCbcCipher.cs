using System.Security.Cryptography;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// AES in CBC mode, one 16-byte block at a time, without padding.
    /// </summary>
    internal class AesCbcCipher
    {
        private Aes aes;

        private bool encrypt;

        private byte[] chain;

        /// <summary>
        /// Sets the direction, the initialisation vector and the key.
        /// </summary>
        internal void Init(bool encrypt, byte[] iv, byte[] key)
        {
            this.encrypt = encrypt;
            aes = Aes.Create();
            aes.Key = (byte[])key.Clone();
            chain = (byte[])iv.Clone();
        }

        /// <summary>
        /// Processes the 16-byte block at inOffset into output at outOffset.
        /// </summary>
        internal void ProcessBlock(byte[] input, int inOffset, byte[] output, int outOffset)
        {
            byte[] block = new byte[16];
            System.Buffer.BlockCopy(input, inOffset, block, 0, 16);
            byte[] result;
            if (encrypt)
            {
                result = aes.EncryptCbc(block, chain, PaddingMode.None);
                chain = result;
            }
            else
            {
                result = aes.DecryptCbc(block, chain, PaddingMode.None);
                chain = block;
            }
            System.Buffer.BlockCopy(result, 0, output, outOffset, 16);
        }
    }
}
