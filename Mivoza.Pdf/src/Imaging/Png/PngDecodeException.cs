/*
 * Exception thrown for PNG decoding failures, carrying only a message.
 */
using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.Imaging.Png
{
    public class PngDecodeException : PdfException
    {
        public PngDecodeException(string message) : base(message) { }
    }
}
