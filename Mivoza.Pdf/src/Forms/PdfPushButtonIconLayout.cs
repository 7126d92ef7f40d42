/*
 * Icon and caption layouts of a push button; NoIcon is 0.
 */
namespace Mivoza.Pdf.Forms
{
    public enum PdfPushButtonIconLayout
    {
        NoIcon,
        IconOnly,
        IconTop,
        IconBottom,
        IconLeft,
        IconRight,
        IconOverlay,
    }
}
