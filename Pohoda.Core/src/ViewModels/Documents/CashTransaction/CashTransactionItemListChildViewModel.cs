/*
 * Manages the item list of a cash transaction and records removed items in ItemsToDelete.
 * Selecting an item linked to an invoice or advance invoice offers a choice between the item
 * detail and the linked document, while other items open their detail directly. In accounting
 * companies, deleting a linked item removes every item that shares its link, and the confirmation
 * text says so when more than one such item exists. Each change to the list makes the parent
 * re-announce HasLiquidatingItems and CanAddLiquidationItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.Invoice;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using CashTransactionDocument = Pohoda.Core.DataModels.Documents.CashTransaction;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{
    public class CashTransactionItemListChildViewModel : DocumentItemListChildViewModelBase<
        CashTransactionDocument,
        CashTransactionItem,
        CashTransactionViewModel,
        CashTransactionNumericalSerie,
        CashTransactionFactory,
        CashTransactionItemViewModel>
    {
        public CashTransactionItemListChildViewModel(CashTransactionViewModel parent) : base(parent)
        {
            ItemsToDelete = new List<CashTransactionItem>();
        }

        /// <summary>
        /// Filled by DeleteItem and by AddAllItemsToDelete; this class never clears it.
        /// </summary>
        public List<CashTransactionItem> ItemsToDelete { get; set; }

        protected override async Task ItemSelectedAction(CashTransactionItem item)
        {
            // An invoice link takes precedence over an advance-invoice link, and the
            // advance-invoice case counts only when the app supports advance invoices.
            if (item.InvoiceGuid.HasValue || (AppFeatureDetection.IsAdvanceInvoiceSupported && item.AdvanceInvoiceGuid.HasValue))
            {
                var choice = item.InvoiceGuid.HasValue
                    ? ChoiceDialogItem.Create(SharedStrings.CTItemShowInvoice, ChoiceEnums.OpenCashTransactionItemChoiceEnum.OpenInvoiceDetail)
                    : ChoiceDialogItem.Create(SharedStrings.InvoiceItemShowInvoice, ChoiceEnums.OpenCashTransactionItemChoiceEnum.OpenAdvanceInvoiceDetail);

                choice.Action = async () => { await OpenDocumentDetail(item); };

                var showItem = ChoiceDialogItem.Create(SharedStrings.InvoiceItemShowItem,
                 ChoiceEnums.OpenCashTransactionItemChoiceEnum.OpenItemDetail, async () =>
                 {
                     await NavigateToItemDetailAsync(item);
                 });

                // The item-detail choice is listed first and the linked-document choice second.
                var choices = Enumerables.Create(new[] { showItem, choice });

                var dialogArgs =
                    ChoiceDialogArgs.CreateWithTitle(SharedStrings.InvoiceItemShowTitle, choices, true);
                await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(dialogArgs);
            }
            else
            {
                await NavigateToItemDetailAsync(item);
            }
        }

        /// <summary>
        /// Open in invoice or advance invoice detail
        /// </summary>
        public async Task OpenDocumentDetail(CashTransactionItem item)
        {
            // Before navigating, checks that the document exists and that the user may open it,
            // and returns quietly if not. The invoice link is checked before the advance-invoice
            // link, and an item with neither link does nothing.
            if (item.InvoiceGuid.HasValue)
            {
                if (!await Mvx.IoCProvider.Resolve<InvoiceViewModelService>()
                    .CheckIfDocumentExistAndUserHasAccess(item.InvoiceGuid.Value))
                {
                    return;
                }

                await NavigateToAsync<InvoiceViewModel>(new NavigationParentItemDetail()
                {
                    Guid = item.InvoiceGuid.Value,
                });
            }
            else if (item.AdvanceInvoiceGuid.HasValue)
            {
                if (!await Mvx.IoCProvider.Resolve<AdvanceInvoiceViewModelService>()
                    .CheckIfDocumentExistAndUserHasAccess(item.AdvanceInvoiceGuid.Value))
                {
                    return;
                }

                await NavigateToAsync<AdvanceInvoiceViewModel>(new NavigationParentItemDetail()
                {
                    Guid = item.AdvanceInvoiceGuid.Value,
                });
            }
        }

        /// <summary>
        /// A new command object is created on each read of this property.
        /// </summary>
        public override ICommand DeleteClick => new MvxAsyncCommand<ListItemMenuClickEventArgs>(
            async (args) =>
            {
                if (!(args.Item is CashTransactionItem item))
                {
                    return;
                }

                // The batch text replaces the item-text message only in accounting companies when
                // another item shares the same link. For example, two items with the same
                // InvoiceGuid get the batch text, while a single linked item gets the normal text.
                var message = item.Text.IsNullOrWhiteSpace() ? SharedStrings.DialogItemDeleteWithoutText : string.Format(SharedStrings.DialogItemDelete, item.Text);

                // If is LC and is item with liquidating doc, confirm different text.
                if ((item.AdvanceInvoiceGuid.HasValue || item.InvoiceGuid.HasValue) && App.Session.Company.AccountancyType == AccountancyType.Accounting &&
                    (item.InvoiceGuid.HasValue
                        ? Parent.Data.Items.Count(x => x.InvoiceGuid == item.InvoiceGuid) > 1
                        : Parent.Data.Items.Count(x => x.AdvanceInvoiceGuid == item.AdvanceInvoiceGuid) > 1))
                {
                    message = SharedStrings.PdItemsDeleteBatch;
                }

                var confirmed = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.DialogDeleteTitle, message);

                if (confirmed)
                {
                    // Passes CancellationToken.None, so the delete cannot be cancelled from here.
                    await DeleteItem(item, System.Threading.CancellationToken.None);
                }
            });

        public override async Task DeleteItem(CashTransactionItem item, System.Threading.CancellationToken token)
        {
            // The document is marked as changed before either path runs, even if nothing ends up
            // being removed.
            Parent.WasChanged = true;

            // Batch delete: every item sharing the invoice Guid, else the advance-invoice Guid,
            // leaves both the visible list and the data. The invoice link is checked first, as in
            // the delete dialog.
            if ((item.AdvanceInvoiceGuid.HasValue || item.InvoiceGuid.HasValue) && App.Session.Company.AccountancyType == AccountancyType.Accounting)
            {
                // Remove also invoice or advance invoice items with equal GUID in buffer
                IEnumerable<CashTransactionItem> predicate;
                Predicate<CashTransactionItem> removePredicate;
                if (!item.InvoiceGuid.HasValue)
                {
                    predicate = Parent.Data.Items.
                        Where((x) => x.AdvanceInvoiceGuid == item.AdvanceInvoiceGuid);
                    removePredicate = (x) => x.AdvanceInvoiceGuid == item.AdvanceInvoiceGuid;
                }
                else
                {
                    predicate = Parent.Data.Items.
                        Where((x) => x.InvoiceGuid == item.InvoiceGuid);
                    removePredicate = (x) => x.InvoiceGuid == item.InvoiceGuid;
                }

                // The matches are copied with ToList before Items and the data list change, so the
                // removals do not disturb the lazy Where query.
                foreach (var toRemove in predicate.ToList())
                {
                    ItemsToDelete.Add(toRemove);
                    Items.Remove(toRemove);
                }

                // The data list is pruned separately from the visible Items with the same
                // condition. Emptiness and the recapitulation are then updated here instead of by
                // the base delete.
                Parent.Data.Items.RemoveAll(removePredicate);

                IsListEmpty = Items.Count == 0;
                Parent.RecalculateDocumentRecapitulation();
                return;
            }

            // A single item is queued and then goes through the base delete.
            ItemsToDelete.Add(item);
            await base.DeleteItem(item, token);
        }

        public void AddAllItemsToDelete()
        {
            // Without parent data nothing is queued, and a null list is recreated before use.
            if (Parent?.Data == null)
            {
                return;
            }

            if (ItemsToDelete == null)
            {
                ItemsToDelete = new List<CashTransactionItem>();
            }

            // Queues every current data item; the header calls this before all items are removed.
            ItemsToDelete.AddRange(Parent.Data.Items);
        }

        protected override void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            base.OnItemsChanged(sender, notifyCollectionChangedEventArgs);

            // Liquidating items depend on the list contents, so these parent flags are
            // re-announced on every collection change.
            Parent.RaisePropertyChanged(nameof(Parent.HasLiquidatingItems));
            Parent.RaisePropertyChanged(nameof(Parent.CanAddLiquidationItem));
        }
    }
}
