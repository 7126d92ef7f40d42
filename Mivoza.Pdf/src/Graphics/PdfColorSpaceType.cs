/*
 * Color space kinds; Unknown is 0, so an unset value names no space.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfColorSpaceType
    {
        Unknown,
        Rgb,
        Cmyk,
        Gray,
        CalGray,
        CalRgb,
        Lab,
        IccBased,
        Indexed,
        Separation,
        DeviceN,
        Pattern
    }
}
