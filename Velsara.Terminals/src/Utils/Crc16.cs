/*
 * Computes a bitwise, most-significant-bit-first CRC-16 with polynomial 0x1021 and initial value
 * 0, returned as uppercase hex text.
 */
using System;

namespace Velsara.Terminals.Utils
{
    internal class Crc16
    {
        internal static string CalculateCrc(Byte[] data)
        {
            UInt16 crc = 0;

            for (int i = 0; i < data.Length; i++)
            {
                crc ^= (UInt16)(data[i] << 8);

                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x8000) != 0)
                    {
                        crc = (UInt16)((crc << 1) ^ 0x1021);
                    }
                    else
                    {
                        crc <<= 1;
                    }
                }
            }

            // No zero padding: the single byte 0x01 yields 0x1021 as "1021", but results below
            // 0x1000 give fewer than four characters and empty input gives "0".
            return crc.ToString("X");
        }
    }
}
