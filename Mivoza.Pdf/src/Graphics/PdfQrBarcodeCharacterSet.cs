namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Cp437 is 0 and so the default, as its summary states; UTF8 is 3.
    /// </summary>
    public enum PdfQrBarcodeCharacterSet
    {
        /// <summary>
        /// Corresponds to default QR CharacterSet Cp437.
        /// </summary>
        Cp437,

        /// <summary>
        /// Corresponds to QR CharacterSet Shift_JIS.
        /// </summary>
        ShiftJIS,

        /// <summary>
        /// Corresponds to QR CharacterSet ISO88591.
        /// </summary>
        ISO88591,

        /// <summary>
        /// Corresponds to QR CharacterSet UTF8.
        /// </summary>
        UTF8
    }
}
