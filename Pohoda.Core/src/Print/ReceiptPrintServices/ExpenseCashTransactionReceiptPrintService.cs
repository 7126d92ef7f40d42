/*
 * Fills a cash transaction print model for expense cash transactions but refuses receipt printing:
 * CreatePrintManager throws with a shared message. FillPrintableDocument still works, adding the
 * tax date and a liquidation flag after the base fill.
 */
using System;
using System.Linq;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class ExpenseCashTransactionReceiptPrintService :
        AccountableDocumentReceiptPrintService<ExpenseCashTransaction, ExpenseCashTransactionItem, PrintableCashTransaction>
    {

        protected override IPrintManager<PrintableCashTransaction> CreatePrintManager(ExpenseCashTransaction cashTransaction)
        {
            throw new Exception(SharedStrings.ParagonPrintingIsNotSupportedForTheExpenseCashTransaction);
        }


        protected override void FillPrintableDocument(ExpenseCashTransaction cashTransaction, PrintableCashTransaction printableCashTransaction)
        {
            base.FillPrintableDocument(cashTransaction, printableCashTransaction);

            FillPrintableCashTransaction(cashTransaction,printableCashTransaction);
        }


        private void FillPrintableCashTransaction(ExpenseCashTransaction cashTransaction, PrintableCashTransaction printableCashTransaction)
        {
            printableCashTransaction.DateTax = cashTransaction.DateTax;
            // True when any item points to an invoice or an advance invoice; with no items it is
            // false.
            printableCashTransaction.IsCashTransactionWithLiquidation = cashTransaction.Items.Any(item => item.InvoiceGuid.HasValue || item.AdvanceInvoiceGuid.HasValue);
        }
    }
}
