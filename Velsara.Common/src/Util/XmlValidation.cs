/*
 * Validates an XDocument against an XSD loaded either from a URI or from an XmlReader. It returns
 * every message the validation handler receives, each followed by a newline, or an empty string
 * when nothing is reported. Because a handler is passed, validation problems are collected as text
 * rather than thrown; problems loading the schema itself throw from Add before validation starts.
 */
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Velsara.Common.Util
{
    public static class XmlValidation
    {
        public static string ValidateXml(string uriXsd, XDocument doc)
        {
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add(null, uriXsd);
            string msg = "";

            doc.Validate(schemaSet, (o, e) =>
            {
                msg += e.Message + System.Environment.NewLine;
            });

            return msg;
        }

        public static string ValidateXml(XmlReader xmlReader, XDocument doc)
        {
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add(null, xmlReader);

            string msg = "";

            doc.Validate(schemaSet, (o, e) =>
            {
                msg += e.Message + System.Environment.NewLine;
            });

            return msg;
        }
    }
}
