/*
 * Binds the shared item list section to the expense cash transaction types and hides the selling
 * price by overriding its visibility to a constant false.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction
{
	public class ExpenseCashTransactionItemListChildViewModel : CashTransactionItemListChildViewModel<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem,
		ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie, ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>
	{
		/// <inheritdoc />
		public override bool IsSellingPriceVisible => false;
	}
}
