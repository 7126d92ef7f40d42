/*
 * XML shape of a postal address, with street, building number, city, postal zone and country each
 * written as a child element.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A postal address.
    /// </summary>
    [XmlType("PostalAddressType", Namespace = IsdocConstants.Namespace)]
    public class PostalAddressType
    {
        public string StreetName { get; set; }
        public string BuildingNumber { get; set; }
        public string CityName { get; set; }
        public string PostalZone { get; set; }
        public CountryType Country { get; set; }
    }
}
