/*
 * Turns a document template into invoices while a progress indicator is shown, then decides what
 * to do from how many documents came back. A generator service produces the documents. If it
 * fails, its message is shown and the method stops. A single document goes to the invoice detail
 * screen through a static navigation cache. Several documents are handled in one of two ways: for
 * an online numerical series, the invoices are fetched from the server and stored locally;
 * otherwise each document is numbered, inserted and sent for synchronisation in turn.
 * GetNumericalSeries finds the series for a document type and alerts when it cannot, and
 * SetDocumentNumberAndSymVar uses it to fill in a missing number and variable symbol.
 */
using MvvmCross;
using Pohoda.Core.Api.SyncableEntities.DocumentTemplates;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataFactory;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.DocumentTemplateGeneratorServices;
using Pohoda.Core.Services.RecordCountLimit;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Extensions
{
    public static class DocumentTemplateExtensions
    {
        /// <summary>
        /// Generates <typeparamref name="TDocument"/> from <paramref name="documentTemplate"/>.
        /// </summary>
        public static async Task CreateInvoiceFromDocumentTemplateWithProgressIndicator<TDocument,TDocumentItem,TDocumentFactory, TNumericalSeries>(this IViewModel viewModel, DocumentTemplate documentTemplate)
            where TDocument:Document<TDocumentItem>, new()
            where TDocumentItem:DocumentItem, new()
            where TDocumentFactory:DocumentFactory<TDocument,TDocumentItem>, new()
            where TNumericalSeries : NumericalSeriesBase, new()
        {
            // One token is shared by the generator, API client, document service and factory calls
            // below.
            var cancellationTokenSource = new CancellationTokenSource();
            // The indicator stays up until this using block ends, which includes the early returns
            // and the final navigation.
            using (viewModel.DoWithProgressIndicator(SharedStrings.CreatingInvoicesFromTemplate))
            {

                // The service is resolved for TDocument, so the generic argument decides which
                // generator runs.
                var resultGenerator = await Mvx.IoCProvider.Resolve<IDocumentTemplateGeneratorService<TDocument>>().CreateDocumentsFromDocumentTemplate(documentTemplate, cancellationTokenSource.Token);

                if (!resultGenerator.IsOk)
                {
                    // A failed result with a blank message returns without any alert.
                    if(!resultGenerator.Message.IsNullOrWhiteSpace())
                        await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(resultGenerator.Message);

                    return;
                }

                // An empty successful result is treated as invalid and throws; the using block
                // still disposes the progress indicator.
                if (resultGenerator.Value.Count==0)
                {
                    throw new Exception("Result of CreateInvoiceFromDocumentTemplateWithProgressIndicator cannot be empty list.");
                } else if (resultGenerator.Value.Count == 1)
                {
                    // The single document is not saved here. It is put in the static cache for the
                    // detail screen, which reloads the numerical series, fixes the exchange rate
                    // unless the template uses a daily rate, and is marked as opened after
                    // transfer.
                    NavigationStaticCache.CachedObject = resultGenerator.Value[0];
                    viewModel.NavigateTo<IssuedInvoiceViewModel>(new NavigationParentItemDetail { ReloadNumericalSerie = true, IsExchangeRateFixed = !documentTemplate.IsExchangeRateDaily, IsOpenedAfterTransfer = true });

                    return;
                }

                // The series is looked up once from the first document's type. A null result has
                // already been reported by GetNumericalSeries, so the method simply returns.
                TNumericalSeries numericalSeries = await GetNumericalSeries<TNumericalSeries>(resultGenerator.Value[0].DocumentType, documentTemplate);
                if (numericalSeries is null) return;

                if (numericalSeries.IsOnline)
                {
                    // For an online series, the invoices created from the template are fetched
                    // from the server by the template's Guid, and the generated documents are not
                    // used.
                    var result=await Mvx.IoCProvider.Resolve<DocumentTemplateApiClient>().GetInvoicesCreatedFromDocumentTemplate(documentTemplate.Guid, cancellationTokenSource.Token);

                    if (result.IsSuccess)
                    {
                        var documentService = Mvx.IoCProvider.Resolve<IssuedInvoiceService>();
                        foreach (var invoice in result.Data)
                        {
                            invoice.SetSyncDate(invoice.ModifiedDate);
                            await documentService.InsertOrUpdateEntityAfterSendingToApiAsync(invoice, cancellationTokenSource.Token);
                        }
                    }
                    else
                    {
                        // A failed fetch shows the API error and still falls through to the list
                        // navigation below.
                        await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(result.ErrorMessage);
                    }
                }
                else
                {
                    // Stays true only if every SyncSendItem result is non-null with IsSuccess
                    // true; a null result also counts as a failure.
                    bool isAllSynchronizationSuccess=true;

                    var factory = new TDocumentFactory();
                    // Per-item alert dialogs are suppressed while sending, so failures are
                    // reported once, in the dialog after the loop.
                    using (SyncManager.GetInstance().ExecuteWithAlertDialogSuppressed())
                    {
                        var syncManager = SyncManager.GetInstance();

                        foreach (var document in resultGenerator.Value)
                        {
                            // Each document is numbered before insert. The series is looked up
                            // again for each document, and documents that already have a number
                            // are left unchanged.
                            await SetDocumentNumberAndSymVar<TDocument, TNumericalSeries>(document, documentTemplate);
                            var newDocument = await factory.InsertNewRecord<TNumericalSeries>(document, cancellationTokenSource.Token);

                            if (newDocument is null)
                            {
                                // Throwing stops the loop, so the remaining documents are neither
                                // inserted nor sent.
                                throw new DataMisalignedException(SharedStrings.UnableToInsertNewRecord);
                            }

                            newDocument.IsSyncing = true;
                            
                            if ((await syncManager.SyncSendItem(newDocument))?.IsSuccess != true)
                            {
                                isAllSynchronizationSuccess = false;
                            }
                        }
                    }

                    if (!isAllSynchronizationSuccess)
                    {
                        await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.CreateInvoice,SharedStrings.SomeDocumentsWereSyncingWithErrorTheErrorDetailCanBeFoundOnDocumentsInSynchronizationDetail);
                    }

                    // The record count limit for TDocument is checked once, after all inserts.
                    await Mvx.IoCProvider.Resolve<RecordCountLimitCheckService>().CheckRecordCountLimitAndShowMessageWhenNeeded<TDocument>(0);
                }

                // Both the online and the offline branch end on the invoice list, and subscribers
                // are told that the selected agenda changed.
                viewModel.NavigateTo<IssuedInvoiceListViewModel>(new NavigationParentItemDetail());
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new SelectedAgendaChangedMessage(viewModel, typeof(IssuedInvoiceListViewModel)));
            }
        }

        /// <summary>
        /// Asks the series service for the series valid now for this document type and the
        /// template's cash register. A null or failed result shows an alert and returns default,
        /// which is null because TNumericalSeries is a class.
        /// </summary>
        private static async Task<TNumericalSeries> GetNumericalSeries<TNumericalSeries>(Velsara.Common.Constants.Enums.DocumentTypeEnum documentType, DocumentTemplate documentTemplate)
            where TNumericalSeries : NumericalSeriesBase, new()
        {
            var resultNumericalSeriesRetrieve = await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().GetNumericalSeriesAsync(documentType,
                DateTime.Now, documentTemplate.CashRegisterGuid);
            if (resultNumericalSeriesRetrieve?.IsOk != true)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(SharedStrings.CannotSaveDocumentBecauseCannotDetermineNumericalSeries);

                return default;
            }

            return resultNumericalSeriesRetrieve.Value;
        }
        
        /// <summary>
        /// The series is fetched before the number check, so its alert can appear even for a
        /// document that already has a number. Only an unnumbered document gets the series' next
        /// number, and documents with symbols also get a variable symbol parsed from that number.
        /// </summary>
        private static async Task SetDocumentNumberAndSymVar<TDocument, TNumericalSeries>(TDocument document, DocumentTemplate documentTemplate)
            where TDocument:class, IDocument, new()
            where TNumericalSeries:NumericalSeriesBase, new()
        {
            var numericalSeries = await GetNumericalSeries<TNumericalSeries>(document.DocumentType, documentTemplate);
            if(numericalSeries == null || document.DocumentNumber != null)
            {
                return;
            }

            document.DocumentNumber = numericalSeries.GetNextDocumentNumber();
            if(document is IDocumentSymbols symbols)
            {
                symbols.SymVar = DocumentHelper.ParseSymVar(document.DocumentNumber);
            }
        }
    }
}
