using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A country by its code and name.
    /// </summary>
    [XmlType("CountryType", Namespace = IsdocConstants.Namespace)]
    public class CountryType
    {
        public string IdentificationCode { get; set; }
        public string Name { get; set; }
    }
}
