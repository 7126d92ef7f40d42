/*
 * Holds the document's monetary totals for XML serialization: tax-exclusive and tax-inclusive
 * sums, amounts already claimed, differences, rounding, paid deposits and the payable amount, each
 * in local and foreign currency. Local-currency values are plain decimals that are always written.
 * The foreign-currency values and both rounding values are each paired with an XmlIgnore flag that
 * decides whether they appear.
 */
using System.Xml.Serialization;

namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The totals of the document.
    /// </summary>
    [XmlType("LegalMonetaryTotalType", Namespace = IsdocConstants.Namespace)]
    public class LegalMonetaryTotalType
    {
        public decimal TaxExclusiveAmount { get; set; }
        /// <summary>
        /// Written only while TaxExclusiveAmountCurrSpecified is true; XmlSerializer pairs the flag
        /// by its name plus the Specified suffix, so renaming one without the other breaks the
        /// pairing. Reading sets the flag when the element is present.
        /// </summary>
        public decimal TaxExclusiveAmountCurr { get; set; }
        [XmlIgnore] public bool TaxExclusiveAmountCurrSpecified { get; set; }
        public decimal TaxInclusiveAmount { get; set; }
        public decimal TaxInclusiveAmountCurr { get; set; }
        [XmlIgnore] public bool TaxInclusiveAmountCurrSpecified { get; set; }
        public decimal AlreadyClaimedTaxExclusiveAmount { get; set; }
        public decimal AlreadyClaimedTaxExclusiveAmountCurr { get; set; }
        [XmlIgnore] public bool AlreadyClaimedTaxExclusiveAmountCurrSpecified { get; set; }
        public decimal AlreadyClaimedTaxInclusiveAmount { get; set; }
        public decimal AlreadyClaimedTaxInclusiveAmountCurr { get; set; }
        [XmlIgnore] public bool AlreadyClaimedTaxInclusiveAmountCurrSpecified { get; set; }
        public decimal DifferenceTaxExclusiveAmount { get; set; }
        public decimal DifferenceTaxExclusiveAmountCurr { get; set; }
        [XmlIgnore] public bool DifferenceTaxExclusiveAmountCurrSpecified { get; set; }
        public decimal DifferenceTaxInclusiveAmount { get; set; }
        public decimal DifferenceTaxInclusiveAmountCurr { get; set; }
        [XmlIgnore] public bool DifferenceTaxInclusiveAmountCurrSpecified { get; set; }
        /// <summary>
        /// Unlike the other local-currency amounts, this one has its own flag and is left out
        /// unless that flag is set.
        /// </summary>
        public decimal PayableRoundingAmount { get; set; }
        [XmlIgnore] public bool PayableRoundingAmountSpecified { get; set; }
        public decimal PayableRoundingAmountCurr { get; set; }
        [XmlIgnore] public bool PayableRoundingAmountCurrSpecified { get; set; }
        public decimal PaidDepositsAmount { get; set; }
        public decimal PaidDepositsAmountCurr { get; set; }
        [XmlIgnore] public bool PaidDepositsAmountCurrSpecified { get; set; }
        /// <summary>
        /// Always written, even when 0.
        /// </summary>
        public decimal PayableAmount { get; set; }
        public decimal PayableAmountCurr { get; set; }
        [XmlIgnore] public bool PayableAmountCurrSpecified { get; set; }
    }
}
