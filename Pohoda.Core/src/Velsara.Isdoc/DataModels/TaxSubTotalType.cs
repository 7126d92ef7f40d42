/*
 * XML shape of the tax totals for one VAT rate. It holds the taxable, tax and tax-inclusive
 * amounts, each also as already claimed and as difference, plus the tax category. Every amount
 * comes in a home-currency form and a Curr form.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The amounts of one VAT rate.
    /// </summary>
    [XmlType("TaxSubTotalType", Namespace = IsdocConstants.Namespace)]
    public class TaxSubTotalType
    {
        /// <summary>
        /// Each Curr amount is paired with a Specified flag. XmlSerializer writes the Curr element
        /// only while its flag is true, so by default it stays out.
        /// </summary>
        public decimal TaxableAmountCurr { get; set; }
        [XmlIgnore] public bool TaxableAmountCurrSpecified { get; set; }
        /// <summary>
        /// Home-currency amounts have no flag, so they are always written, as 0 when never set.
        /// </summary>
        public decimal TaxableAmount { get; set; }
        public decimal TaxAmountCurr { get; set; }
        [XmlIgnore] public bool TaxAmountCurrSpecified { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxInclusiveAmountCurr { get; set; }
        [XmlIgnore] public bool TaxInclusiveAmountCurrSpecified { get; set; }
        public decimal TaxInclusiveAmount { get; set; }
        /// <summary>
        /// The AlreadyClaimed and Difference groups repeat the same three amounts with the same
        /// Curr and flag pattern.
        /// </summary>
        public decimal AlreadyClaimedTaxableAmountCurr { get; set; }
        [XmlIgnore] public bool AlreadyClaimedTaxableAmountCurrSpecified { get; set; }
        public decimal AlreadyClaimedTaxableAmount { get; set; }
        public decimal AlreadyClaimedTaxAmountCurr { get; set; }
        [XmlIgnore] public bool AlreadyClaimedTaxAmountCurrSpecified { get; set; }
        public decimal AlreadyClaimedTaxAmount { get; set; }
        public decimal AlreadyClaimedTaxInclusiveAmountCurr { get; set; }
        [XmlIgnore] public bool AlreadyClaimedTaxInclusiveAmountCurrSpecified { get; set; }
        public decimal AlreadyClaimedTaxInclusiveAmount { get; set; }
        public decimal DifferenceTaxableAmountCurr { get; set; }
        [XmlIgnore] public bool DifferenceTaxableAmountCurrSpecified { get; set; }
        public decimal DifferenceTaxableAmount { get; set; }
        public decimal DifferenceTaxAmountCurr { get; set; }
        [XmlIgnore] public bool DifferenceTaxAmountCurrSpecified { get; set; }
        public decimal DifferenceTaxAmount { get; set; }
        public decimal DifferenceTaxInclusiveAmountCurr { get; set; }
        [XmlIgnore] public bool DifferenceTaxInclusiveAmountCurrSpecified { get; set; }
        public decimal DifferenceTaxInclusiveAmount { get; set; }
        public TaxCategoryType TaxCategory { get; set; }
    }
}
