/*
 * Binds the shared VAT section to the expense cash transaction document, item, serie, factory and
 * item view model types, and adds no behavior of its own.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction
{
	public class ExpenseCashTransactionVatChildViewModel : CashTransactionVatChildViewModel<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem,
		ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie, ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>
	{ }
}
