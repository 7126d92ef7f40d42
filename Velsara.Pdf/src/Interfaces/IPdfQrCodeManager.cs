/*
 * Contract for placing a QR code in a PDF: InitializeData takes the invoice, the PNG bytes and an
 * optional layer flag that defaults to false, while CalculateQrCodeHeight and DrawQrCode each work
 * against a given page.
 */
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Velsara.Pdf.PDF;

namespace Velsara.Pdf.Interfaces
{
    public interface IPdfQrCodeManager
    {
        double CalculateQrCodeHeight(PdfPage pdfPage);
        void DrawQrCode(PdfPage pdfPage, double coordinatesX, double coordinatesY, PdfStringAppearanceOptions stringAppearance);
        void InitializeData(PdfInvoice pdfDocument, byte[] qrCodePng, bool showQrCodeLayer = false);
    }
}
