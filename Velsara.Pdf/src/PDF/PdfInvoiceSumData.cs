/*
 * Holds invoice totals as decimal properties: sums split by a liquidation flag, overall item price
 * and VAT sums, the amount to pay, an optional rounding and a flag for successful calculation.
 */
namespace Velsara.Pdf.PDF
{
public class PdfInvoiceSumData
    {
        public decimal SumNotLiquidationPriceFromItems { get; set; }
        public decimal SumNotLiquidationVatFromItems { get; set; }
        public decimal SumLiquidationPriceFromItems { get; set; }
        public decimal SumLiquidationVatFromItems { get; set; }

        public decimal SumOfItemsPrice { get; set; }
        public decimal SumOfItemsVat { get; set; }
        public decimal TotalToPay { get; set; }
        public bool IsSuccessfullyCalculated { get; set; }
        public decimal? Rounding { get; set; }
    }
}
