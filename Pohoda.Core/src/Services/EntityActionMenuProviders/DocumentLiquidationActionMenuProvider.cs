/*
 * Base menu for liquidation entities, titled with a fixed liquidation string. It adds a
 * cash-transaction detail action ahead of the inherited actions. Delete availability comes from
 * IsDeleteable, and the sync-details action is removed by returning null.
 */
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Messaging;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
	public abstract class DocumentLiquidationActionMenuProvider<TDocumentLiquidation> : SyncableEntityActionMenuProvider<TDocumentLiquidation> where TDocumentLiquidation : Liquidation
	{
		protected override string MenuMessage => SharedStrings.InvoiceLiquidation;

		protected override IEnumerable<EntityAction> GetEntitySpecificActions()
		{
			yield return GetShowCashTransactionDetailAction();
			foreach (EntityAction action in base.GetEntitySpecificActions())
			{
				yield return action;
			}
		}

		protected EntityAction GetShowCashTransactionDetailAction()
		{
			// The action exists only when CashTransactionGuid has a value, and
			// ShowCashTransactionDetailAction relies on that when it reads .Value.
			return Entity.CashTransactionGuid == null ? null : new EntityAction(
				text: SharedStrings.ListItemActionShowCashTransaction,
				action: ShowCashTransactionDetailAction,
				actionType: ActionTypeEnum.Neutral);
		}

		/// <summary>
		/// Virtual so that subclasses can navigate to a different cash transaction view model for
		/// the same Guid.
		/// </summary>
		protected virtual async Task ShowCashTransactionDetailAction()
		{
			await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
				.Navigate<ReceiptCashTransactionViewModel, NavigationParentItemDetail>(
				new NavigationParentItemDetail
				{
					Guid = Entity.CashTransactionGuid.Value,
				});
		}

		/// <summary>
		/// Checks the liquidation's IsDeleteable rather than the IsDeletable used by the syncable
		/// base. A null entity also yields no action.
		/// </summary>
		protected override EntityAction GetDeleteAction()
		{
			return Entity?.IsDeleteable != true ? null : new EntityAction(
				text: SharedStrings.ListItemActionDelete,
				action: Delete,
				actionType: ActionTypeEnum.Destructive);
		}

		protected override EntityAction GetShowSyncDetailsAction()
		{
			// liquidation are not synchronized
			return null;
		}
	}
}
