using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Thrown when barcode data cannot be encoded.
    /// </summary>
    public class PdfBarcodeException : PdfException
    {
        public PdfBarcodeException(string message)
            : base(message)
        {
        }
    }
}
