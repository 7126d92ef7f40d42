using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// Standard security handler that encrypts with RC4 (40 or 128 bit keys).
    /// </summary>
    public class PdfRc4SecurityHandler : PdfStandardSecurityHandler
    {
        /// <summary>
        /// Initializes a new RC4 handler with a 128 bit key.
        /// </summary>
        public PdfRc4SecurityHandler()
        {
        }

        internal override byte[] Encrypt(byte[] data, int objectNumber, int generation)
        {
            byte[] key = GetObjectEncryptionKey(objectNumber, generation, null);
            SetupRC4(key, 0, key.Length);
            byte[] result = new byte[data.Length];
            EncryptRC4(data, 0, data.Length, result);
            return result;
        }

        internal override byte[] Decrypt(byte[] data, int objectNumber, int generation)
        {
            return Encrypt(data, objectNumber, generation);
        }

        /// <summary>
        /// /V 1 /R 2 for 40 bit keys, /V 2 /R 3 otherwise.
        /// </summary>
        internal override PdfCosDictionaryContainer CreateEncryptDictionary()
        {
            PdfCosDictionaryContainer encryptDictionary = base.CreateEncryptDictionary();
            bool shortKey = KeySize == 40;
            encryptDictionary[PdfNames.V] = new PdfCosNumber(shortKey ? 1 : 2);
            encryptDictionary[PdfNames.R] = new PdfCosNumber(shortKey ? 2 : 3);
            return encryptDictionary;
        }
    }
}
