/*
 * Holds calculated sale totals. These cover the overall amount, the tax base and VAT for the basic
 * rate and both reduced rates, used-goods amounts per rate, the tax-free base, the travel service
 * amount and the subsequent drawing or settlement payments.
 */
namespace Velsara.Eet.Models
{
  public class SaleAmountsCalculationResult
  {
    /// <summary>
    /// Unlike the matching properties of SaleData, every amount here is non-nullable, so an amount
    /// never set reads as zero.
    /// </summary>
    public decimal SaleTotalAmount { get; set; }
    public decimal BasicVatRateTotalTaxBase { get; set; }
    public decimal BasicVatRateTotalVat { get; set; }
    public decimal FirstReducedVatRateTotalTaxBase { get; set; }
    public decimal FirstReducedVatRateTotalVat { get; set; }
    public decimal SecondReducedVatRateTotalTaxBase { get; set; }
    public decimal SecondReducedVatRateTotalVat { get; set; }
    public decimal IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }
    public decimal SubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }
    public decimal UsedGoodsSaleWithBasicVatRateTotalAmount { get; set; }
    public decimal UsedGoodsSaleWithFirstReducedVatRateTotalAmount { get; set; }
    public decimal UsedGoodsSaleWithSecondReducedVatRateTotalAmount { get; set; }
    public decimal TaxFreeTaxBaseTotalAmount { get; set; }
    public decimal TravelServiceTotalAmount { get; set; }
  }
}
