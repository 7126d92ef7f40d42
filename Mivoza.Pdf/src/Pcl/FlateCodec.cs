using System.IO;
using System.IO.Compression;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Flate (zlib) codec writing into an output stream: FlateCodecMode.Compress compresses the
    /// data given to Write, FlateCodecMode.Decompress decompresses it.
    /// Finish finishes the data and Flush flushes the output.
    /// </summary>
    internal class FlateCodec
    {
        private readonly Stream output;

        private readonly FlateCodecMode mode;

        private ZLibStream compressor;

        private MemoryStream compressed;

        internal FlateCodec(Stream output, FlateCodecMode mode, FlateCompressionLevel level)
        {
            this.output = output;
            this.mode = mode;
            if (mode == FlateCodecMode.Compress)
            {
                compressor = new ZLibStream(output, CompressionLevel.Optimal, true);
            }
            else
            {
                compressed = new MemoryStream();
            }
        }

        /// <summary>
        /// Takes count bytes; returns the number of bytes not used (always 0 here).
        /// </summary>
        internal int Write(byte[] buffer, int offset, int count)
        {
            if (compressor != null)
            {
                compressor.Write(buffer, offset, count);
            }
            else
            {
                compressed.Write(buffer, offset, count);
            }
            return 0;
        }

        /// <summary>
        /// Ends the data: the compressed stream is closed, or the gathered data is decompressed
        /// into the output. Damaged data is decompressed as far as it goes.
        /// </summary>
        internal void Finish()
        {
            if (compressor != null)
            {
                compressor.Dispose();
                compressor = null;
                return;
            }
            if (compressed == null)
            {
                return;
            }
            compressed.Position = 0;
            byte[] buffer = new byte[4096];
            try
            {
                using (ZLibStream inflater = new ZLibStream(compressed, CompressionMode.Decompress, true))
                {
                    int read;
                    while ((read = inflater.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                    }
                }
            }
            catch (InvalidDataException)
            {
            }
            compressed = null;
        }

        internal void Flush()
        {
            output.Flush();
        }
    }
}
