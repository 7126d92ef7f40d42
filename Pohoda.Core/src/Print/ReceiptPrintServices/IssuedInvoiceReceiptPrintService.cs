/*
 * Prints issued invoices as invoice receipts with IssuedInvoicePrintManager from the MvvmCross
 * container. After the liquidations base fill it adds the tax date. For invoices that support
 * advance invoice deductions, it also adds the taxed and non-taxed deduction amounts in both local
 * and foreign currency.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;
using IssuedInvoice = Pohoda.Core.DataModels.Documents.IssuedInvoice;
using IssuedInvoiceItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceItem;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class IssuedInvoiceReceiptPrintService
        : DocumentWithLiquidationsReceiptPrintService<IssuedInvoice,
            IssuedInvoiceItem, PrintableInvoice>
    {

        protected override IPrintManager<PrintableInvoice> CreatePrintManager(IssuedInvoice issuedInvoice)
        {
            return Mvx.IoCProvider.Resolve<IssuedInvoicePrintManager>();
        }

        protected override void FillPrintableDocument(IssuedInvoice document, PrintableInvoice printableDocument)
        {
            base.FillPrintableDocument(document, printableDocument);
            printableDocument.DateTax = document.DateTax;

            // Invoices without IAdvanceInvoiceDeductionPriceSupport leave the four deduction
            // fields at the print model's defaults.
            if (document is IAdvanceInvoiceDeductionPriceSupport priceSupport)
            {
                printableDocument.NonTaxAdvanceInvoiceDeductionPrice = priceSupport.NonTaxAdvanceInvoiceDeductionPrice;
                printableDocument.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency = priceSupport.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;
                printableDocument.TaxAdvanceInvoiceDeductionPrice = priceSupport.TaxAdvanceInvoiceDeductionPrice;
                printableDocument.TaxAdvanceInvoiceDeductionPriceInForeignCurrency = priceSupport.TaxAdvanceInvoiceDeductionPriceInForeignCurrency;
            }
        }
    }
}
