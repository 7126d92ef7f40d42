/*
 * Liquidation menu for received invoices. It differs from the base only in which cash transaction
 * view model opens.
 */
using Pohoda.Core.DataModels.Liquidations;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
	public class ReceivedInvoiceLiquidationActionMenuProvider : DocumentLiquidationActionMenuProvider<ReceivedInvoiceLiquidation>
	{
		/// <summary>
		/// Opens the expense view model instead of the receipt one, for the same cash transaction
		/// Guid.
		/// </summary>
		protected override async Task ShowCashTransactionDetailAction()
		{
			await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
				.Navigate<ExpenseCashTransactionViewModel, NavigationParentItemDetail>(
				new NavigationParentItemDetail
				{
					Guid = Entity.CashTransactionGuid.Value,
				});
		}
	}
}
