/*
 * Narrows item row permissions for expense cash items. The VAT edit and clear commands appear only
 * if the base allows them and Transferred is zero, and the VAT rate is editable only when
 * ReverseCharge is false.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction
{
	public class ExpenseCashTransactionItemViewModel :
		CashTransactionItemViewModel<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem, ExpenseCashTransactionFactory>
	{
		/// <inheritdoc />
		public override bool IsEditVatCommandVisible => base.IsEditVatCommandVisible && Data.Transferred == 0;

		/// <inheritdoc />
		public override bool IsClearVatCommandVisible => base.IsClearVatCommandVisible && Data.Transferred == 0;

		/// <inheritdoc />
		public override bool IsVatRateEditable => base.IsVatRateEditable && !Data.ReverseCharge;
	}
}
