using System.IO;

namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Reads big-endian integers. For example, bytes 01 02 give 258.
	/// </summary>
	internal class BuilderInfo : NodeStream
	{
		private byte[] buffer;
		internal BuilderInfo(Stream stream) : base(stream)
		{
			this.buffer = new byte[8];
		}
		internal override short AttachPane()
		{
			// The byte count returned by Read is ignored. On a short read, stale bytes from
			// earlier calls fill the value.
			this.optionsMap.Read(this.buffer, 0, 2);
			return (short)((int)this.buffer[1] + (int)this.buffer[0] * 256);
		}
		internal override ushort SplitProject()
		{
			this.optionsMap.Read(this.buffer, 0, 2);
			return (ushort)((int)this.buffer[1] + (int)this.buffer[0] * 256);
		}
		internal override int UncheckFile()
		{
			this.optionsMap.Read(this.buffer, 0, 4);
			return (int)this.buffer[3] + (int)this.buffer[2] * 256 + (int)this.buffer[1] * 256 * 256 + (int)this.buffer[0] * 256 * 256 * 256;
		}
		internal override uint FindVector()
		{
			this.optionsMap.Read(this.buffer, 0, 4);
			return (uint)((int)this.buffer[3] + (int)this.buffer[2] * 256 + (int)this.buffer[1] * 256 * 256 + (int)this.buffer[0] * 256 * 256 * 256);
		}
	}
}
