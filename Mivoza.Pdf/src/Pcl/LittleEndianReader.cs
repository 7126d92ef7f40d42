/*
 * Decodes little-endian 16- and 32-bit integers from the base reader's stream, filling a reused
 * scratch buffer through ReadFully before each decode.
 */
using System.IO;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Reads little-endian integers (TIFF "II" files, PFM metrics). For example, bytes 01 02 give
    /// 513.
    /// </summary>
    internal class LittleEndianReader : ByteStreamReader
    {
        private readonly byte[] buffer = new byte[8];

        internal LittleEndianReader(Stream stream) : base(stream)
        {
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked, so this loops until count bytes are in
        /// the buffer; a zero or negative read throws EndOfStreamException.
        /// </summary>
        private void ReadFully(int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int read = this.stream.Read(this.buffer, offset, count - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                offset += read;
            }
        }

        internal override short ReadInt16()
        {
            this.ReadFully(2);
            // Bytes 00 80 give 0x8000, which the cast to short turns into -32768.
            return (short)(this.buffer[0] | (this.buffer[1] << 8));
        }

        internal override ushort ReadUInt16()
        {
            this.ReadFully(2);
            return (ushort)(this.buffer[0] | (this.buffer[1] << 8));
        }

        internal override int ReadInt32()
        {
            this.ReadFully(4);
            return this.buffer[0] | (this.buffer[1] << 8) | (this.buffer[2] << 16) | (this.buffer[3] << 24);
        }

        internal override uint ReadUInt32()
        {
            // Reinterprets the signed bits, so bytes FF FF FF FF give 4294967295 rather than -1.
            return (uint)ReadInt32();
        }
    }
}
