/*
 * Drives the item grid of an issue slip. After the base load, a saved slip asks IssueSlipService
 * which of its items already appear as source items in issued invoices, and flags each item to
 * match. Concept documents skip this lookup. Changing items or replacing the item list makes the
 * parent require an online save. Tapping an item outside edit mode opens a choice dialog when the
 * item is linked to an invoice or a received order, offering the item detail and navigation to the
 * linked documents. Otherwise, and always in edit mode, the tap goes straight to the item detail.
 */
using ChoiceEnums = Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataFactory;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System;
using Pohoda.Core.ViewModels.Messaging;
using System.Linq;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using MvvmCross;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.IssueSlips
{
    public class IssueSlipItemListChildViewModel : DocumentItemListChildViewModelBase<
        IssueSlip,
        IssueSlipItem,
        IssueSlipViewModel,
        IssueSlipNumericalSeries,
        IssueSlipFactory,
        IssueSlipItemViewModel
    >
    {
        protected override async Task LoadListAsync(CancellationToken token)
        {
            await base.LoadListAsync(token);

            // Concept documents skip the relation lookup, and their invoice flags are not set
            // here.
            if (Parent.IsConcept)
                return;

            var service = Mvx.IoCProvider.Resolve<IssueSlipService>();
            List<DocumentIntoDocumentRelationInfo> invoiceExistingRelationInfos = await service.LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<DataModels.Documents.IssuedInvoice, DataModels.DocumentItems.IssuedInvoiceItem>(Parent.Data.Guid, token);

            foreach (var item in Parent.Data.Items)
            {
                // An item is flagged when any relation record names its Guid as the source item.
                // For example, with relations for items A and C out of A, B and C, A and C get
                // true and B gets false.
                item.SetHasInvoice(invoiceExistingRelationInfos.FirstOrDefault(x => x.SourceDocumentItemId == item.Guid) != null);
            }
        }

        protected override void AfterItemChanged(CancellationToken token)
        {
            base.AfterItemChanged(token);
            // Marks the parent so that saving a slip with changed items requires an internet
            // connection.
            Parent.ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingReceivedOrderWithChangedItems);
        }

        public override void ChangeDocumentItems(List<IssueSlipItem> items)
        {
            base.ChangeDocumentItems(items);
            // The same online-saving requirement applies when the whole item list is replaced.
            Parent.ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingReceivedOrderWithChangedItems);
        }

        protected override async Task<List<DataModels.Documents.IssuedInvoice>> GetRelatedInvoicesAsync(Guid itemGuid)
        {
            // Passes the default cancellation token, so this lookup cannot be cancelled from here.
            return await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetInvoicesWithRelationToIssueSlipItemAsync(itemGuid, default);
        }

        protected override async Task ItemSelectedAction(DocumentItemGridRowViewModel<IssueSlipItem> item)
        {
            var options = new List<ChoiceDialogItem<ChoiceEnums.ItemDetailChoiceEnum>>();
            if (!Parent.IsInEditMode)
            {
                // The invoice flag is set in LoadListAsync and the received order flag comes from
                // the item data. With neither set there is nothing to choose between, so the
                // detail opens directly.
                if (item.Data.HasInvoice || item.Data.HasReceivedOrder)
                {
                    options.Add(ChoiceDialogItem.Create(SharedStrings.InvoiceToItemDetail, ChoiceEnums.ItemDetailChoiceEnum.ShowItemDetail, async () => await NavigateToItemDetailAsync(item)));
                    if (item.Data.HasInvoice)
                    {
                        // Invoices are fetched before the dialog opens, so the dialog action only
                        // has to navigate.
                        var invoices = await GetRelatedInvoicesAsync(item.Guid);
                        options.Add(ChoiceDialogItem.Create(SharedStrings.DocShowFV, ChoiceEnums.ItemDetailChoiceEnum.ShowIssuedInvoice, async () => await ShowInvoice(invoices)));
                    }
                    if (item.Data.HasReceivedOrder)
                    {
                        options.Add(ChoiceDialogItem.Create(SharedStrings.InvoiceToReceivedOrder, ChoiceEnums.ItemDetailChoiceEnum.ShowReceivedOrder, async () => await ShowReceivedOrder(item.Data)));
                    }
                    var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, options, true);
                    await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
                }
                else
                {
                    await NavigateToItemDetailAsync(item);
                }
            }
            else
            {
                await NavigateToItemDetailAsync(item);
            }
        }
        
        private async Task<List<DataModels.Documents.ReceivedOrder>> GetRelatedReceivedOrdersAsync(Guid itemGuid)
        {
            return await Mvx.IoCProvider.Resolve<IssueSlipService>().GetReceivedOrdersWithRelationToIssueSlipItemAsync(itemGuid, default);
        }

        public async Task ShowInvoice(List<DataModels.Documents.IssuedInvoice> invoices)
        {
            // Only the first invoice is opened. A null or empty list, a missing document or
            // missing access ends without navigation.
            if (invoices.IsNullOrEmpty() || !await Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>().CheckIfDocumentExistAndUserHasAccess(invoices.First().Guid, default))
                return;

            await NavigateToAsync<IssuedInvoiceViewModel>(new NavigationParentItemDetail { Guid = invoices.First().Guid });
        }

        private async Task ShowReceivedOrder(IssueSlipItem issueSlipItem)
        {
            // An item that was not created from a received order has no order item to follow.
            if (!issueSlipItem.ReceivedOrderItemGuid.HasValue)
                return;

            var receivedOrderItem = await Mvx.IoCProvider.Resolve<Pohoda.Core.EntityService.Services.Documents.ReceivedOrderItemService>().GetEntityAsync(issueSlipItem.ReceivedOrderItemGuid.Value, default);
            if (receivedOrderItem == null)
            {
                // A linked order item that can no longer be loaded is reported to the user, and
                // nothing opens.
                await Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>().ShowMessageThatDocumentNotExist();
                return;
            }

            if (!await Mvx.IoCProvider.Resolve<ReceivedOrderViewModelService>().CheckIfDocumentExistAndUserHasAccess(receivedOrderItem.MasterGuid, default))
                return;

            // Opens the order that owns the item, identified by the order item's MasterGuid.
            await NavigateToAsync<ReceivedOrderViewModel>(new NavigationParentItemDetail { Guid = receivedOrderItem.MasterGuid });
        }
    }
}
