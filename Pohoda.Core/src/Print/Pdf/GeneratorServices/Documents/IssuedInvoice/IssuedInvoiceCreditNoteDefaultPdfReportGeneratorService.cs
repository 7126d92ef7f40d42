/*
 * Prints the default report for an issued credit note through the issued-invoice report base,
 * which computes the amount to pay from the credit note's liquidations. Before the base builds the
 * generator parameters, the item prices, unit prices, document sums and rounding amounts are
 * negated in place on the report data. The printed credit note therefore shows these amounts with
 * reversed sign.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Print.Pdf.ReportInfos;
using System.Threading.Tasks;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedInvoice
{
    public class IssuedInvoiceCreditNoteDefaultPdfReportGeneratorService :
        IssuedInvoiceDefaultPdfReportGeneratorServiceBase<
            IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem,
            IssuedInvoiceCreditNoteLiquidation>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<IssuedInvoiceCreditNote> report)
        {
            return SharedStrings.IssuedInvoiceCreditNoteNumberOf;
        }

        protected override async Task<PdfGeneratorParams<IssuedInvoiceCreditNote>> CreatePdfGeneratorParams(
            DefaultDocumentPdfReport<IssuedInvoiceCreditNote> report)
        {
            // Negation runs before the base call, so the parameters are built from data that is
            // already negated; the changed signs stay on report.Data after printing.
            SetNegativeValuesForDocument(report);

            return await base.CreatePdfGeneratorParams(report);
        }

        /// <summary>
        /// Multiplies each value by -1, so a Price of 500 becomes -500 and -20 becomes 20. Because
        /// the change is made in place, running it twice on the same report restores the original
        /// signs.
        /// </summary>
        private void SetNegativeValuesForDocument(IPdfReport<IssuedInvoiceCreditNote> report)
        {
            foreach (var item in report.Data.Items)
            {
                // Prices
                item.Price = item.Price * decimal.MinusOne;
                item.PriceVAT = item.PriceVAT * decimal.MinusOne;
                item.PriceInForeignCurrency = item.PriceInForeignCurrency * decimal.MinusOne;
                item.PriceVatInForeignCurrency = item.PriceVatInForeignCurrency * decimal.MinusOne;

                // Prices per unit
                item.UnitPrice = item.UnitPrice * decimal.MinusOne;
                item.UnitPriceInForeignCurrency = item.UnitPriceInForeignCurrency * decimal.MinusOne;
            }

            // Sums
            report.Data.Price *= decimal.MinusOne;
            report.Data.PriceHigh *= decimal.MinusOne;
            report.Data.PriceHighVAT *= decimal.MinusOne;
            report.Data.PriceLow *= decimal.MinusOne;
            report.Data.PriceLowVAT *= decimal.MinusOne;
            report.Data.PriceThird *= decimal.MinusOne;
            report.Data.PriceThirdVAT *= decimal.MinusOne;
            report.Data.AmountToPay *= decimal.MinusOne;
            report.Data.TotalPriceWithVAT *= decimal.MinusOne;
            report.Data.TotalPriceInForeignCurrency *= decimal.MinusOne;
            report.Data.TotalPriceWithoutRoundingInForeignCurrency *= decimal.MinusOne;
            report.Data.RoundingAmount = report.Data.RoundingAmount * decimal.MinusOne;
            report.Data.RoundingAmountInForeignCurrency *= decimal.MinusOne;
        }
    }
}
