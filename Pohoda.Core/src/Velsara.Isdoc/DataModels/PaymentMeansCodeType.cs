using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// How a payment is made, written as its ISDOC code.
    /// </summary>
    [XmlType(Namespace = IsdocConstants.Namespace)]
    public enum PaymentMeansCodeType
    {
        [XmlEnum("10")] cash,
        [XmlEnum("20")] cheque,
        [XmlEnum("42")] bankTransfer,
        [XmlEnum("48")] payCard,
        [XmlEnum("50")] cashOnDelivery
    }
}
