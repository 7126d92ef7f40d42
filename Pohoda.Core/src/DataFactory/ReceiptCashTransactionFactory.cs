/*
 * Cash transaction factory for receipt transactions. It supplies the receipt default text from the
 * company and the matching item factory.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>ReceiptCashTransactionFactory</c> reprezentuje tovarni tridu vytvarejici instance prijatych hotovostnich prevodu
    ///</summary>        
    public class ReceiptCashTransactionFactory : CashTransactionFactory<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
        /// <summary>
        /// The text is read from App.Session.Company on every access, so a change in company
        /// settings shows up on the next document.
        /// </summary>
        protected override string CashTransactionText => App.Session.Company.ReceiptCashTransactionText;

        public override DocumentItemFactory<ReceiptCashTransaction, ReceiptCashTransactionItem> GetItemFactory()
        {
            return new ReceiptCashTransactionItemFactory();
        }
    }
}
