/*
 * A PdfException subtype for TIFF decoding failures that carries only a message.
 */
using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.Imaging.Tiff
{
    public class TiffDecodeException : PdfException
    {
        public TiffDecodeException(string message)
            : base(message)
        {
        }
	}
}
