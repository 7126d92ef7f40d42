/*
 * Prepares a cash transaction for receipt printing. The print manager is resolved from the
 * MvvmCross IoC container. The base class fills the shared accountable-document fields first, and
 * then the tax date and a liquidation flag are copied onto the printable model.
 */
using System.Linq;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class CashTransactionReceiptPrintService : AccountableDocumentReceiptPrintService<CashTransaction,
        CashTransactionItem, PrintableCashTransaction>
    {
        protected override IPrintManager<PrintableCashTransaction> CreatePrintManager(CashTransaction cashTransaction)
        {
            return MvvmCross.Mvx.IoCProvider.Resolve<CashTransactionPrintManager>();
        }

        protected override void FillPrintableDocument(CashTransaction cashTransaction,
            PrintableCashTransaction printableCashTransaction)
        {
            base.FillPrintableDocument(cashTransaction, printableCashTransaction);
            FillPrintableCashTransaction(cashTransaction, printableCashTransaction);
        }

        private void FillPrintableCashTransaction(CashTransaction cashTransaction,
            PrintableCashTransaction printableCashTransaction)
        {
            printableCashTransaction.DateTax = cashTransaction.DateTax;
            // The flag is true as soon as any item points at an invoice or an advance invoice, and
            // false for an empty item list.
            printableCashTransaction.IsCashTransactionWithLiquidation =
                cashTransaction.Items.Any(item => item.InvoiceGuid.HasValue || item.AdvanceInvoiceGuid.HasValue);
        }
    }
}
