using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The VAT rate of a tax subtotal.
    /// </summary>
    [XmlType("TaxCategoryType", Namespace = IsdocConstants.Namespace)]
    public class TaxCategoryType
    {
        public decimal Percent { get; set; }
        public bool VATApplicable { get; set; }
        [XmlIgnore] public bool VATApplicableSpecified { get; set; }
    }
}
