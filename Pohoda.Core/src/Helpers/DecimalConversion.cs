using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Helpers
{
    public static class DecimalConversion
    {
        /// <summary>
        /// Get Bytes of decimal
        /// </summary>
        /// <param name="dec">decimal</param>
        /// <returns>converted bytes</returns>
        public static byte[] GetBytes(decimal dec)
        {
            // GetBits always yields four ints (low, mid, high, flags), giving 4 × 4 = 16 bytes.
            int[] bits = decimal.GetBits(dec);

            List<byte> bytes = new List<byte>();
            foreach (int i in bits)
            {
                // BitConverter uses the machine's byte order, so stored bytes round-trip only on a
                // machine with the same endianness.
                bytes.AddRange(BitConverter.GetBytes(i));
            }

            return bytes.ToArray();
        }

        /// <summary>
        /// Convert decimal from byte[16] array
        /// </summary>
        /// <param name="bytes">bytes</param>
        /// <returns>converted decimal</returns>
        /// <exception cref="Exception">Thrown when bytes is not 16 bytes long</exception>
        public static decimal ToDecimal(byte[] bytes)
        {
            if (bytes == null)
            {
                // Null gives zero instead of an exception.
                return 0;
            }

            if (bytes.Count() != 16)
            {
                throw new Exception("A decimal must be created from exactly 16 bytes");
            }

            int[] bits = new int[4];
            for (int i = 0; i <= 15; i += 4)
            {
                bits[i / 4] = BitConverter.ToInt32(bytes, i);
            }

            // Invalid scale or sign bits in the fourth int make this constructor throw.
            return new decimal(bits);
        }
    }
}
