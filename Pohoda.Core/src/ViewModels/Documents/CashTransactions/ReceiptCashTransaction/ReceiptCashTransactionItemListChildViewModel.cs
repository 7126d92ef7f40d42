/*
 * Binds the shared item list to the receipt cash transaction types. The inherited
 * AddAllItemsToDelete and ItemsToDelete are what the receipt header and view model use to queue
 * removed items.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction
{
	public class ReceiptCashTransactionItemListChildViewModel : CashTransactionItemListChildViewModel<DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionItem,
		ReceiptCashTransactionViewModel, ReceiptCashTransactionNumericalSerie, ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel>
	{ }
}
