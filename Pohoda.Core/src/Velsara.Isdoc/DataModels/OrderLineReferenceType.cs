using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A reference from an invoice line to a line of an order.
    /// </summary>
    [XmlType("OrderLineReferenceType", Namespace = IsdocConstants.Namespace)]
    public class OrderLineReferenceType
    {
        [XmlAttribute] public string @ref { get; set; }
        public string LineID { get; set; }
    }
}
