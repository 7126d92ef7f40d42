namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// QR error correction levels.
    /// </summary>
    public enum PdfQrBarcodeErrorCorrectionLevel
    {
        /// <summary>
        /// Corresponds to QR error correction level L.
        /// </summary>
        L,

        /// <summary>
        /// /// Corresponds to QR error correction level M.
        /// </summary>
        M,

        /// <summary>
        /// /// Corresponds to QR error correction level Q.
        /// </summary>
        Q,

        /// <summary>
        /// /// Corresponds to QR error correction level H.
        /// </summary>
        H
    }
}
