/*
 * Default on or off state of an optional content group; On is 0.
 */
namespace Mivoza.Pdf.Graphics.OptionalContent
{
    public enum PdfOptionalContentGroupDefaultState
    {
        On,
        Off,
        None
    }
}
