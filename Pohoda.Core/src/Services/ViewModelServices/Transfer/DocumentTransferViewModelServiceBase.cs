/*
 * Creates a new unsaved target document from a synchronized source document through a server call
 * and opens it in edit mode. It also lets the user open the documents linked to a source or target
 * document. TransferDocumentIntoDocumentWithProgressIndicator logs the command, checks the sync
 * state and asks for confirmation. It then holds the view model in CurrentViewModel while
 * TransferDocumentIntoDocument checks rights and connectivity, cancels any earlier request and
 * calls the derived CreateDocumentConceptFromDocument under a progress indicator. The returned
 * document then has its identifiers cleared and the response is checked. It is handed to the
 * detail view through NavigationStaticCache.CachedObject, with an empty Guid in the navigation
 * data. Subclasses supply the texts, the lookup of related documents, the conversion call and
 * navigation.
 */
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{



    /// <summary>
    /// The type parameters are the source document and item types and the target document and item
    /// types; each must have a parameterless constructor.
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class DocumentTransferViewModelServiceBase<
        TSourceDocument, TSourceDocumentItem,
        TTargetDocument, TTargetDocumentItem>
        where TSourceDocument : Document<TSourceDocumentItem>, new()
        where TSourceDocumentItem : DocumentItem, new()
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {

        /// <summary>
        /// Shared by all transfers on this instance: each new transfer cancels the previous source
        /// before replacing it, so an earlier unfinished conversion request gets a cancelled token.
        /// </summary>
        private CancellationTokenSource createDocumentConceptFromDocumentToken;

        private IDocumentService<TSourceDocument> documentService;

        /// <summary>
        /// Resolved from the IoC container on first access and reused afterwards.
        /// </summary>
        protected IDocumentService<TSourceDocument> DocumentService
        {
            get { return documentService ?? (documentService = Mvx.IoCProvider.Resolve<IDocumentService<TSourceDocument>>()); }
        }

        private IUserInteractionService userInteractionService;

        protected IUserInteractionService UserInteractionService
        {
            get { return userInteractionService ?? (userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>()); }
        }

        /// <summary>
        /// All user-facing texts default to empty strings until a subclass overrides them.
        /// </summary>
        protected virtual string DocumentTitle => string.Empty;

        protected virtual string DocumentTransferTitle => string.Empty;

        protected virtual string CannotTransferUnsynchronizedDocumentToDocument => string.Empty;

        protected virtual string ForDocumentTransferYouNeedInternetConnection => string.Empty;

        protected virtual string DoYouWantToTransferTheDocumentToTheDocument => string.Empty;

        protected virtual string DocumentProcessingIsInProgress => string.Empty;

        protected virtual string TransferToDocument => string.Empty;

        /// <summary>
        /// Used as a format string with the document number as argument {0}, so an override should
        /// contain that placeholder to show which document each choice opens.
        /// </summary>
        protected virtual string ShowTargetDocumentDetail => string.Empty;

        protected virtual string ShowSourceDocumentDetail => string.Empty;

        /// <summary>
        /// Non-null only inside the using block in
        /// TransferDocumentIntoDocumentWithProgressIndicator; TransferDocumentIntoDocument
        /// dereferences it for the progress indicator.
        /// </summary>
        protected IViewModel CurrentViewModel { get; private set; }

        /// <summary>
        /// No related document gives an alert, one opens directly, and several give a choice dialog
        /// sorted by document number. Errors in the lookup propagate because it runs before the try
        /// block, while errors when showing a document are only logged.
        /// </summary>
        public async Task ShowTargetDocumentHandlingSourceDocument(TSourceDocument sourceDocument)
        {
            var targetDocuments = await GetTargetDocumentsBySourceDocumentAsync(sourceDocument.Guid);

            if (!targetDocuments.Any())
            {
                await UserInteractionService.ShowAlertDialogAsync(string.Empty, SharedStrings.RelatedDocumentNotFound);

                return;
            }

            try
            {
                if (targetDocuments.Count == 1)
                {
                    await ShowTargetDocument(targetDocuments.First().Guid);

                    return;
                }

                var choices = new List<ChoiceDialogItem<ItemDetailChoiceEnum>>();

                foreach (var targetDocument in targetDocuments.OrderBy(x => x.DocumentNumber))
                {
                    // The action captures the targetDocument of its own loop iteration, so each
                    // choice opens the document it names.
                    choices.Add(ChoiceDialogItem.Create(string.Format(ShowTargetDocumentDetail, targetDocument.DocumentNumber),
                        GetTargetDocumentItemDetailChoiceEnum(),
                        async () => await ShowTargetDocument(targetDocument.Guid)));
                }

                var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, choices, true);

                await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".ShowTargetDocumentHandlingSourceDocument"));
            }
        }

        /// <summary>
        /// Mirrors ShowTargetDocumentHandlingSourceDocument in the opposite direction, using the
        /// source lookup, the source detail text and the source choice enum.
        /// </summary>
        public async Task ShowSourceDocumentHandlingTargetDocument(TTargetDocument targetDocument)
        {
            var sourceDocuments = await GetSourceDocumentsByTargetDocumentAsync(targetDocument.Guid);

            if (!sourceDocuments.Any())
            {
                await UserInteractionService.ShowAlertDialogAsync(string.Empty, SharedStrings.RelatedDocumentNotFound);

                return;
            }

            try
            {
                if (sourceDocuments.Count == 1)
                {
                    await ShowSourceDocument(sourceDocuments.First().Guid);

                    return;
                }

                var choices = new List<ChoiceDialogItem<ItemDetailChoiceEnum>>();

                foreach (var sourceDocument in sourceDocuments.OrderBy(x => x.DocumentNumber))
                {
                    choices.Add(ChoiceDialogItem.Create(string.Format(ShowSourceDocumentDetail, sourceDocument.DocumentNumber), GetSourceDocumentItemDetailChoiceEnum(), async () => await ShowSourceDocument(sourceDocument.Guid)));
                }

                var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, choices, true);

                await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".ShowSourceDocumentHandlingTargetDocument"));
            }
        }

        /// <summary>
        /// Called after the new document has been placed in NavigationStaticCache.CachedObject,
        /// with an empty Guid and edit mode set in the navigation data.
        /// </summary>
        protected abstract Task NavigateToTargetDocument(NavigationParentItemDetail navigationParentItemDetail);

        /// <summary>
        /// Returning null ends the transfer silently; a value with an API error is shown as an
        /// alert and also ends it.
        /// </summary>
        protected abstract Task<CommonOperationResult<ApiResponse<TTargetDocument>>> CreateDocumentConceptFromDocument(TSourceDocument sourceDocument, CancellationToken cancellationToken);

        /// <summary>
        /// Runs on the returned document just before it is cached for navigation.
        /// </summary>
        protected abstract void SetExchangeRateAndExchangeRateQuantity(TTargetDocument targetDocument);

        protected abstract Task<List<TTargetDocument>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId);

        protected abstract Task<List<TSourceDocument>> GetSourceDocumentsByTargetDocumentAsync(Guid targetDocumentId);

        protected abstract Task ShowTargetDocument(Guid targetDocumentId);

        protected abstract ItemDetailChoiceEnum GetTargetDocumentItemDetailChoiceEnum();

        protected abstract Task ShowSourceDocument(Guid sourceDocumentId);

        protected abstract ItemDetailChoiceEnum GetSourceDocumentItemDetailChoiceEnum();

        public async Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(TTargetDocument targetDocument, string dialogTitle)
        {
            // Only the first entry with this code is shown; without one no dialog appears.
            var errorInfoDto = targetDocument.GetFirstAdditionalInfoByCode("ItemsHaveNotBeenAddedToDocumentDueToNoStorageRights");

            if (errorInfoDto != null)
            {
                await UserInteractionService.ShowAlertDialogAsync(dialogTitle, errorInfoDto.Message);
            }
        }

        /// <summary>
        /// Returns quietly if the user declines or if any step inside the transfer fails; failures
        /// are reported by alerts along the way.
        /// </summary>
        public async Task TransferDocumentIntoDocumentWithProgressIndicator(IViewModel viewModel, TSourceDocument document)
        {
            var eventSourceType = LogProvider.EventLog.GetEventSourceType();
            // For example, target IssuedInvoiceCorrectiveTaxDocument and source IssuedInvoice give
            // "IssuedInvoiceCorrectiveTaxDocument/CreatedFrom:IssuedInvoice" followed by the event
            // source type. The event is logged before any check, so refused transfers are counted
            // too.
            var transferCommandType = typeof(TTargetDocument).Name + "/CreatedFrom:" + typeof(TSourceDocument).Name + eventSourceType;
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("TransferCommandUsed").WithEventProperty("CommandType", transferCommandType));

            // Only documents already synchronized with the server can be transferred.
            if (document.SyncStatus != ItemSyncStatus.OK)
            {
                await UserInteractionService.ShowAlertDialogAsync(DocumentTitle, CannotTransferUnsynchronizedDocumentToDocument);

                return;
            }

            var confirmTransferDocumentDialog = await ConfirmTransferDocumentDialog();

            if (!confirmTransferDocumentDialog)
            {
                return;
            }

            CommonOperationResult<ApiResponse<TTargetDocument>> result = null;

            // Disposing resets CurrentViewModel to null even if the transfer throws; result checks
            // and navigation run after the view model is released.
            using (DoWithViewModel(viewModel))
            {
                result = await TransferDocumentIntoDocument(document);
            }

            // Null means the transfer stopped early (rights, connectivity, setup hook, null
            // conversion result or API error), and the reason has already been shown.
            if (result != null)
            {
                await CheckTransferResultAndNavigateToTargetDocument(result);
            }
        }

        /// <summary>
        /// Overridable; returning false ends the transfer before any rights check or server call.
        /// </summary>
        protected virtual async Task<bool> ConfirmTransferDocumentDialog()
        {
            var confirmTransferDocumentDialog = await UserInteractionService.ShowYesNoDialogAsync(TransferToDocument, DoYouWantToTransferTheDocumentToTheDocument);

            return confirmTransferDocumentDialog;
        }

        public async Task<bool> IsServerResponseSuccess(ApiResponse<TTargetDocument> response)
        {
            // A missing response or missing data is shown as a generic communication failure,
            // while a response marked unsuccessful shows the server's own message.
            if (response?.Data == null)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.CommunicationWithServerFailed);

                return false;
            }

            if (response.IsSuccess == false)
            {
                await UserInteractionService.ShowAlertAsync(response.ErrorMessage);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a disposable whose disposal clears CurrentViewModel, so the view model is only
        /// held while the using block runs.
        /// </summary>
        private UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel)
        {
            CurrentViewModel = viewModel;

            return new UsingBlockExecutionHandler(() => { CurrentViewModel = null; });
        }

        private async Task<CommonOperationResult<ApiResponse<TTargetDocument>>> TransferDocumentIntoDocument(TSourceDocument document)
        {
            using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(CurrentViewModel))
            {
                // Checks that the user may add one more entity of the target type, resolved within
                // the current view model's context.
                var canAddNewIssuedInvoice = await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<TTargetDocument>(1);

                if (!canAddNewIssuedInvoice)
                {
                    return null;
                }
            }

            var isConnected = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

            if (!isConnected)
            {
                await UserInteractionService.ShowAlertAsync(ForDocumentTransferYouNeedInternetConnection);

                return null;
            }

            // Cancels any conversion still running on this instance before starting a new one.
            createDocumentConceptFromDocumentToken?.Cancel();
            createDocumentConceptFromDocumentToken = new CancellationTokenSource();

            // The default hook always returns true; an override returning false aborts before the
            // server call.
            if (!await SetTransferDialogArgsIfNeeded(document, createDocumentConceptFromDocumentToken.Token))
            {
                return null;
            }

            // The progress indicator covers only the conversion call and its error alert, not the
            // rights, connectivity or setup steps.
            using (CurrentViewModel.DoWithProgressIndicator(DocumentProcessingIsInProgress))
            {
                var newDocument = await CreateDocumentConceptFromDocument(document, createDocumentConceptFromDocumentToken.Token);

                if (newDocument == null)
                {
                    return null;
                }

                if (newDocument.Value.HasAnyApiError())
                {
                    string message = newDocument.Value.ErrorMessage;

                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, message);
                    return null;
                }

                // Clears the identifiers so the returned document is handled as a new, unsaved
                // document.
                EnsureGuidAndItemsMasterGuidEmpty(newDocument.Value.Data);

                return newDocument;
            }
        }

        /// <summary>
        /// Sets the document's Guid and the MasterGuid of every non-null item to Guid.Empty; a null
        /// document or null item list is left as it is.
        /// </summary>
        private static void EnsureGuidAndItemsMasterGuidEmpty(TTargetDocument document)
        {
            if (document == null)
            {
                return;
            }

            document.Guid = Guid.Empty;

            if (document.Items == null)
            {
                return;
            }

            foreach (var documentItem in document.Items.WhereNotNull())
            {
                documentItem.MasterGuid = Guid.Empty;
            }
        }

        private async Task CheckTransferResultAndNavigateToTargetDocument(CommonOperationResult<ApiResponse<TTargetDocument>> result)
        {
            // A result that is not OK stops here with no further message.
            var canOpenTargetDocument = result.IsOk;

            if (canOpenTargetDocument)
            {
                canOpenTargetDocument = await IsServerResponseSuccessAndQuantityTransferAllowed(result.Value);
            }

            if (!canOpenTargetDocument)
            {
                return;
            }

            await ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(result.Value.Data, DocumentTransferTitle);

            SetExchangeRateAndExchangeRateQuantity(result.Value.Data);

            // The target view gets the new document from this cache, because the navigation data
            // carries only an empty Guid.
            NavigationStaticCache.CachedObject = result.Value.Data;

            try
            {
                var navData = new NavigationParentItemDetail()
                {
                    Guid = Guid.Empty,
                    IsInEditMode = true,
                    IsOpenedAfterTransfer = true
                };

                await NavigateToTargetDocument(navData);
            }
            catch (Exception ex)
            {
                // Navigation failures are only logged, so the caller sees a completed task.
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".TransferDocumentIntoDocument"));
            }
        }

        private async Task<bool> IsServerResponseSuccessAndQuantityTransferAllowed(ApiResponse<TTargetDocument> response)
        {
            var isServerResponseSuccess = await IsServerResponseSuccess(response);

            if (!isServerResponseSuccess)
            {
                return false;
            }

            // Either code means the server lowered the quantity of some item template; the user
            // then decides whether the document is still opened.
            if (!response.Data.HasAdditionalInfoWithCode("ReceivedOrder.ItemTemplateQuantityReduced") &&
                !response.Data.HasAdditionalInfoWithCode("InvoiceDeduction.ItemTemplateQuantityReduced"))
            {
                return true;
            }

            var allowTransfer = await UserInteractionService.ShowYesNoDialogAsync(DocumentTransferTitle, SharedStrings.RequiredQuantityOfSomeItemTemplateIsNotAvailable);

            return allowTransfer;
        }

        /// <summary>
        /// The default adds no extra step; overrides receive the same token as the conversion call
        /// that follows.
        /// </summary>
        protected virtual async Task<bool> SetTransferDialogArgsIfNeeded(TSourceDocument sourceDocument, CancellationToken cancellationToken)
        {
            return true;
        }
    }
}
