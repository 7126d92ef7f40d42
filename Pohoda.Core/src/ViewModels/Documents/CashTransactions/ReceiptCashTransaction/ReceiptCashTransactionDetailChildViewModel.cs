/*
 * Binds the shared detail section to the receipt cash transaction types and keeps every base
 * visibility rule, unlike the expense detail, which overrides both rounding options.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction
{
	public class ReceiptCashTransactionDetailChildViewModel : CashTransactionDetailChildViewModel<DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionItem,
		ReceiptCashTransactionViewModel, ReceiptCashTransactionNumericalSerie, ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel>
	{ }
}
