/*
 * Keeps a running CRC register that Update advances one byte at a time through a table built once
 * for the type, so data may arrive in any number of chunks.
 */
namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// CRC-32 (ISO 3309, as used by PNG) of the bytes given to Update.
    /// </summary>
    internal class Crc32Checksum
    {
        private static readonly uint[] table = CreateTable();

        private uint crc = 0xFFFFFFFF;

        internal void Update(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                crc = table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            }
        }

        internal int Value
        {
            get
            {
                // With no bytes, the register stays all ones and Value is 0. The result is the
                // unsigned CRC read as an int, so it may be negative.
                return (int)(crc ^ 0xFFFFFFFF);
            }
        }

        private static uint[] CreateTable()
        {
            uint[] result = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                result[n] = c;
            }
            return result;
        }
    }
}
