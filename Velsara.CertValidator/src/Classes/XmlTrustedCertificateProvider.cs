/*
 * Reads endpoint and root thumbprints from an XML file loaded once in the constructor; each getter
 * re-queries the loaded document and builds a fresh list.
 */
using System.Xml;
using System.Collections.Generic;
using Velsara.CertValidator.Classes;
using Velsara.CertValidator.Interfaces;

namespace Velsara.CertValidator.Classes
{
    public class XmlTrustedCertificateProvider : ITrustedCertificateProvider
    {
        private readonly XmlDocument allowedThumbprints;

        public XmlTrustedCertificateProvider(string pathToXml)
        {
            allowedThumbprints = new XmlDocument();
            // A null resolver keeps loading from fetching external DTDs or entities the file
            // refers to.
            allowedThumbprints.XmlResolver = null;
            allowedThumbprints.Load(pathToXml);
        }

        public List<ApiEndpointCertificate> GetApiEndpointCertificates()
        {
            // Each thumbprint element under thumbprints/endpointThumbprints needs a domain
            // attribute with the host name; without it GetNamedItem returns null and reading
            // InnerText throws.
            XmlNodeList nodes = allowedThumbprints.SelectNodes("/thumbprints/endpointThumbprints/thumbprint");

            var thumbprints = new List<ApiEndpointCertificate>();

            foreach (XmlNode node in nodes)
            {
                ApiEndpointCertificate thumbprint = CreateApiEndpointCertificate(node);
                thumbprints.Add(thumbprint);
            }

            return thumbprints;
        }

        /// <summary>
        /// InnerText is used verbatim, so surrounding whitespace or upper-case hex in the file
        /// prevents a thumbprint match.
        /// </summary>
        private ApiEndpointCertificate CreateApiEndpointCertificate(XmlNode node) =>
            new ApiEndpointCertificate(node.Attributes.GetNamedItem("domain").InnerText, node.InnerText);

        public List<TrustedRootCertificate> GetTrustedRootCertificates()
        {
            // Root thumbprints sit under thumbprints/rootThumbprints, taken verbatim from each
            // element's text; no attribute is read.
            XmlNodeList nodes = allowedThumbprints.SelectNodes("/thumbprints/rootThumbprints/thumbprint");

            var thumbprints = new List<TrustedRootCertificate>();
            
            foreach (var node in nodes)
            {
                var thumbprint = new TrustedRootCertificate(((XmlNode)node).InnerText);
                thumbprints.Add(thumbprint);
            }
            
            return thumbprints;
        }
    }
}
