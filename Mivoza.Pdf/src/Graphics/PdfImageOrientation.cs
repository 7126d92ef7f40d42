namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Values start at 1, so 0, the default, is no member. The numbering matches the TIFF/EXIF
    /// orientation tag values 1 to 8.
    /// </summary>
    public enum PdfImageOrientation
    {
        /// <summary>
        /// Specifies that the image orientation is top, left, corresponding to the upper-left corner of the image.
        /// </summary>
        TopLeft = 1,

        /// <summary>
        /// Specifies that the image orientation is top, right, corresponding to the upper-right corner of the image.
        /// </summary>
        TopRight = 2,

        /// <summary>
        /// Specifies that the image orientation is bottom, right, corresponding to the lower-right corner of the image.
        /// </summary>
        BottomRight = 3,

        /// <summary>
        /// Specifies that the image orientation is bottom, left, corresponding to the lower-left corner of the image.
        /// </summary>
        BottomLeft = 4,

        LeftTop = 5,

        RightTop = 6,

        RightBottom = 7,

        LeftBottom = 8,
    }
}
