/*
 * Turns an XML element into canonical bytes, naming the method it uses.
 */
using System.Xml.Linq;

namespace Velsara.Eet.Security.XmlSigning
{
    public interface IXmlCanonicalizer
    {
        string CanonicalizationMethod { get; }

        byte[] Canonicalize(XElement element);
    }
}
