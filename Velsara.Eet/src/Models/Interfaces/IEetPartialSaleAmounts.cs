/*
 * Settable sale subtotals: tax base and VAT for each non-zero VAT rate, used goods per rate,
 * tax-free base, travel services, and payments for later drawing or settlement.
 */
namespace Velsara.Eet.Models.Interfaces
{
    public interface IEetPartialSaleAmounts
    {
        /// <summary>
        /// Every amount is nullable, so an unset amount can be told apart from an actual zero.
        /// </summary>
        decimal? BasicVatRateTotalTaxBase { get; set; }

        decimal? BasicVatRateTotalVat { get; set; }

        decimal? FirstReducedVatRateTotalTaxBase { get; set; }

        decimal? FirstReducedVatRateTotalVat { get; set; }

        decimal? SecondReducedVatRateTotalTaxBase { get; set; }

        decimal? SecondReducedVatRateTotalVat { get; set; }

        decimal? IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }

        decimal? SubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }

        /// <summary>
        /// Used-goods totals come per rate, one for each non-zero member of AlredorVatRateType.
        /// </summary>
        decimal? UsedGoodsSaleWithBasicVatRateTotalAmount { get; set; }

        decimal? UsedGoodsSaleWithFirstReducedVatRateTotalAmount { get; set; }

        decimal? UsedGoodsSaleWithSecondReducedVatRateTotalAmount { get; set; }

        decimal? TaxFreeTaxBaseTotalAmount { get; set; }

        decimal? TravelServiceTotalAmount { get; set; }
    }
}
