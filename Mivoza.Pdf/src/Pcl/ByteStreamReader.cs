/*
 * Wraps a stream for byte reads. ReadByte passes straight through, ReadBytes returns the bytes
 * from a single Read call, and the fixed-width integer reads return constants unless a subclass
 * overrides them.
 */
using System;
using System.IO;

namespace Mivoza.Pdf.Pcl
{
	internal class ByteStreamReader
	{
		protected Stream stream;
		internal ByteStreamReader(Stream stream)
		{
			this.stream = stream;
		}
		internal Stream BaseStream
		{
			get
			{
				return this.stream;
			}
		}
		internal virtual int ReadByte()
		{
			return this.stream.ReadByte();
		}
		internal byte[] ReadBytes(int count)
		{
			byte[] buffer = new byte[count];
			int read = this.stream.Read(buffer, 0, buffer.Length);
			// Null means nothing was read, which also happens when count is 0. A short read gives
			// an array trimmed to the bytes actually read.
			if (read <= 0)
			{
				return null;
			}
			if (read != count)
			{
				byte[] trimmed = new byte[read];
				Buffer.BlockCopy(buffer, 0, trimmed, 0, read);
				buffer = trimmed;
			}
			return buffer;
		}
		internal virtual short ReadInt16()
		{
			return -1;
		}
		internal virtual ushort ReadUInt16()
		{
			return 0;
		}
		internal virtual int ReadInt32()
		{
			return -1;
		}
		internal virtual uint ReadUInt32()
		{
			return 0u;
		}
	}
}
