/*
 * Forces online saving after any item change or replacement when an item is linked to a received
 * order. Tapping an item outside edit mode opens a choice dialog when the item links to a received
 * order, an issue slip or (if supported) an advance invoice. The dialog offers the item detail
 * plus one entry per link; otherwise the tap goes straight to the item detail. Each link handler
 * loads the related item or checks access, shows a not-exists message when it is missing, and
 * navigates to the parent document.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.Invoice
{
	public class InvoiceItemListChildViewModel : DocumentItemListChildViewModelBase<
		Pohoda.Core.DataModels.Documents.Invoice,
		InvoiceItem,
		InvoiceViewModel,
		InvoiceNumericalSerie,
		InvoiceFactory,
		InvoiceItemViewModel>
	{
		public InvoiceItemListChildViewModel(InvoiceViewModel parent) : base(parent)
		{
		}

		protected override void AfterItemChanged(CancellationToken token)
		{
			base.AfterItemChanged(token);

			// Checks the parent's current item view models after each edit, while
			// ChangeDocumentItems checks the new item set it receives.
			ForceOnlineSavingWhenHasRelationToReceivedOrder(Parent.ItemsViewModel.Items);
		}

		public override void ChangeDocumentItems(IEnumerable<InvoiceItem> items)
		{
			base.ChangeDocumentItems(items);

			ForceOnlineSavingWhenHasRelationToReceivedOrder(items);
		}

		private void ForceOnlineSavingWhenHasRelationToReceivedOrder(IEnumerable<InvoiceItem> items)
		{
			if (items.Where(x => x.HasReceivedOrder).Any())
			{
				Parent.ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems);
			}
		}

		protected override async Task ItemSelectedAction(InvoiceItem item)
		{
			List<ChoiceDialogItem<ItemDetailChoiceEnum>> itemChoices = new List<ChoiceDialogItem<ItemDetailChoiceEnum>>();

			// In edit mode the dialog is skipped, so a tap always opens the item detail.
			if (!Parent.IsInEditMode && (
				 item.HasReceivedOrder ||
				 item.HasIssueSlip ||
				 (AppFeatureDetection.IsAdvanceInvoiceSupported && item.HasDocument)))
			{
				itemChoices.Add(ChoiceDialogItem.Create(
						SharedStrings.InvoiceToItemDetail,
						ItemDetailChoiceEnum.ShowItemDetail,
						async () =>
						{
							await NavigateToItemDetailAsync(item);
						}
					));

				if (item.HasReceivedOrder)
				{
					itemChoices.Add(ChoiceDialogItem.Create(
						SharedStrings.InvoiceToReceivedOrder,
						ItemDetailChoiceEnum.ShowReceivedOrder,
						async () =>
						{
							await ShowReceivedOrder(item);
						}
					));
				}

				if (item.HasDocument)
				{
					itemChoices.Add(ChoiceDialogItem.Create(
						SharedStrings.InvoiceToAdvanceInvoice,
						ItemDetailChoiceEnum.ShowAdvanceInvoice,
						async () =>
						{
							await ShowAdvanceInvoice(item);
						}
					));
				}

				if (item.HasIssueSlip)
				{
					itemChoices.Add(ChoiceDialogItem.Create(
						SharedStrings.IssueSlip,
						ItemDetailChoiceEnum.ShowIssueSlip,
						async () =>
						{
							await ShowIssueSlip(item);
						}
					));
				}

				// The dialog runs the action of whichever choice is picked. Choices appear in the
				// order added: detail, received order, advance invoice, issue slip.
				var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, itemChoices);
				await Mvx.IoCProvider.Resolve<IChoiceDialogService>()
					 .ShowDialogAndExecuteAction(args);
			}
			else
			{
				await NavigateToItemDetailAsync(item);
			}

		}

		private async Task ShowReceivedOrder(InvoiceItem invoiceItem)
		{
			// A missing link Guid does nothing. A link whose order item cannot be found shows the
			// not-exists message instead of navigating.
			if (invoiceItem.ReceivedOrderItemGuid != null)
			{
				var receivedOrderItem = await Mvx.IoCProvider.Resolve<ReceivedOrderItemService>().GetEntityAsync(invoiceItem.ReceivedOrderItemGuid.Value);

				if (receivedOrderItem == null)
				{
					await Mvx.IoCProvider.Resolve<InvoiceViewModelService>().ShowMessageThatDocumentNotExist();
					return;
				}

				// Navigation goes to the received order itself through the item's MasterGuid, not
				// to the order item.
				await this.NavigateToAsync<ReceivedOrderViewModel>(
					new NavigationParentItemDetail { Guid = receivedOrderItem.MasterGuid });
			}
		}

		public async Task ShowAdvanceInvoice(InvoiceItem item)
		{
			if (item.AdvanceInvoiceGuid.HasValue)
			{
				// When the advance invoice is missing or not accessible, the method returns
				// without navigating.
				if (!await Mvx.IoCProvider.Resolve<AdvanceInvoiceViewModelService>().CheckIfDocumentExistAndUserHasAccess(item.AdvanceInvoiceGuid.Value))
				{
					return;
				}
				await this.NavigateToAsync<AdvanceInvoiceViewModel>(
							new NavigationParentItemDetail { Guid = item.AdvanceInvoiceGuid.Value });
			}
		}

		private async Task ShowIssueSlip(InvoiceItem invoiceItem)
		{
			if (!invoiceItem.IssueSlipItemGuid.HasValue)
			{
				return;
			}

			var issueSlipItem = await Mvx.IoCProvider.Resolve<IssueSlipItemService>().GetEntityAsync(invoiceItem.IssueSlipItemGuid.Value);

			if (issueSlipItem == null)
			{
				await Mvx.IoCProvider.Resolve<InvoiceViewModelService>().ShowMessageThatDocumentNotExist();
				return;
			}

			// As with received orders, navigation goes to the issue slip identified by the slip
			// item's MasterGuid.
			await this.NavigateToAsync<IssueSlipViewModel>(
				new NavigationParentItemDetail { Guid = issueSlipItem.MasterGuid });
		}
	}
}
