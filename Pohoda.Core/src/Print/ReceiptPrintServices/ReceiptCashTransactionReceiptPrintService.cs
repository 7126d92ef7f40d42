/*
 * Prints receipt cash transactions as receipts. After the base fill, the printable copy receives
 * the tax date and a flag that marks whether any item is linked to an invoice or an advance
 * invoice. The print footer is always taken from the session company.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Services;
using Pohoda.Core.Util;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;
using MvvmCross;
using Velsara.Print.Models;
using System.Linq;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class ReceiptCashTransactionReceiptPrintService : AccountableDocumentReceiptPrintService<ReceiptCashTransaction, ReceiptCashTransactionItem, PrintableCashTransaction>
    {
        protected override IPrintManager<PrintableCashTransaction> CreatePrintManager(ReceiptCashTransaction cashTransaction)
        {
            return Mvx.IoCProvider.Resolve<CashTransactionPrintManager>();
        }

        protected override void FillPrintableDocument(ReceiptCashTransaction cashTransaction, PrintableCashTransaction printableCashTransaction)
        {
            base.FillPrintableDocument(cashTransaction, printableCashTransaction);

            FillPrintableCashTransaction(cashTransaction, printableCashTransaction);
        }

        private void FillPrintableCashTransaction(ReceiptCashTransaction cashTransaction, PrintableCashTransaction printableCashTransaction)
        {
            printableCashTransaction.DateTax = cashTransaction.DateTax;
            // True when at least one item carries an invoice or advance invoice GUID. For example,
            // two items with no GUIDs give false, and an empty item list also gives false.
            printableCashTransaction.IsCashTransactionWithLiquidation = cashTransaction.Items.Any(item => item.InvoiceGuid.HasValue || item.AdvanceInvoiceGuid.HasValue);
        }
        /// <summary>
        /// The footer always comes from the session company's print footer; the document argument
        /// is not read here.
        /// </summary>
        protected override void AddFooterForPrint(PrintableCompany printableCompany, ReceiptCashTransaction document)
        {
            Company currentCompany = App.Session.Company;
            printableCompany.Footer = currentCompany.FooterForPrint;
        }
    }
}
