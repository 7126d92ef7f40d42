/*
 * Holds a line's VAT rate, calculation method and applicability for XML serialization.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The VAT rate of a line.
    /// </summary>
    [XmlType("ClassifiedTaxCategoryType", Namespace = IsdocConstants.Namespace)]
    public class ClassifiedTaxCategoryType
    {
        public decimal Percent { get; set; }
        public VATCalculationMethodType VATCalculationMethod { get; set; }
        public bool VATApplicable { get; set; }
        /// <summary>
        /// XmlSerializer writes VATApplicable only while this is true, and sets it when reading
        /// finds that element; Percent has no such flag and is always written.
        /// </summary>
        [XmlIgnore] public bool VATApplicableSpecified { get; set; }
    }
}
