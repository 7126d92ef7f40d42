using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A quantity with its unit.
    /// </summary>
    [XmlType("QuantityType", Namespace = IsdocConstants.Namespace)]
    public class QuantityType
    {
        [XmlAttribute] public string unitCode { get; set; }
        [XmlText] public decimal Value { get; set; }
    }
}
