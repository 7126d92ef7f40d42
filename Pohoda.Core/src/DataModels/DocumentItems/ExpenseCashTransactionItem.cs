/*
 * Expense cash-transaction item stored in the CashTransactionItem table, adding VAT-edited support
 * and delegating GridPrice to the foreign-currency extension.
 */
using Pohoda.Core.DataModels.Extensions.Documents;

namespace Pohoda.Core.DataModels.DocumentItems
{
    [SQLite.Table("CashTransactionItem")]
    public class ExpenseCashTransactionItem : CashTransactionItem, IVatModifiedByUserSupport
    {
        public override decimal GridPrice => this.GetForeignCurrencyDocumentItemGridPrice();
    }
}
