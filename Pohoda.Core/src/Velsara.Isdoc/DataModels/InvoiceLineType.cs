/*
 * Maps one document line to XML: its order reference, quantity, amounts in local and foreign
 * currency, unit prices, tax category, note and item.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// A line of the document.
    /// </summary>
    [XmlType("InvoiceLineType", Namespace = IsdocConstants.Namespace)]
    public class InvoiceLineType
    {
        public string ID { get; set; }
        public OrderLineReferenceType OrderReference { get; set; }
        public QuantityType InvoicedQuantity { get; set; }
        public decimal LineExtensionAmountCurr { get; set; }
        /// <summary>
        /// While false, XmlSerializer leaves LineExtensionAmountCurr out; reading sets it to true
        /// when the element is present.
        /// </summary>
        [XmlIgnore] public bool LineExtensionAmountCurrSpecified { get; set; }
        /// <summary>
        /// The local-currency amounts and unit prices below have no Specified flag, so they are
        /// always written, as 0 when never set.
        /// </summary>
        public decimal LineExtensionAmount { get; set; }
        public decimal LineExtensionAmountTaxInclusiveCurr { get; set; }
        [XmlIgnore] public bool LineExtensionAmountTaxInclusiveCurrSpecified { get; set; }
        public decimal LineExtensionAmountTaxInclusive { get; set; }
        public decimal LineExtensionTaxAmount { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal UnitPriceTaxInclusive { get; set; }
        public ClassifiedTaxCategoryType ClassifiedTaxCategory { get; set; }
        public NoteType Note { get; set; }
        public ItemType Item { get; set; }
    }
}
