/*
 * Deflate-compresses one or more source streams, read in 16 KB chunks, into the destination stream
 * passed to the constructor.
 */
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
  internal class FlateStreamWriter
  {
    private byte[] buffer = new byte[16384];
    private Stream stream;
    private FlateCodec deflater;

    internal FlateStreamWriter(Stream inputStream)
    {
      this.stream = inputStream;
      this.deflater = new FlateCodec(inputStream, FlateCodecMode.Compress, FlateCompressionLevel.DefaultCompression);
    }

    internal void Write(Stream inputStream)
    {
      int count = inputStream.Read(this.buffer, 0, this.buffer.Length);
      while (count > 0)
      {
        this.deflater.Write(this.buffer, 0, count);
        count = inputStream.Read(this.buffer, 0, this.buffer.Length);
      }
    }

    /// <summary>
    /// Call after the last Write. It completes and flushes the compressed data, then rewinds the
    /// destination to 0, which needs a seekable stream.
    /// </summary>
    internal void Finish()
    {
      this.deflater.Finish();
      this.deflater.Flush();
      this.stream.Position = 0L;
    }
  }
}
