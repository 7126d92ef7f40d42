/*
 * Annotation kinds; Unknown is 0, the default, and _3D carries an underscore because a C#
 * identifier cannot start with a digit.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum PdfAnnotationType
    {
        Unknown,
        Text,
        FreeText,
        RubberStamp,
        FileAttachment,
        Square,
        Circle,
        Line,
        Link,
        Ink,
        TextMarkup,
        Widget,
        _3D,
        Screen,
        RichMedia,
        Polyline,
        Polygon,
        Sound,
        Redaction
    }
}
