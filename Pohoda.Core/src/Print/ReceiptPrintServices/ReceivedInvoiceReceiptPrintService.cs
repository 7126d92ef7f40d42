/*
 * Receipt print service for received invoices. CreatePrintManager refuses receipt printing by
 * throwing. FillPrintableDocument still copies the base fields and, when the invoice supports
 * advance deductions, the tax and non-tax deduction prices in home and foreign currency.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using System;
using MvvmCross;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class ReceivedInvoiceReceiptPrintService : AccountableDocumentReceiptPrintService<ReceivedInvoice, ReceivedInvoiceItem, PrintableReceivedInvoice>
    {
        /// <summary>
        /// Always throws with a shared message string, so any caller on this path gets an exception
        /// instead of a manager.
        /// </summary>
        protected override IPrintManager<PrintableReceivedInvoice> CreatePrintManager(ReceivedInvoice document)
        {
            throw new Exception(SharedStrings.ParagonPrintingIsNotSupportedForTheReceivedInvoice);
        }

        protected override void FillPrintableDocument(ReceivedInvoice document, PrintableReceivedInvoice printableDocument)
        {
            base.FillPrintableDocument(document, printableDocument);

            // If the document does not implement the interface, the four deduction fields are left
            // as they are; otherwise all four values are copied as they stand.
            if (document is IAdvanceInvoiceDeductionPriceSupport advanceInvoiceDeductionPriceSupport)
            {
                printableDocument.NonTaxAdvanceInvoiceDeductionPrice = advanceInvoiceDeductionPriceSupport.NonTaxAdvanceInvoiceDeductionPrice;
                printableDocument.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency = advanceInvoiceDeductionPriceSupport.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;
                printableDocument.TaxAdvanceInvoiceDeductionPrice = advanceInvoiceDeductionPriceSupport.TaxAdvanceInvoiceDeductionPrice;
                printableDocument.TaxAdvanceInvoiceDeductionPriceInForeignCurrency = advanceInvoiceDeductionPriceSupport.TaxAdvanceInvoiceDeductionPriceInForeignCurrency;
            }
        }
    }
}
