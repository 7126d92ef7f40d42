using System.Text;

namespace Mivoza.Pdf.Core.Xml
{
    /// <summary>
    /// Node holding ready-made XML text that is written as it is.
    /// </summary>
    internal class XmlRawNode : XmlNode
    {
        private readonly string xml;

        internal XmlRawNode(string xml)
        {
            this.xml = xml;
            Name = new XmlName("#raw");
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(xml);
        }
    }
}
