/*
 * Encodings of sound annotation sample data; Raw is 0, the default.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum PdfSoundAnnotationDataEncoding
    {
        Raw,
        Signed,
        MuLaw,
        ALaw
    }
}
