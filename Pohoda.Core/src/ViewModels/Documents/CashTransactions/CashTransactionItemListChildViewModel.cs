/*
 * Runs the item list of a cash transaction document. Picking a row opens the line detail directly.
 * If the line is linked to an issued, advance or received invoice, a dialog first offers either
 * the line or the linked document. Before a linked document opens, the matching view-model service
 * checks that it exists and that the user can access it. Deletion asks for confirmation and
 * collects removed lines in ItemsToDelete. For companies whose accountancy type is Podvojne,
 * deleting a linked line removes every line tied to the same document. Row, line and parent
 * changes re-raise the parent's liquidation-related properties so bound views update.
 */
using AccountancyTypeEnum = Pohoda.Core.DataModels.Enums.AccountancyTypeEnum;
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
    /// <summary>
    /// Parent gives the owning document view model, whose Data.Items holds the document lines.
    /// Items holds the grid rows shown for them, matched to lines by Guid.
    /// </summary>
    public class CashTransactionItemListChildViewModel<TDocument, TDocumentItem, TCashTransactionViewModel, TNumericalSerie, TCashTransactionFactory, TCashTransactionItemViewModel> :
     DocumentItemListChildViewModelBase<TDocument, TDocumentItem, TCashTransactionViewModel, TNumericalSerie, TCashTransactionFactory, TCashTransactionItemViewModel>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
        where TCashTransactionViewModel : CashTransactionViewModel<TDocument, TDocumentItem, TCashTransactionViewModel, TCashTransactionFactory, TCashTransactionItemViewModel, TNumericalSerie>, new()
        where TNumericalSerie : NumericalSeriesBase, new()
        where TCashTransactionFactory : CashTransactionFactory<TDocument, TDocumentItem>, new()
        where TCashTransactionItemViewModel : CashTransactionItemViewModel<TDocument, TDocumentItem, TCashTransactionFactory>, new()
    {
        /// <summary>
        /// Gathers document lines removed through this list, from both DeleteItem and
        /// AddAllItemsToDelete. Nothing in this class clears it. The setter is public, so
        /// AddAllItemsToDelete re-creates the list if it was set to null.
        /// </summary>
        public List<TDocumentItem> ItemsToDelete { get; set; } = new List<TDocumentItem>();
        protected override async Task ItemSelectedAction(DocumentItemGridRowViewModel<TDocumentItem> item)
        {
            // Advance and received links count only when their feature is supported. For example,
            // a line with only an AdvanceInvoiceGuid opens the line detail directly while advance
            // invoices are unsupported.
            if (!item.Data.InvoiceGuid.HasValue &&
                (!AppFeatureDetection.IsAdvanceInvoiceSupported || !item.Data.AdvanceInvoiceGuid.HasValue) &&
                (!AppFeatureDetection.IsReceivedInvoiceSupported || !item.Data.ReceivedInvoiceGuid.HasValue))
            {
                await NavigateToItemDetailAsync(item);
                return;
            }

            ChoiceDialogItem<OpenCashTransactionItemChoiceEnum> invoiceOpenChoiceCtItemDlgItem = null;

            // Each later check replaces the earlier choice. When a line has several links, the
            // received-invoice label wins over the advance label, and the advance label wins over
            // the issued one.
            if (item.Data.InvoiceGuid.HasValue)
            {
                invoiceOpenChoiceCtItemDlgItem = ChoiceDialogItem.Create(SharedStrings.CTItemShowInvoice, OpenCashTransactionItemChoiceEnum.OpenInvoiceDetail);
            }
            if (item.Data.AdvanceInvoiceGuid.HasValue)
            {
                invoiceOpenChoiceCtItemDlgItem = ChoiceDialogItem.Create(SharedStrings.InvoiceItemShowInvoice, OpenCashTransactionItemChoiceEnum.OpenAdvanceInvoiceDetail);
            }
            if (item.Data.ReceivedInvoiceGuid.HasValue)
            {
                invoiceOpenChoiceCtItemDlgItem = ChoiceDialogItem.Create(SharedStrings.ReceivedInvoiceItemShowInvoice, OpenCashTransactionItemChoiceEnum.OpenReceivedInvoiceDetail);
            }

            if (invoiceOpenChoiceCtItemDlgItem != null)
            {
                // Whatever label is shown, the action goes through OpenDocumentDetail, which
                // chooses the link in its own order.
                invoiceOpenChoiceCtItemDlgItem.Action = async () =>
                {
                    await OpenDocumentDetail(item.Data);
                };

                var openItemChoiceCtItemDlgItem = ChoiceDialogItem.Create(
                        SharedStrings.InvoiceItemShowItem,
                        OpenCashTransactionItemChoiceEnum.OpenItemDetail,
                        new Action(async () => { await NavigateToItemDetailAsync(item); }));

                // The dialog lists the line detail first and the linked document second.
                var choiceDialogItems = new[]
                {
                    openItemChoiceCtItemDlgItem,
                    invoiceOpenChoiceCtItemDlgItem
                }.Create();

                var dialogArgs = ChoiceDialogArgs.CreateWithTitle(SharedStrings.InvoiceItemShowTitle, choiceDialogItems, true);

                await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(dialogArgs);
            }
        }

        /// <summary>
        /// Follows only one link per line: the issued invoice first, then the advance invoice, then
        /// the received invoice. Each path returns without navigating when the service reports the
        /// document missing or not accessible to the user.
        /// </summary>
        public async Task OpenDocumentDetail(TDocumentItem item)
        {
            if (item.InvoiceGuid.HasValue)
            {
                // An issued-invoice link can point to several kinds of issued document, so the
                // actual type is looked up by Guid before a view model is chosen.
                var documentType = await Mvx.IoCProvider.Resolve<IssuedInvoiceCommonService>().GetInvoiceTypeByGuid(item.InvoiceGuid.Value);
                await CheckDocumentAndNavigate(item.InvoiceGuid.Value, documentType);
            }
            else if (item.AdvanceInvoiceGuid.HasValue)
            {
                var viewModelService = Mvx.IoCProvider.Resolve<AdvanceInvoiceViewModelService>();
                if (!await viewModelService.CheckIfDocumentExistAndUserHasAccess(item.AdvanceInvoiceGuid.Value))
                {
                    return;
                }

                await this.NavigateToAsync<AdvanceInvoiceViewModel>(new NavigationParentItemDetail
                {
                    Guid = item.AdvanceInvoiceGuid.Value
                });
            }
            else if (item.ReceivedInvoiceGuid.HasValue)
            {
                var viewModelService = Mvx.IoCProvider.Resolve<ReceivedInvoiceViewModelService>();
                if (!await viewModelService.CheckIfDocumentExistAndUserHasAccess(item.ReceivedInvoiceGuid.Value))
                {
                    return;
                }

                await this.NavigateToAsync<ReceivedInvoiceViewModel>(new NavigationParentItemDetail
                {
                    Guid = item.ReceivedInvoiceGuid.Value
                });
            }
        }

        /// <summary>
        /// Maps the looked-up document type to its own view-model service and view model, each with
        /// the same existence and access check. A type not listed in the switch matches no case,
        /// and nothing opens.
        /// </summary>
        private async Task CheckDocumentAndNavigate(Guid documentGuid, DocumentTypeEnum invoiceType)
        {
            switch (invoiceType)
            {
                case DocumentTypeEnum.IssuedInvoice:
                    {
                        var viewModelService = Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>();
                        if (!await viewModelService.CheckIfDocumentExistAndUserHasAccess(documentGuid))
                        {
                            return;
                        }

                        await this.NavigateToAsync<IssuedInvoiceViewModel>(new NavigationParentItemDetail
                        {
                            Guid = documentGuid
                        });
                        break;
                    }
                case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                    {
                        var viewModelService = Mvx.IoCProvider.Resolve<IssuedInvoiceCorrectiveTaxDocumentViewModelService>();
                        if (!await viewModelService.CheckIfDocumentExistAndUserHasAccess(documentGuid))
                        {
                            return;
                        }

                        await this.NavigateToAsync<IssuedInvoiceCorrectiveTaxDocumentViewModel>(new NavigationParentItemDetail
                        {
                            Guid = documentGuid
                        });
                        break;
                    }
                case DocumentTypeEnum.IssuedInvoiceCreditNote:
                    {
                        var viewModelService = Mvx.IoCProvider.Resolve<IssuedInvoiceCreditNoteViewModelService>();
                        if (!await viewModelService.CheckIfDocumentExistAndUserHasAccess(documentGuid))
                        {
                            return;
                        }

                        await this.NavigateToAsync<IssuedInvoiceCreditNoteViewModel>(new NavigationParentItemDetail
                        {
                            Guid = documentGuid
                        });
                        break;
                    }
                case DocumentTypeEnum.IssuedInvoiceDebitNote:
                    {
                        var viewModelService = Mvx.IoCProvider.Resolve<IssuedInvoiceDebitNoteViewModelService>();
                        if (!await viewModelService.CheckIfDocumentExistAndUserHasAccess(documentGuid))
                        {
                            return;
                        }

                        await this.NavigateToAsync<IssuedInvoiceDebitNoteViewModel>(new NavigationParentItemDetail
                        {
                            Guid = documentGuid
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// A new command is built on each get. Arguments whose item is not a grid row of this line
        /// type are ignored without a prompt.
        /// </summary>
        public override ICommand DeleteClick
        {
            get
            {
                return new MvxAsyncCommand<ListItemMenuClickEventArgs>(async (args) =>
                {
                    if (args.Item is not DocumentItemGridRowViewModel<TDocumentItem> item)
                    {
                        return;
                    }

                    // A line with empty or whitespace text gets the generic prompt. Otherwise the
                    // prompt names the line by its text.
                    string message = item.Data.Text.IsNullOrWhiteSpace() ? SharedStrings.DialogItemDeleteWithoutText : string.Format(SharedStrings.DialogItemDelete, item.Data.Text);

                    if (item.Data.AdvanceInvoiceGuid.HasValue || item.Data.InvoiceGuid.HasValue || item.Data.ReceivedInvoiceGuid.HasValue)
                    {
                        // In a Podvojne company, DeleteItem removes a linked line together with
                        // every line sharing the same linked document, so the prompt is adjusted
                        // to match.
                        if (App.Session.Company.AccountancyType == (int)AccountancyTypeEnum.Podvojne)
                        {
                            var countOfMatchedItemsInPd = 0;

                            // Here the issued invoice is counted first, in the same order that
                            // DeleteItem checks the links.
                            if (item.Data.InvoiceGuid.HasValue)
                            {
                                countOfMatchedItemsInPd = Parent.Data.Items.Count(x => x.InvoiceGuid == item.Data.InvoiceGuid);
                            }
                            else if (item.Data.AdvanceInvoiceGuid.HasValue)
                            {
                                countOfMatchedItemsInPd = Parent.Data.Items.Count(x => x.AdvanceInvoiceGuid == item.Data.AdvanceInvoiceGuid);
                            }
                            else if (item.Data.ReceivedInvoiceGuid.HasValue)
                            {
                                countOfMatchedItemsInPd = Parent.Data.Items.Count(x => x.ReceivedInvoiceGuid == item.Data.ReceivedInvoiceGuid);
                            }

                            // For example, two lines with the same InvoiceGuid give a count of 2,
                            // and the prompt switches to the batch message. A single matching line
                            // keeps the per-line prompt.
                            if (countOfMatchedItemsInPd > 1)
                            {
                                message = SharedStrings.PdItemsDeleteBatch;
                            }
                        }
                    }

                    // Declining leaves both the grid and the document lines unchanged.
                    var confirmed = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.DialogDeleteTitle, message);

                    if (confirmed)
                    {
                        await DeleteItem(item, CancellationToken.None);
                    }
                });
            }
        }

        /// <summary>
        /// Removes a row and its line and records the line in ItemsToDelete. Linked lines in a
        /// Podvojne company take a batch path that never reaches the base deletion. Every other
        /// line is recorded and then passed to the base method.
        /// </summary>
        public override async Task DeleteItem(DocumentItemGridRowViewModel<TDocumentItem> item, CancellationToken token)
        {
            // Set before the branch so the document counts as modified on both paths, including
            // the batch path that returns without calling the base method.
            Parent.WasChanged = true;

            if (item.Data.AdvanceInvoiceGuid.HasValue || item.Data.InvoiceGuid.HasValue || item.Data.ReceivedInvoiceGuid.HasValue)
            {
                if (App.Session.Company.AccountancyType == (int)AccountancyTypeEnum.Podvojne)
                {
                    // Both lambdas test the same link. LINQ Where needs a Func, and List.RemoveAll
                    // needs a Predicate.
                    Func<TDocumentItem, bool> predicateType = null;
                    Predicate<TDocumentItem> removeType = null;

                    // When a line carries several links, the issued invoice is checked first,
                    // then the advance invoice, then the received invoice. This order must match
                    // the one the delete dialog uses to count lines.
                    if (item.Data.InvoiceGuid.HasValue)
                    {
                        predicateType = x => x.InvoiceGuid == item.Data.InvoiceGuid;
                        removeType = x => x.InvoiceGuid == item.Data.InvoiceGuid;
                    }
                    else if (item.Data.AdvanceInvoiceGuid.HasValue)
                    {
                        predicateType = x => x.AdvanceInvoiceGuid == item.Data.AdvanceInvoiceGuid;
                        removeType = x => x.AdvanceInvoiceGuid == item.Data.AdvanceInvoiceGuid;
                    }
                    else if (item.Data.ReceivedInvoiceGuid.HasValue)
                    {
                        predicateType = x => x.ReceivedInvoiceGuid == item.Data.ReceivedInvoiceGuid;
                        removeType = x => x.ReceivedInvoiceGuid == item.Data.ReceivedInvoiceGuid;
                    }

                    if (predicateType == null)
                    {
                        return;
                    }

                    // The matches are copied to a list before the loop. Each one is queued for
                    // deletion, and its grid row, found by Guid, is removed if present. Three
                    // lines linked to one invoice leave no row and no line for that invoice.
                    foreach (var itr in Parent.Data.Items.Where(predicateType).ToList())
                    {
                        ItemsToDelete.Add(itr);
                        var toRemove = Items.FirstOrDefault(x => x.Guid == itr.Guid);
                        if (toRemove != null)
                        {
                            Items.Remove(toRemove);
                        }
                    }

                    // Removes the same matches from the document's own line list once their rows
                    // are gone from the grid.
                    Parent.Data.Items.RemoveAll(removeType);

                    // The batch path skips the base deletion, so the empty-list flag and the
                    // document recapitulation are refreshed here.
                    IsListEmpty = Items.Count == 0;

                    Parent.RecalculateDocumentRecapitulation();
                    return;
                }
            }

            // Reached by unlinked lines and by any line in other accountancy types. The line is
            // recorded before the base method removes it.
            ItemsToDelete.Add(item.Data);
            await base.DeleteItem(item, token);
        }
        /// <summary>
        /// Queues every current line of the parent document for deletion. Does nothing when there
        /// is no parent or no document data.
        /// </summary>
        public void AddAllItemsToDelete()
        {
            if (Parent?.Data == null)
            {
                return;
            }

            if (ItemsToDelete == null)
            {
                ItemsToDelete = new List<TDocumentItem>();
            }

            ItemsToDelete.AddRange(Parent.Data.Items);
        }

        /// <summary>
        /// Any change to the rows can change whether the document has liquidating items and whether
        /// another one may be added, so both parent properties are re-raised for bound views.
        /// </summary>
        protected override void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            base.OnItemsChanged(sender, notifyCollectionChangedEventArgs);
            Parent.RaisePropertyChanged(nameof(Parent.HasLiquidatingItems));
            Parent.RaisePropertyChanged(nameof(Parent.CanAddLiquidationItem));
        }

        /// <summary>
        /// Replacing the lines wholesale can change whether a liquidation item may be added, so
        /// that parent property is re-raised.
        /// </summary>
        public override void ChangeDocumentItems(List<TDocumentItem> items)
        {
            base.ChangeDocumentItems(items);
            Parent.RaisePropertyChanged(nameof(Parent.CanAddLiquidationItem));
        }

        /// <summary>
        /// After the base handling of a changed parent document, the parent's liquidating-items
        /// flag is re-raised.
        /// </summary>
        public override void HandleParentChange(AppMessages.ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            Parent.RaisePropertyChanged(nameof(Parent.HasLiquidatingItems));
        }
    }
}
