/*
 * Binds the shared cash transaction header to the expense document, item, serie, factory and view
 * model types, and labels the business partner field with the shared supplier title string.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction
{
	public class ExpenseCashTransactionHeaderChildViewModel : CashTransactionHeaderChildViewModel<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem,
		ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie, ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>
	{
		/// <inheritdoc />
		public override string BusinessPartnerTitleText => SharedStrings.DocumentBusinessPartnerSupplierTitle;
	}
}
