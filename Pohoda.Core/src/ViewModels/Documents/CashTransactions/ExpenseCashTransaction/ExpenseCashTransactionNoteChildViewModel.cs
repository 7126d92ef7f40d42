/*
 * Binds the shared note section to the expense cash transaction types with no added behavior. Its
 * base takes the factory before the numerical serie, unlike the sibling sections.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction
{
	public class ExpenseCashTransactionNoteChildViewModel : CashTransactionNoteChildViewModel<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem,
		ExpenseCashTransactionViewModel, ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel, ExpenseCashTransactionNumericalSerie>
	{ }
}
