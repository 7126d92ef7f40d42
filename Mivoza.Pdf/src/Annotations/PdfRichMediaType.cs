/*
 * Kinds of rich media content; Unknown is last, so the default is ThreeD.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum PdfRichMediaType
    {
        ThreeD,
        Flash,
        Sound,
        Video,
        Unknown
    }
}
