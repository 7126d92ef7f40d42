using System;
using System.IO;

using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// JPEG 2000 images: reads the size and component count from a JP2 file (ihdr box) or a bare
    /// codestream (SIZ marker). Decoding the pixels is not available in this build: it fails with
    /// NotSupportedException.
    /// </summary>
    internal class Jpeg2000Decoder
    {
        internal void ReadSize(Stream stream, out int width, out int height, out int components)
        {
            byte[] data = new byte[Math.Min(stream.Length - stream.Position, 1 << 16)];
            long position = stream.Position;
            int read = stream.Read(data, 0, data.Length);
            stream.Position = position;
            for (int i = 0; i + 16 < read; i++)
            {
                // JP2 image header box: "ihdr" height width components.
                if (data[i] == 'i' && data[i + 1] == 'h' && data[i + 2] == 'd' && data[i + 3] == 'r')
                {
                    height = ReadInt(data, i + 4);
                    width = ReadInt(data, i + 8);
                    components = (data[i + 12] << 8) | data[i + 13];
                    return;
                }
                // Codestream SIZ marker: FF 51 Lsiz Rsiz Xsiz Ysiz XOsiz YOsiz ... Csiz.
                if (data[i] == 0xFF && data[i + 1] == 0x51 && i + 40 < read)
                {
                    width = ReadInt(data, i + 6) - ReadInt(data, i + 14);
                    height = ReadInt(data, i + 10) - ReadInt(data, i + 18);
                    components = (data[i + 38] << 8) | data[i + 39];
                    return;
                }
            }
            throw new InvalidDataException("No JPEG 2000 image header found.");
        }

        /// <summary>
        /// Decoding JPEG 2000 data is not supported; callers treat the failure as an undecodable
        /// image.
        /// </summary>
        internal void Decode(Stream input, PdfBlockStream output)
        {
            throw new NotSupportedException("JPEG 2000 image data cannot be decoded.");
        }

        private static int ReadInt(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }
}
