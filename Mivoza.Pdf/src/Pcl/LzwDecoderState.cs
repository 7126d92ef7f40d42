namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// State of the LZW decoder (LzwDecoder): the string table, the current code width and
    /// codes, and the buffer of the string being written out.
    /// </summary>
    internal class LzwDecoderState
    {
        /// <summary>
        /// One string of the table: its prefix code (-1 for none), first and last bytes and
        /// length.
        /// </summary>
        internal struct Entry
        {
            internal int Prefix;
            internal byte FirstByte;
            internal byte LastByte;
            internal ushort Length;
        }

        /// <summary>
        /// The string table; LZW codes are at most 12 bits.
        /// </summary>
        internal Entry[] Table = new Entry[4096];

        /// <summary>
        /// Set when the end-of-data code was read.
        /// </summary>
        internal bool EndOfData;

        /// <summary>
        /// The EarlyChange parameter (1 by default).
        /// </summary>
        internal int EarlyChange;

        /// <summary>
        /// Current code width in bits.
        /// </summary>
        internal int CodeLength;

        /// <summary>
        /// Code being decoded (-1 when none).
        /// </summary>
        internal int Code;

        /// <summary>
        /// Next free code.
        /// </summary>
        internal int NextCode;

        /// <summary>
        /// Previous code (-1 after a table reset).
        /// </summary>
        internal int PreviousCode;

        /// <summary>
        /// The bytes of the current string, and how many of them are written and held.
        /// </summary>
        internal byte[] StringBuffer = new byte[4096];

        internal int WrittenCount;

        internal int StringLength;
    }
}
