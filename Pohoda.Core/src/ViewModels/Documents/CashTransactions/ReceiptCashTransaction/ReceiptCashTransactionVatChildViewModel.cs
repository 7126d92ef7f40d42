/*
 * Binds the shared VAT section to the receipt cash transaction document, item, serie, factory and
 * item view model types, and adds no behavior of its own.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction
{
	public class ReceiptCashTransactionVatChildViewModel : CashTransactionVatChildViewModel<DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionItem,
		ReceiptCashTransactionViewModel, ReceiptCashTransactionNumericalSerie, ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel>
	{ }
}
