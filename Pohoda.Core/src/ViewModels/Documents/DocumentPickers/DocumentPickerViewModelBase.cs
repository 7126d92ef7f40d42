/*
 * Base view model for a picker list where the user selects source documents to transfer into a
 * target document that is being edited. Prepare takes the target document and its linked item ids
 * from NavigationStaticCache, and the business partner and currency from the navigation
 * parameters. LoadListAsync builds rows through a subclass hook, sets each row's currency symbol
 * and preselects rows whose documents are already linked. ItemSelected toggles a row, and when it
 * deselects one it strips that document's items from the target. The confirm command syncs
 * selected documents that are missing locally, asks the server to add them to the target, writes
 * the result into the cached object, publishes a change message and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Pohoda.Core.Api;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices;
using Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips;
using Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.DataTypes.TransferGridRow;
using Pohoda.Core.EntityService;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.View;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.DocumentPickers
{
    /// <summary>
    /// TDocument is the source document type listed in the picker, TTargetDocument the document
    /// being filled, and TDocumentTransferGridRow the per-row display data; subclasses supply texts
    /// and every API-specific step through the abstract members.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "MA0051:Method is too long", Justification = "Clearer to have whole logic of picking documents in one place as it is usually hard to differentiate between logic of two different documents - it is easier to distinguish when logic of documents is divided between protected virtual/abstract methods in one place")]
    public abstract class DocumentPickerViewModelBase<TDocument, TDocumentItem, TTargetDocument, TTargetDocumentItem, TDocumentTransferGridRow>
        : ListViewModelBase<DocumentPickerGridRow<TDocumentTransferGridRow>, NavigationParentItemDetail>, IPickerViewModel
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
        where TDocumentTransferGridRow : IDocumentTransferGridRow
    {
        /// <summary>
        /// Same instance as the one held by NavigationStaticCache, so the writes on confirm reach
        /// anyone holding that instance; the null-forgiving accesses below assume Prepare found an
        /// object of exactly this generic type.
        /// </summary>
        private DocumentWithLinkedDocumentIds<TTargetDocument, TTargetDocumentItem>? documentWithLinkedDocumentIds;

        private readonly HashSet<Guid> currentSearchedItemIds = new HashSet<Guid>();

        /// <summary>
        /// Keyed by row Guid and read only by IsItemInSelectedItemGroup in the code shown here.
        /// </summary>
        private readonly Dictionary<Guid, DocumentPickerGridRow<TDocumentTransferGridRow>> selectedItemMap = new Dictionary<Guid, DocumentPickerGridRow<TDocumentTransferGridRow>>();

        /// <summary>
        /// Rows from the last load; searching filters this list in memory instead of reloading, and
        /// it stays null until the first load.
        /// </summary>
        private List<DocumentPickerGridRow<TDocumentTransferGridRow>>? notFilteredList;

        /// <summary>
        /// Passed to CreateGridRowListFromPendingDocuments unchanged, including when null.
        /// </summary>
        private Guid? businessPartnerGuid;

        private Guid currencyGuid;

        private IssuedInvoiceApiClient? issuedInvoiceApiClient;

        private ReceivedOrderApiClient? receivedOrderApiClient;

        private IssueSlipApiClient? issueSlipApiClient;

        private DocumentPickerListSectionInfoProvider<TDocument, TDocumentItem, TTargetDocument, TTargetDocumentItem, TDocumentTransferGridRow>? listSectionInfoProvider;

        protected abstract string DocumentTransferAgendaTitle { get; }

        protected abstract string ErrorMessageWhenInternetIsUnavailable { get; }

        protected abstract string UnfinishedDocumentText { get; }

        protected abstract string LoadingDocumentsToTransferText { get; }

        /// <summary>
        /// Resolved from the IoC container on first access and reused afterwards; the two clients
        /// below work the same way.
        /// </summary>
        protected IssuedInvoiceApiClient IssuedInvoiceApiClient =>
            issuedInvoiceApiClient ?? (issuedInvoiceApiClient = Mvx.IoCProvider.Resolve<IssuedInvoiceApiClient>());

        protected ReceivedOrderApiClient ReceivedOrderApiClient =>
            receivedOrderApiClient ?? (receivedOrderApiClient = Mvx.IoCProvider.Resolve<ReceivedOrderApiClient>());

        protected IssueSlipApiClient IssueSlipApiClient =>
            issueSlipApiClient ?? (issueSlipApiClient = Mvx.IoCProvider.Resolve<IssueSlipApiClient>());

        /// <summary>
        /// Rows in the order they were selected; drives Title, the single-business-partner check
        /// and the ids sent to the server.
        /// </summary>
        private List<DocumentPickerGridRow<TDocumentTransferGridRow>> SelectedItems { get; }

        private string WarningMessageForSameBusinessPartner => SharedStrings.ChooseDocumentsWithSameBusinessPartner;

        public DocumentPickerListSectionInfoProvider<TDocument, TDocumentItem, TTargetDocument, TTargetDocumentItem, TDocumentTransferGridRow> ListSectionInfoProvider =>
            listSectionInfoProvider ?? (listSectionInfoProvider = new DocumentPickerListSectionInfoProvider<TDocument, TDocumentItem, TTargetDocument, TTargetDocumentItem, TDocumentTransferGridRow>(this));

        /// <summary>
        /// For example, three selected rows format SelectedDocumentsWithCount with 3; with none
        /// selected the subclass's UnfinishedDocumentText is shown.
        /// </summary>
        public override string Title => SelectedItems.Count != 0 ? string.Format(SharedStrings.SelectedDocumentsWithCount, SelectedItems.Count) : UnfinishedDocumentText;

        public ICommand ConfirmCommand => new MvxCommand(TransferDocumentsIntoDocument);

        /// <summary>
        /// A new command is built on every get; the handler toggles the row, keeps SelectedItems in
        /// step and refreshes Title.
        /// </summary>
        public override ICommand ItemSelected => new MvxCommand<DocumentPickerGridRow<TDocumentTransferGridRow>>((DocumentPickerGridRow<TDocumentTransferGridRow> item) =>
            {
                // Checked before the flip, so this branch runs only when a selected row is being
                // deselected.
                if (item.IsSelected)
                {
                    // If the source document is not found locally, no items are removed from the
                    // target.
                    TDocument? document = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetEntityWithChildren(item.Guid);

                    if (document?.Items != null)
                    {
                        foreach (var documentItem in document.Items)
                        {
                            RemoveUnselectedDocumentItems(documentWithLinkedDocumentIds!.TargetDocument, documentItem.Guid);
                        }
                    }
                }

                item.IsSelected = !item.IsSelected;

                if (item.IsSelected)
                {
                    SelectedItems.Add(item);
                }
                else
                {
                    _ = SelectedItems.Remove(item);
                }

                RaisePropertyChanged(nameof(Title));
            });

        protected DocumentPickerViewModelBase()
        {
            SelectedItems = [];
        }

        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);

            // An `as` cast, so a cached object of another type yields null here and the later
            // null-forgiving accesses throw.
            this.documentWithLinkedDocumentIds = NavigationStaticCache.CachedObject as DocumentWithLinkedDocumentIds<TTargetDocument, TTargetDocumentItem>;
            this.businessPartnerGuid = parameters.BusinessPartnerGuid;
            this.currencyGuid = parameters.CurrencyGuid;

            // Loading restarts from the first record.
            Skip = 0;

            // For source type A and target type B this logs the command type
            // "A/TransferredTo:BDetail".
            string commandType = $"{typeof(TDocument).Name}/TransferredTo:{typeof(TTargetDocument).Name}Detail";
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("TransferCommandUsed").WithEventProperty("CommandType", commandType));
        }

        protected override async Task LoadListAsync(int skip, CancellationToken cancelToken)
        {
            // Selection is rebuilt from the linked ids on each load instead of accumulating across
            // reloads.
            SelectedItems.Clear();
            notFilteredList = await CreateGridRowListFromPendingDocuments(businessPartnerGuid, currencyGuid, cancelToken);

            // Documents whose items are already linked to the target; their rows are preselected
            // below.
            List<TDocument> documents = await LoadDocumentsWithDocumentItemsByItemIdsAsync(documentWithLinkedDocumentIds!.LinkedDocumentItemIds!, cancelToken);

            // Every row shows the symbol of the picker's currency, looked up in the session's
            // currency list.
            string currencySymbol = App.Session.Currencies.Find(x => x.Guid == currencyGuid)!.GetSymbolOrCode();
            foreach (var item in notFilteredList)
            {
                item.DocumentTransferGridRow.CurrencySymbol = currencySymbol;
            }

            foreach (var document in documents)
            {
                // Rows are matched by document Guid; documents not in the pending list are
                // skipped, and IsSelected is set directly, so the item-removal logic in
                // ItemSelected does not run.
                int index = notFilteredList.FindIndex(x => x.Guid == document.Guid);

                if (index > -1)
                {
                    SelectedItems.Add(notFilteredList[index]);
                    notFilteredList[index].IsSelected = true;
                }
            }

            UpdateRecordListWithLoadedRecords(skip, notFilteredList);
        }

        protected override bool CheckItemOrderChange(DocumentPickerGridRow<TDocumentTransferGridRow> oldItem, DocumentPickerGridRow<TDocumentTransferGridRow> newItem)
        {
            return false;
        }

        /// <summary>
        /// Filters the loaded rows by substring of the normalized company name or document number
        /// and replaces Items entirely; with an empty keyword, Contains matches every row that has
        /// at least one of those fields non-null.
        /// </summary>
        protected override Task SearchFilterAsync(string searchedKeyword)
        {
            NormalizedKeyword = searchedKeyword.NormalizeForSearch();

            // The keyword is still stored above, even when there is nothing to filter yet.
            if (notFilteredList is null)
            {
                return Task.CompletedTask;
            }

            IEnumerable<DocumentPickerGridRow<TDocumentTransferGridRow>> listBySearchedKeyword = notFilteredList!
                .Where(x =>
                    (x.DocumentTransferGridRow.CompanyNameOrNameNormalized != null && x.DocumentTransferGridRow.CompanyNameOrNameNormalized.Contains(NormalizedKeyword!)) ||
                    (x.DocumentTransferGridRow.DocumentNumberNormalized != null && x.DocumentTransferGridRow.DocumentNumberNormalized.Contains(NormalizedKeyword!)));

            Items = new MvxObservableCollection<DocumentPickerGridRow<TDocumentTransferGridRow>>(listBySearchedKeyword);

            IsListEmpty = Items.Count == 0;

            return Task.CompletedTask;
        }

        public async void TransferDocumentsIntoDocument()
        {
            // With nothing selected and nothing linked, the picker only notifies subscribers and
            // closes, without calling the server.
            if (SelectedItems.Count == 0 &&
                (documentWithLinkedDocumentIds!.LinkedDocumentItemIds == null || !documentWithLinkedDocumentIds.LinkedDocumentItemIds.Any()))
            {
                SendItemChangedMessage();
                CloseSelf();
                return;
            }

            // For example, rows with partners A, A and B give two distinct values and the transfer
            // stops with an alert; a null partner counts as its own distinct value.
            if (SelectedItems.Select(x => x.DocumentTransferGridRow.BusinessPartnerGuid).Distinct().Count() > 1)
            {
                await UserInteractionService.ShowAlertAsync(WarningMessageForSameBusinessPartner);
                return;
            }

            // Fetches locally stored documents; selected rows without a local copy are pulled from
            // the API next.
            var documents = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetDocumentsWithItems(SelectedItems.Select(x => x.Guid));

            var hashSet = System.Linq.Enumerable.ToHashSet(documents.Select(x => x.Guid));
            // A deferred query, evaluated when the sync call enumerates it.
            var listOfUnsynchronizedGuids = SelectedItems.Where(x => !hashSet.Contains(x.Guid)).Select(x => x.Guid);

            var syncOfItemsResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<TDocument>(listOfUnsynchronizedGuids);

            if (!syncOfItemsResponse.IsSuccess)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncFailed);
                return;
            }

            documents.AddRange(syncOfItemsResponse.Data.EntityList);

            // Runs before the connectivity check below, so returning because the device is offline
            // leaves these removals already applied to the target.
            foreach (var document in documents)
            {
                foreach (var documentItem in document.Items!)
                {
                    RemoveUnselectedDocumentItems(documentWithLinkedDocumentIds!.TargetDocument, documentItem.Guid);
                }
            }

            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowAlertAsync(ErrorMessageWhenInternetIsUnavailable);
                return;
            }

            try
            {
                LoadingText = LoadingDocumentsToTransferText;

                // The finally block ends the busy state on every return inside the try, including
                // after each alert.
                BusyActionActivatorService.StartBusyActionWithDelay();

                var apiResponse = await AddDocumentsIntoDocumentConcept(documentWithLinkedDocumentIds!.TargetDocument, SelectedItems.Select(x => x.Guid));

                // A response of any other type gives null here and is reported as a communication
                // failure.
                var castedApiResponse = apiResponse as ApiResponse<TTargetDocument>;

                if (castedApiResponse?.Data == null)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.CommunicationWithServerFailed);
                    return;
                }

                if (!castedApiResponse.IsSuccess)
                {
                    await UserInteractionService.ShowAlertAsync(castedApiResponse.ErrorMessage!);
                    return;
                }

                // Either code means the server reduced item template quantities; declining closes
                // the picker without writing the result back or sending a change message.
                if (castedApiResponse.Data.HasAdditionalInfoWithCode("ReceivedOrder.ItemTemplateQuantityReduced") ||
                    castedApiResponse.Data.HasAdditionalInfoWithCode("InvoiceDeduction.ItemTemplateQuantityReduced"))
                {
                    bool shouldContinue = await UserInteractionService.ShowYesNoDialogAsync(DocumentTransferAgendaTitle, SharedStrings.RequiredQuantityOfSomeItemTemplateIsNotAvailable);

                    if (!shouldContinue)
                    {
                        CloseSelf();
                        return;
                    }
                }

                await ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(castedApiResponse.Data, DocumentTransferAgendaTitle);

                documentWithLinkedDocumentIds.TargetDocument = castedApiResponse.Data;
                // A deferred Select over SelectedItems, so it yields the list's contents at the
                // time it is enumerated, not a snapshot.
                documentWithLinkedDocumentIds.LinkedDocumentIds = SelectedItems.Select(x => x.Guid);

                SendItemChangedMessage();
            }
            finally
            {
                BusyActionActivatorService.FinishBusyAction();
            }

            // Reached only on success or after the early close above; each error return inside the
            // try leaves the picker open.
            CloseSelf();
        }

        protected abstract void RemoveUnselectedDocumentItems(TTargetDocument document, Guid documentItemId);

        /// <summary>
        /// Callers expect an ApiResponse&lt;TTargetDocument&gt;; any other response type counts as
        /// a server failure.
        /// </summary>
        protected abstract Task<ApiResponse> AddDocumentsIntoDocumentConcept(TTargetDocument document, IEnumerable<Guid> documentIds);

        /// <summary>
        /// Builds the rows offered for selection; both filter values are passed as received in
        /// Prepare.
        /// </summary>
        protected abstract Task<List<DocumentPickerGridRow<TDocumentTransferGridRow>>> CreateGridRowListFromPendingDocuments(Guid? businessPartnerGuid, Guid currencyGuid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Receives the target's linked item ids and returns the source documents containing them,
        /// which decides the preselected rows.
        /// </summary>
        protected abstract Task<List<TDocument>> LoadDocumentsWithDocumentItemsByItemIdsAsync(IEnumerable<Guid> ids, CancellationToken token = default);

        protected abstract Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(TTargetDocument targetDocument, string documentTransferAgendaTitle);

        /// <summary>
        /// True when the row's Guid is in selectedItemMap and either no search keyword is active or
        /// the row is not among the current search results; for example, a mapped row with an empty
        /// keyword returns true.
        /// </summary>
        public bool IsItemInSelectedItemGroup(DocumentPickerGridRow<TDocumentTransferGridRow> item)
        {
            return selectedItemMap.ContainsKey(item.Guid) &&
                (this.NormalizedKeyword.IsNullOrWhiteSpace() || !currentSearchedItemIds.Contains(item.Guid));
        }

        private void SendItemChangedMessage()
        {
            // Publishing is skipped when nobody subscribes; the message is also delivered to
            // this view model.
            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<SyncableEntityBase>>())
            {
                Messenger.Publish(new ItemChangedMessage<SyncableEntityBase>(this, ItemActionEnum.CHANGE, documentWithLinkedDocumentIds?.TargetDocument));
            }
        }

        /// <summary>
        /// Tapping a row does not open a detail here; selection is handled by ItemSelected instead.
        /// </summary>
        protected override Task NavigateToDetail(DocumentPickerGridRow<TDocumentTransferGridRow> entity, bool editable = true)
        {
            return Task.CompletedTask;
        }
    }
}
