/*
 * Form data exchange formats; FDF is 0, the default value.
 */
namespace Mivoza.Pdf.Forms
{
    public enum PdfFormDataFormat
    {
        FDF,
        XFDF,
        XML
    }
}
