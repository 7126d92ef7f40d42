using System.IO;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Stream object whose data stays in the caller's stream until the file is written; the
    /// DataWriters handlers then copy it into the file.
    /// </summary>
    internal class PdfCosDeferredStream : PdfCosStream
    {
        private readonly Stream source;

        private readonly long start;

        private readonly bool disposeSource;

        internal StreamDataWriter DataWriters;

        internal PdfCosDeferredStream(Stream source, bool disposeSource)
        {
            this.source = source;
            this.start = source.CanSeek ? source.Position : 0;
            this.disposeSource = disposeSource;
            InternalStream = source;
        }

        /// <summary>
        /// Writes the dictionary with the data length, then the data through the handlers.
        /// </summary>
        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            if (DataWriters == null)
            {
                base.WriteTo(writer, objectNumber);
                return;
            }
            long length = source.Length - start;
            this[PdfNames.Length] = new PdfCosNumber(length);
            BeginObject(writer);
            WriteWithoutHeader(writer, SaveObjectNumber);
            PdfTokenWriter.WriteText(writer.Output, "\nstream\r\n");
            source.Position = start;
            DataWriters(source, writer, length);
            PdfTokenWriter.WriteText(writer.Output, "\r\nendstream\nendobj\r\n");
            if (disposeSource)
            {
                source.Dispose();
            }
        }
    }
}
