using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// How the document is paid.
    /// </summary>
    [XmlType("PaymentMeansType", Namespace = IsdocConstants.Namespace)]
    public class PaymentMeansType
    {
        [XmlElement("Payment")] public IsdocPaymentType[] Payment { get; set; }
    }
}
