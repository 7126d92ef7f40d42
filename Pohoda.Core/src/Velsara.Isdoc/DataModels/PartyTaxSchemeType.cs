using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A party's tax registration (its tax id under a tax scheme).
    /// </summary>
    [XmlType("PartyTaxSchemeType", Namespace = IsdocConstants.Namespace)]
    public class PartyTaxSchemeType
    {
        public string CompanyID { get; set; }
        public string TaxScheme { get; set; }
    }
}
