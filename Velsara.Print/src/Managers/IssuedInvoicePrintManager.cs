/*
 * Prints ordinary issued invoices. It titles them by the VAT payer version and adds the
 * advance-invoice deductions back into the printed total price.
 */
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class IssuedInvoicePrintManager : IssuedInvoicePrintManagerBase
    {
        public IssuedInvoicePrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }
        protected override string GetDocumentName(PrintableInvoice document)
        {
            return IsVatPayerPrintVersion(document) ? GetLocalizedString("InvoiceTaxDocument") : GetLocalizedString("Invoice");
        }

        /// <summary>
        /// Sums the total with both advance-invoice deduction prices, taking the foreign-currency
        /// fields when the document is in a foreign currency. For example, 800 + 150 + 50 prints as
        /// FormatAsNumber(1000).
        /// </summary>
        protected override string DetermineTotalPrice(PrintableInvoice document)
        {
            decimal totalPrice = document.IsDocumentInForeignCurrency
                ? document.TotalPriceInForeignCurrency + document.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency + document.TaxAdvanceInvoiceDeductionPriceInForeignCurrency
                : document.TotalPrice + document.NonTaxAdvanceInvoiceDeductionPrice + document.TaxAdvanceInvoiceDeductionPrice;
            return FormatAsNumber(totalPrice);
        }
    }
}
