/*
 * Fills a reused eight-byte buffer with exactly 2 or 4 bytes from the base class's stream and
 * combines them most significant byte first.
 */
using System.IO;

namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Reads big-endian integers. For example, bytes 01 02 give 258.
	/// </summary>
	internal class BigEndianStreamReader : ByteStreamReader
	{
		private byte[] buffer;
		internal BigEndianStreamReader(Stream stream) : base(stream)
		{
			this.buffer = new byte[8];
		}
		/// <summary>
		/// Stream.Read may return fewer bytes than asked, so this loops until count bytes sit at
		/// the start of the buffer.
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
			// All requested bytes are read. If the stream ends first, an
			// EndOfStreamException is thrown.
			this.ReadFully(2);
			return (short)((int)this.buffer[1] + (int)this.buffer[0] * 256);
		}
		internal override ushort ReadUInt16()
		{
			this.ReadFully(2);
			return (ushort)((int)this.buffer[1] + (int)this.buffer[0] * 256);
		}
		internal override int ReadInt32()
		{
			this.ReadFully(4);
			// The int arithmetic wraps in the default unchecked context, so FF FF FF FF gives -1.
			return (int)this.buffer[3] + (int)this.buffer[2] * 256 + (int)this.buffer[1] * 256 * 256 + (int)this.buffer[0] * 256 * 256 * 256;
		}
		internal override uint ReadUInt32()
		{
			this.ReadFully(4);
			return (uint)((int)this.buffer[3] + (int)this.buffer[2] * 256 + (int)this.buffer[1] * 256 * 256 + (int)this.buffer[0] * 256 * 256 * 256);
		}
	}
}
