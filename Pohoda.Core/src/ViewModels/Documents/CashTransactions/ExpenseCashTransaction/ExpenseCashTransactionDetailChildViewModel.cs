/*
 * Binds the shared detail section to the expense cash transaction types. The VAT rounding option
 * shows only when the parent allows VAT, and the document rounding option always shows.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction
{
	public class ExpenseCashTransactionDetailChildViewModel : CashTransactionDetailChildViewModel<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem,
		ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie, ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>
	{
		/// <inheritdoc />
		public override bool IsVatRoundingTypeVisible => Parent.IsVatViewModelAllowed;

		/// <inheritdoc />
		public override bool IsDocumentRoundingTypeVisible => true;
	}
}
