/*
 * Computes a table-driven 16-bit CRC over a byte array with the reflected polynomial, one byte per
 * step. The constructor fills the 256-entry lookup table once, and ComputeChecksum starts from
 * zero and folds each byte in through that table.
 */
namespace Velsara.Terminals.Utils
{
    /// <summary>
    /// Resources: https://www.lammertbies.nl/comm/info/crc-calculation.html
    ///            https://en.wikipedia.org/wiki/Cyclic_redundancy_check#Implementation
    ///            https://barrgroup.com/Embedded-Systems/How-To/CRC-Calculation-C-Code
    ///
    /// Polynomial: 0xA001
    /// Order: 16
    /// Initial value: 0x0000
    /// Reflected: true
    /// Reverse original:True
    /// </summary>
    internal class CalculatorCrc16IbmReversed
    {
        private const ushort Polynomial = 40961;

        private readonly ushort[] table = new ushort[256];

        public CalculatorCrc16IbmReversed()
        {
            this.ComputeTable();
        }

        /// <summary>
        /// Each step XORs the low byte of the running CRC with the input byte to pick a table
        /// entry, then shifts the CRC right by eight and XORs in that entry; an empty array returns
        /// 0.
        /// </summary>
        public ushort ComputeChecksum(byte[] bytes)
        {
            ushort crc = 0;
            foreach (var b in bytes)
            {
                var index = (byte)(crc ^ b);
                crc = (ushort)((crc >> 8) ^ this.table[index]);
            }

            return crc;
        }

        private void ComputeTable()
        {
            // Entry i is the CRC of the single byte i run bit by bit, low bit first; for i = 1 the
            // eight steps give 0xC0C1, and entry 0 stays 0.
            for (ushort i = 0; i < this.table.Length; i++)
            {
                ushort value = 0;
                var temp = i;
                for (byte j = 0; j < 8; ++j)
                {
                    if (((value ^ temp) & 0x0001) != 0)
                    {
                        value = (ushort)((value >> 1) ^ Polynomial);
                    }
                    else
                    {
                        value >>= 1;
                    }
                    temp >>= 1;
                }
                this.table[i] = value;
            }
        }
    }
}
