/*
 * Which fields a signature locks; All is 0, the default.
 */
namespace Mivoza.Pdf.Forms
{
    public enum PdfSignatureLockType
    {
        All,
        Include,
        Exclude
    }
}
