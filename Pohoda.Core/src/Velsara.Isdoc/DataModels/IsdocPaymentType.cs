using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A payment of the document: amount, means and details.
    /// </summary>
    [XmlType("PaymentType", Namespace = IsdocConstants.Namespace)]
    public class IsdocPaymentType
    {
        public decimal PaidAmount { get; set; }
        public PaymentMeansCodeType PaymentMeansCode { get; set; }
        public DetailsType Details { get; set; }
    }
}
