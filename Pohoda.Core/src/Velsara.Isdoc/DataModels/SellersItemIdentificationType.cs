using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The seller's code of an item.
    /// </summary>
    [XmlType("SellersItemIdentificationType", Namespace = IsdocConstants.Namespace)]
    public class SellersItemIdentificationType
    {
        public string ID { get; set; }
    }
}
