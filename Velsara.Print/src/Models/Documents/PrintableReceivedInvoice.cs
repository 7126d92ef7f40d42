/*
 * Print model for a received invoice, adding tax and non-tax advance-invoice deduction amounts,
 * each also kept in foreign currency, to the liquidations document.
 */
using Velsara.Common.Constants.Enums;

namespace Velsara.Print.Models.Documents
{
    public class PrintableReceivedInvoice : PrintableDocumentWithLiquidations
    {
        public decimal TaxAdvanceInvoiceDeductionPrice { get; set; }

        public decimal TaxAdvanceInvoiceDeductionPriceInForeignCurrency { get; set; }

        public decimal NonTaxAdvanceInvoiceDeductionPrice { get; set; }

        public decimal NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency { get; set; }
    }
}
