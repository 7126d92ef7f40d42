/*
 * Prints received invoices with the liquidation-aware document printer, changing only how the
 * printed total is derived.
 */
using Velsara.Common.Interfaces;
using Velsara.Common.Models.Reports;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class ReceivedInvoicePrintManager : DocumentWithLiquidationsPrintManager<PrintableReceivedInvoice>
    {
        #region Constructors

        public ReceivedInvoicePrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        #endregion

        protected override string DetermineTotalPrice(PrintableReceivedInvoice document)
        {
            // The tax and non-tax advance-invoice deductions are added back onto the total, using
            // the foreign-currency amounts when the document is in a foreign currency. For
            // example, a total of 800 with deductions of 150 and 50 prints 1000.
            var totalPrice = document.IsDocumentInForeignCurrency ? document.TotalPriceInForeignCurrency + document.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency + document.TaxAdvanceInvoiceDeductionPriceInForeignCurrency
                                : document.TotalPrice + document.NonTaxAdvanceInvoiceDeductionPrice + document.TaxAdvanceInvoiceDeductionPrice;

            return FormatAsNumber(totalPrice);
        }

    }
}
