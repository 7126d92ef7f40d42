/*
 * Blend modes for compositing; None is 0 and comes before Normal, so the default value is None
 * rather than Normal.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfBlendMode
    {
        None,
        Normal,
        Multiply,
        Screen,
        Overlay,
        Darken,
        Lighten,
        ColorDodge,
        ColorBurn,
        HardLight,
        SoftLight,
        Difference,
        Exclusion,
        Hue,
        Saturation,
        Color,
        Luminosity
    }
}
