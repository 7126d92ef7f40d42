/*
 * Internal XML node kinds: Element is 0 and Text is 1.
 */
namespace Mivoza.Pdf.Core.Xml
{
    internal enum XmlNodeType
    {
        Element,
        Text
    }
}
