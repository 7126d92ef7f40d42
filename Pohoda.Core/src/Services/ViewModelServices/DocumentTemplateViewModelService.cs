/*
 * Generates documents from a document template and routes the result to the user. The template's
 * VAT rates are validated first, and then the generator service runs under a progress indicator.
 * Items the user has no storage rights for are removed from the output. A single generated
 * document is placed in NavigationStaticCache and its detail screen is opened. For several
 * documents, those left without items are dropped. With an online numerical series the created
 * documents are fetched from the API and stored locally; otherwise each one is numbered, inserted
 * and synced here, with per-document sync alerts suppressed. In the several-documents case the
 * current view model is then closed and the agenda list for the document type is opened.
 */
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using IDocumentSymbols = Pohoda.Core.DataModels.Documents.IDocumentSymbols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.DocumentTemplates;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.AgendaTypeResolver;
using Pohoda.Core.Services.DocumentTemplateGeneratorServices;
using Pohoda.Core.Services.RecordCountLimit;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class DocumentTemplateViewModelService : SyncableEntityViewModelServiceBase<DocumentTemplate>
    {
        #region Mvx injectable properties

        private IMvxNavigationService navigationService;
        /// <summary>
        /// Resolved from the IoC container on first access and cached in the field; later calls
        /// reuse that instance.
        /// </summary>
        public IMvxNavigationService NavigationService => navigationService ?? (navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>());

        #endregion Mvx injectable properties

        /// <summary>
        /// Creates documents from a document template,
        /// </summary>
        public async Task CreateDocumentFromDocumentTemplateWithProgressIndicator<TDocument, TDocumentItem, TNumericalSeries>(DocumentTemplate documentTemplate)
            where TDocument : Document<TDocumentItem>, IDocumentSymbols, new()
            where TDocumentItem : DocumentItem, new()
            where TNumericalSeries : NumericalSeriesBase, new()
        {
            // The token from this source is passed to the generator, the API, the local store and
            // the navigation calls.
            CancellationTokenSource tokenSource = new CancellationTokenSource();

            // Validation runs before the progress indicator is shown, so its alert appears on its
            // own.
            if (await CheckIsDocumentTemplateValid(documentTemplate) == false)
            {
                return;
            }

            using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.CreatingInvoicesFromTemplate))
            {
                CommonOperationResult<List<TDocument>> result = await Mvx.IoCProvider.Resolve<IDocumentTemplateGeneratorService<TDocument>>().CreateDocumentsFromDocumentTemplate(documentTemplate, tokenSource.Token);

                // On failure an alert is shown only when the message is non-blank; a blank message
                // returns without any feedback.
                if (result.IsOk == false)
                {
                    if (result.Message.IsNullOrWhiteSpace() == false)
                    {
                        await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(result.Message);
                    }
                    return;
                }

                // A successful but empty result is treated as an error and throws, so the steps
                // below can assume at least one document.
                if (result.Value.Count == 0)
                {
                    throw new Exception($"Result of {nameof(CreateDocumentFromDocumentTemplateWithProgressIndicator)} cannot be empty list.");
                }


                // Filtering runs before the count is checked, so a document may be left with no
                // items. Only the several-documents branch removes such documents afterwards.
                await ControlDocumentItemsByUserStorageRights<TDocumentItem, TDocument>(result.Value);

                //Creates document from the document template generation and then opens document detail.
                if (result.Value.Count == 1)
                {
                    LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("DocumentGeneratedFromDocumentTemplate")
                        .WithEventProperty("GenerationType", "ConceptWithOneBusinessPartner")
                        .WithEventProperty("DocumentType", typeof(TDocument).Name));

                    TDocument document = result.Value[0];

                    // The document itself is passed to the detail screen through
                    // NavigationStaticCache; the navigation parameter carries only flags.
                    // IsExchangeRateFixed is the inverse of the template's IsExchangeRateDaily.
                    NavigationStaticCache.CachedObject = document;

                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                        .Navigate<NavigationParentItemDetail>(Mvx.IoCProvider.Resolve<DetailViewModelProvider>().GetDetailViewModelType(typeof(TDocument)),
                        new NavigationParentItemDetail
                        {
                            ReloadNumericalSerie = true,
                            IsDocumentVariableSymbolSetFromBusinessPartner = DoesDocumentHaveVariableSymbolSetFromBusinessPartner(document, documentTemplate),
                            IsExchangeRateFixed = !documentTemplate.IsExchangeRateDaily,
                            IsOpenedAfterTransfer = true,
                            IsOpeningFromTemplate = true
                        }, cancellationToken: tokenSource.Token);

                    return;
                }
                else
                {
                    // This mutates result.Value in place. If every document lost all its items,
                    // the list is empty here and the method returns after the toast.
                    CheckAtLeastOneDocumentItemAndRemoveIfNeeded<TDocumentItem, TDocument>(result.Value);

                    if (result.Value.Count == 0)
                        return;

                    // The series is looked up from the first document's type only. A null series
                    // has already produced an alert in GetNumericalSeries.
                    TNumericalSeries numericalSeries = await GetNumericalSeries<TNumericalSeries>(result.Value[0].DocumentType);
                    if (numericalSeries == null)
                    {
                        return;
                    }
                    
                    // In the online branch the locally generated documents in result.Value are not
                    // stored. The documents are instead fetched from the API by the template Guid.
                    if (numericalSeries.IsOnline)
                    {
                        ApiResponse<List<TDocument>> response = await Mvx.IoCProvider.Resolve<IDocumentTemplateApiClient<TDocument>>().GetDocumentCreatedFromDocumentTemplate(documentTemplate.Guid, tokenSource.Token);

                        if (response.IsSuccess)
                        {
                            IDocumentService<TDocument> documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();

                            foreach (TDocument doc in response.Data)
                            {
                                // Each fetched document gets its ModifiedDate as its sync date
                                // before it is inserted or updated locally.
                                doc.SetSyncDate(doc.ModifiedDate);
                                await documentService.InsertOrUpdateEntityAfterSendingToApiAsync(doc, tokenSource.Token);
                            }
                        }
                        else
                        {
                            // After an API failure the alert is shown, and the method still
                            // continues to the logging, closing and navigation below.
                            await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(response.ErrorMessage);
                        }
                    }
                    else
                    {
                        bool isAllSynchronizationSuccess = true;
                        IDocumentFactory<TDocument> factory = Mvx.IoCProvider.Resolve<IDocumentFactory<TDocument>>();

                        // Both suppression scopes enclose the whole loop, so individual sync
                        // problems raise no dialogs; the single summary alert after the loop
                        // replaces them.
                        using (SyncManager.ExecuteWithAlertDialogSuppressed())
                        {
                            using (SyncManager.ExecuteWithSyncErrorMessageSuppressed())
                            {
                                foreach (TDocument document in result.Value)
                                {
                                    // Numbering happens before insertion. Each call fetches the
                                    // series again and fills only a missing DocumentNumber.
                                    await SetDocumentNumberAndSymVar<TDocument, TNumericalSeries>(document, documentTemplate);

                                    TDocument issuedInvoice = await factory.InsertNewRecord<TNumericalSeries>(document, tokenSource.Token);

                                    if (issuedInvoice == null)
                                    {
                                        // A null insert result aborts the whole batch. Documents
                                        // processed earlier remain inserted and synced.
                                        throw new DataMisalignedException(SharedStrings.UnableToInsertNewRecord);
                                    }

                                    // IsSyncing is set before the send so the record is marked as
                                    // in progress while SyncSendItem runs.
                                    issuedInvoice.IsSyncing = true;

                                    var syncResult = await SyncManager.SyncSendItem(issuedInvoice);

                                    // A null sync result counts as a failure, the same as an
                                    // unsuccessful one.
                                    if (syncResult?.IsSuccess != true)
                                    {
                                        isAllSynchronizationSuccess = false;
                                    }
                                }
                            }
                        }

                        if (!isAllSynchronizationSuccess)
                        {
                            await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(
                            SharedStrings.CreateInvoice, SharedStrings.SomeDocumentsWereSyncingWithErrorTheErrorDetailCanBeFoundOnDocumentsInSynchronizationDetail);
                        }

                        await Mvx.IoCProvider.Resolve<RecordCountLimitCheckService>().CheckRecordCountLimitAndShowMessageWhenNeeded<TDocument>(0);
                    }
                }


                // This is reached only for several documents, because the single-document path
                // returns earlier after navigating.
                LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("DocumentGeneratedFromDocumentTemplate")
                    .WithEventProperty("GenerationType", "DocumentForEachBusinessPartner")
                    .WithEventProperty("DocumentType", typeof(TDocument).Name));

                // The template screen is closed first, then the list view model for the agenda
                // type of TDocument is opened.
                await NavigationService.Close(CurrentViewModel, tokenSource.Token);

                await NavigationService.Navigate<NavigationParentItemDetail>(
                    Mvx.IoCProvider.Resolve<AgendaTypeResolver.AgendaTypeResolver>().GetViewModelByAgendaType(GetDocumentAgendaType<TDocument>()),
                    new NavigationParentItemDetail(), cancellationToken: tokenSource.Token);

                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new SelectedAgendaChangedMessage(this, typeof(IssuedInvoiceListViewModel)));
            }
        }

        private AgendaTypeEnum GetDocumentAgendaType<TDocument>() where TDocument : class, IDocument, new()
        {
            // The agenda type is resolved from the entity type through AgendaInfoService's agenda
            // info.
            return Mvx.IoCProvider.Resolve<AgendaInfoService>().GetAgendaInfoByEntityType<TDocument>().AgendaType;
        }

        private async Task<bool> CheckIsDocumentTemplateValid(DocumentTemplate documentTemplate)
        {
            // The template passes when the service reports the third VAT rate as valid for the
            // current time, or when no item has RateVat equal to 3. An empty item list also
            // passes, because All is true for it.
            if (Mvx.IoCProvider.Resolve<IVatRateItemService>().IsThirdVatRateValid(Mvx.IoCProvider.Resolve<IDateTimeService>().Now) ||
                documentTemplate.Items.All(i => i.RateVat != 3))
            {
                return true;
            }

            await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(SharedStrings.ItemTemplateVatRateValidationMessage);
            return false;
        }

        /// <summary>
        /// Gets numerical series by document type.
        /// Shows alert in case or error.
        /// </summary>
        /// <param name="documentType">Document type</param>
        /// <returns>Number series or null if failed to obtain serie.</returns>
        private async Task<TNumericalSeries> GetNumericalSeries<TNumericalSeries>(DocumentTypeEnum documentType) where TNumericalSeries : NumericalSeriesBase, new()
        {
            // The series is requested for the current local time, with null as the third argument.
            CommonOperationResult<TNumericalSeries> numericalSeriesResult =
                await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>()
                    .GetNumericalSeriesAsync(documentType, DateTime.Now, null);

            // A null result and an unsuccessful result are handled alike: the alert is shown and
            // the method returns null instead of throwing.
            if (numericalSeriesResult?.IsOk != true)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                    .ShowAlertAsync(SharedStrings.CannotSaveDocumentBecauseCannotDetermineNumericalSeries);

                return default(TNumericalSeries);
            }

            return numericalSeriesResult.Value;
        }

        private async Task SetDocumentNumberAndSymVar<TDocument, TNumericalSeries>(TDocument document, DocumentTemplate documentTemplate)
            where TDocument : class, IDocument, IDocumentSymbols, new()
            where TNumericalSeries : NumericalSeriesBase, new()
        {
            TNumericalSeries numericalSeries = await GetNumericalSeries<TNumericalSeries>(document.DocumentType);

            // An existing DocumentNumber is never overwritten. If no series can be determined, the
            // document is left unchanged.
            if (numericalSeries != null && document.DocumentNumber == null)
            {
                document.DocumentNumber = numericalSeries.GetNextDocumentNumber();

                if (document is IDocumentSymbols documentWithSymbol)
                {
                    // A variable symbol that came from the template's business partner entry is
                    // kept, so the symbol is not derived from the new number.
                    if (DoesDocumentHaveVariableSymbolSetFromBusinessPartner(document, documentTemplate))
                        return;

                    // Otherwise SymVar is derived from the document number that was just assigned.
                    documentWithSymbol.SymVar = DocumentHelper.ParseSymVar(document.DocumentNumber);
                }
            }
        }

        private bool DoesDocumentHaveVariableSymbolSetFromBusinessPartner<TDocument>(TDocument document, DocumentTemplate documentTemplate)
            where TDocument : class, IDocument, IDocumentSymbols, new()
        {
            // A document without a partner, or a template with no partner entries, always yields
            // false.
            if (document.BusinessPartnerGuid == null || documentTemplate.BusinessPartners.Count == 0)
                return false;

            DocumentTemplateBusinessPartner documentTemplateBusinessPartner =
                documentTemplate.BusinessPartners.FirstOrDefault(x => x.BusinessPartnerGuid == document.BusinessPartnerGuid);

            // The result is true only when the matching entry has a non-blank VariableSymbol equal
            // to the document's SymVar. For example, an entry with "123" and a document SymVar of
            // "123" gives true; an empty entry symbol gives false.
            return !string.IsNullOrWhiteSpace(documentTemplateBusinessPartner?.VariableSymbol) &&
                                documentTemplateBusinessPartner.VariableSymbol == document.SymVar;
        }

        private async Task ControlDocumentItemsByUserStorageRights<TDocumentItem, TDocument>(List<TDocument> documents)
            where TDocumentItem : DocumentItem, IDocumentItem, new()
            where TDocument : Document<TDocumentItem>
        {
            bool showAlert = false;
            foreach (TDocument document in documents)
            {
                // Copying the items to a list gives the filter a snapshot that the RemoveAll call
                // below does not change.
                List<TDocumentItem> documentItems = document.Items.ToList();

                List<TDocumentItem> filteredDocumentItemsByUserStorageRights = await Mvx.IoCProvider.Resolve<IDocumentItemService<TDocumentItem>>().FilterDocumentItemsByUserStorageRightsAsync(documentItems);
                // This collects the Guids of items absent from the filtered list. For example,
                // with items A, B and C and a filter that returns A and C, only B's Guid is
                // collected.
                List<Guid> documentItemsGuidToRemove = documentItems.Where(documentItem => filteredDocumentItemsByUserStorageRights.All(x => x.Guid != documentItem.Guid)).Select(documentItem => documentItem.Guid).ToList();

                if (documentItemsGuidToRemove.Any())
                {
                    document.Items.RemoveAll(r => documentItemsGuidToRemove.Contains(r.Guid));
                    // The flag is shared across all documents, so at most one alert is shown per
                    // batch, after every document has been processed.
                    showAlert = true;
                }
            }

            if (showAlert)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                    .ShowAlertDialogAsync(SharedStrings.DocumentCreateTitle, SharedStrings.ItemsThatYouDoNotHaveAccessToOrNoLongerExistHaveNotBeenAddedToTheDocument);
            }
        }

        private void CheckAtLeastOneDocumentItemAndRemoveIfNeeded<TDocumentItem, TDocument>(List<TDocument> documents)
            where TDocumentItem : DocumentItem, IDocumentItem, new()
            where TDocument : Document<TDocumentItem>
        {
            // When every document still has items, the method returns without a toast; otherwise
            // the toast is shown once, however many documents were removed.
            if (documents.All(x => x.Items.Count > 0))
                return;

            documents.RemoveAll(r => r.Items.Count == 0);
            Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowToast(SharedStrings.DocItemsValidationError);
        }
    }
}
