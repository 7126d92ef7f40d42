/*
 * Binds the shared cash item row to the receipt types and keeps the base VAT rules that the
 * expense item row narrows.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction
{
	public class ReceiptCashTransactionItemViewModel : CashTransactionItemViewModel<DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionItem, ReceiptCashTransactionFactory>
	{ }
}
