/*
 * Holds an optional QR code PNG and draws it as a square whose side is 16% of the page width.
 * InitializeData must run first. With non-empty bytes it wraps them in a stream; with null or
 * empty bytes the stream stays unset, the height is 0 and drawing does nothing.
 * CalculateQrCodeHeight returns the same size DrawQrCode draws, so callers can reserve space.
 */
using System.IO;
using Velsara.Pdf.Interfaces;
using Velsara.Pdf.PDF;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.QrCode {
    public class PdfQrCodeManager : IPdfQrCodeManager {
        protected const double PercentEnlargeQrCodeImage = 0.16;
        protected bool ShowQrCodeLayer;
        protected MemoryStream QrCodePng { get; set; }

        protected bool IsQrCodeGeneratingEnabled() {
            // Generation counts as enabled only when a stream exists and holds at least one byte.
            return (QrCodePng?.Length ?? 0) > 0;
        }

        #region public methods

        public virtual void InitializeData(PdfInvoice pdfDocument, byte[] qrCodePng, bool showQrCodeLayer = false) {
            if (qrCodePng != null && qrCodePng.Length > 0) {
                QrCodePng = new MemoryStream(qrCodePng) { Position = 0 };
            }
            ShowQrCodeLayer = showQrCodeLayer;
        }

        /// <summary>
        /// Calculates height of the QrCode image.
        /// </summary>
        public double CalculateQrCodeHeight(PdfPage pdfPage) {
            if (!IsQrCodeGeneratingEnabled()) {
                return 0;
            }
            // Example: on a page 600 wide the code is 96 × 96 points.
            return pdfPage.Width * PercentEnlargeQrCodeImage;
        }

        public virtual void DrawQrCode(PdfPage pdfPage, double coordinatesX, double coordinatesY, PdfStringAppearanceOptions stringAppearance) {
            if (!IsQrCodeGeneratingEnabled()) {
                return;
            }
            PdfPngImage qrCodePngImage = new PdfPngImage(QrCodePng);
            var enlargedImageSize = pdfPage.Width * PercentEnlargeQrCodeImage;

            pdfPage.Graphics.DrawImage(qrCodePngImage, coordinatesX, coordinatesY, enlargedImageSize, enlargedImageSize);
        }

        #endregion

    }
}
