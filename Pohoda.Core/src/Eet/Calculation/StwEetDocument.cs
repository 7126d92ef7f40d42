/*
 * Carries a document's EET sale amounts and its items as plain settable properties for the EET
 * document interface. Nothing here computes totals from Items, so every value is whatever a caller
 * assigns.
 */
using System.Collections.Generic;
using Velsara.Eet.Models.Interfaces;

namespace Pohoda.Core.Eet.Calculation
{
    /// <summary>
    /// <see cref="IAlredorEetDocument"/> implementace, obsahuje vlastní logiku pro přepočtení
    /// <see cref="IEetSaleAmounts"/>, které na základě typu položky
    /// (<see cref="IAlredorEetDocumentItem.AlredorVatRateType"/>), vatRate, rsv atp.
    /// </summary>
    public class StwEetDocument : IAlredorEetDocument
    {
        /// <summary>
        /// This is non-nullable, so it reads as 0 until set, unlike the nullable amounts below.
        /// </summary>
        public decimal RoundingAmount { get; set; }
        /// <summary>
        /// The assigned sequence is kept by reference, and it stays null if never set.
        /// </summary>
        public IEnumerable<IAlredorEetDocumentItem> Items { get; set; }
        /// <summary>
        /// A null amount means not set, which stays distinct from an explicit 0.
        /// </summary>
        public decimal? SaleTotalAmount { get; set; }
        public decimal? BasicVatRateTotalTaxBase { get; set; }
        public decimal? BasicVatRateTotalVat { get; set; }
        public decimal? FirstReducedVatRateTotalTaxBase { get; set; }
        public decimal? FirstReducedVatRateTotalVat { get; set; }
        public decimal? SecondReducedVatRateTotalTaxBase { get; set; }
        public decimal? SecondReducedVatRateTotalVat { get; set; }
        public decimal? UsedGoodsSaleWithBasicVatRateTotalAmount { get; set; }
        public decimal? UsedGoodsSaleWithFirstReducedVatRateTotalAmount { get; set; }
        public decimal? UsedGoodsSaleWithSecondReducedVatRateTotalAmount { get; set; }
        public decimal? IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }
        public decimal? SubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }
        public decimal? TaxFreeTaxBaseTotalAmount { get; set; }
        public decimal? TravelServiceTotalAmount { get; set; }
    }
}
