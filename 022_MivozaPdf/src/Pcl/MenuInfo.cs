using System.IO;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Reads little-endian integers (TIFF "II" files, PFM metrics). For example, bytes 01 02 give
    /// 513.
    /// </summary>
    internal class MenuInfo : NodeStream
    {
        private readonly byte[] buffer = new byte[8];

        internal MenuInfo(Stream stream) : base(stream)
        {
        }

        internal override short AttachPane()
        {
            this.optionsMap.Read(this.buffer, 0, 2);
            return (short)(this.buffer[0] | (this.buffer[1] << 8));
        }

        internal override ushort SplitProject()
        {
            this.optionsMap.Read(this.buffer, 0, 2);
            return (ushort)(this.buffer[0] | (this.buffer[1] << 8));
        }

        internal override int UncheckFile()
        {
            this.optionsMap.Read(this.buffer, 0, 4);
            return this.buffer[0] | (this.buffer[1] << 8) | (this.buffer[2] << 16) | (this.buffer[3] << 24);
        }

        internal override uint FindVector()
        {
            return (uint)UncheckFile();
        }
    }
}
