using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The VAT of the document, by rate and in total.
    /// </summary>
    [XmlType("TaxTotalType", Namespace = IsdocConstants.Namespace)]
    public class TaxTotalType
    {
        [XmlElement("TaxSubTotal")] public TaxSubTotalType[] TaxSubTotal { get; set; }
        public decimal TaxAmountCurr { get; set; }
        [XmlIgnore] public bool TaxAmountCurrSpecified { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
