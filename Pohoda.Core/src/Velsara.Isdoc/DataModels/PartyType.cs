/*
 * XML shape of a document party, with identification, name, address, tax schemes, register entry
 * and contact as child elements.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A party of the document (supplier, customer, delivery place).
    /// </summary>
    [XmlType("PartyType", Namespace = IsdocConstants.Namespace)]
    public class PartyType
    {
        public PartyIdentificationType PartyIdentification { get; set; }
        public PartyNameType PartyName { get; set; }
        public PostalAddressType PostalAddress { get; set; }
        /// <summary>
        /// Each entry becomes its own repeated PartyTaxScheme element, with no wrapper element.
        /// </summary>
        [XmlElement("PartyTaxScheme")] public PartyTaxSchemeType[] PartyTaxScheme { get; set; }
        public RegisterIdentificationType RegisterIdentification { get; set; }
        public ContactType Contact { get; set; }
    }
}
