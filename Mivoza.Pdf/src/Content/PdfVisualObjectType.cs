/*
 * Kinds of visual content object; Path is 0, the default value.
 */
namespace Mivoza.Pdf.Content
{
    public enum PdfVisualObjectType
    {
        Path,
        Text,
        Image,
        FormXObject,
        Shading
    }
}
