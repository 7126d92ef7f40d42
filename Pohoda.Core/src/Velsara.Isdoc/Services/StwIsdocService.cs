using System.Xml.Linq;
using System.Xml.Serialization;
using Velsara.DependencyInjection;
using Velsara.Isdoc.DataModels;

namespace Velsara.Isdoc.Services
{
    /// <summary>
    /// Writes an ISDOC document: initialize it with the invoice, then generate the XML.
    /// </summary>
    [StwDi.Transient]
    public class StwIsdocService
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(IsdocInvoice));

        private IsdocInvoice isdocInvoice;

        public void InitializeIsdocService(IsdocInvoice invoice)
        {
            isdocInvoice = invoice;
        }

        /// <summary>
        /// Serializes the invoice handed to <see cref="InitializeIsdocService"/>, with the ISDOC
        /// namespace as the default one and, unless omitted, an UTF-8 XML declaration.
        /// </summary>
        public XDocument GenerateIsdocToXDocument(bool omitXmlDeclaration)
        {
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, IsdocConstants.Namespace);

            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                Serializer.Serialize(writer, isdocInvoice, namespaces);
            }

            document.Declaration = omitXmlDeclaration ? null : new XDeclaration("1.0", "utf-8", null);
            return document;
        }
    }
}
