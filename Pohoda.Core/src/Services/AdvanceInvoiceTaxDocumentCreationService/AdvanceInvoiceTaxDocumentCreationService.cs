/*
 * Creates advance invoice tax documents through the server API in one of two ways. From a single
 * advance invoice it creates an unsaved concept, which is then opened for editing. From a receipt
 * cash transaction, the documents the server returns are stored locally right away. Both public
 * entry points check the user's rights and the connection, cancel the previous run's token, and
 * start a new one that the later API and database calls use. They also show a busy state and turn
 * any exception into a log entry plus a generic alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoiceTaxDocuments.Dto;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.BusyActionActivator;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.AdvanceInvoiceTaxDocumentCreationService
{
   [IocRegisterIncludingInterfacesAsMultiInstance]
   public class AdvanceInvoiceTaxDocumentCreationService : IAdvanceInvoiceTaxDocumentCreationService
   {
      /// <summary>
      /// Shared by all calls on this instance; each new run cancels the previous run's token before
      /// replacing it, so an earlier run still waiting on that token is cancelled.
      /// </summary>
      private CancellationTokenSource advanceInvoiceTaxDocumentCreationCancellationTokenSource;

      private IUserInteractionService userInteractionService;
      protected IUserInteractionService UserInteractionService => userInteractionService ?? (userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>());

      private IBusyActionActivatorService busyActionActivatorService;
      private IBusyActionActivatorService BusyActionActivatorService => busyActionActivatorService ?? (busyActionActivatorService = Mvx.IoCProvider.Resolve<IBusyActionActivatorService>());

      private IBusyActionSupportViewModel viewModel;
      /// <summary>
      /// Taken from the top view model on first access and kept, so later calls reuse that view
      /// model even if another screen is on top by then.
      /// </summary>
      private IBusyActionSupportViewModel ViewModel => viewModel ?? (viewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopBusyActionSupportViewModel);

      private IProgressIndicatorViewModel progressViewModel;
      private IProgressIndicatorViewModel ProgressViewModel => progressViewModel ?? (progressViewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopProgressIndicatorViewModel);

      /// <summary>
      /// Creates a concept from the advance invoice and navigates to it; failures are reported
      /// through alerts and logging rather than thrown to the caller.
      /// </summary>
      public async Task CreateAdvanceInvoiceTaxDocument(Guid advanceInvoiceGuid)
      {
         try
         {
            // Without the right to add this document type, the method returns without showing any
            // message of its own.
            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<AdvanceInvoiceTaxDocument>())
            {
               return;
            }

            // The work happens on the server, so an offline device gets an explanatory alert
            // instead.
            if (!CrossConnectivity.Current.IsConnected)
            {
               await UserInteractionService.ShowAlertAsync(SharedStrings.ForAdvanceInvoiceTaxDocumentYouNeedInternetConnection);
               return;
            }

            // The cancel must come before the field is replaced, because once replaced, the old
            // source can no longer be reached to cancel it.
            advanceInvoiceTaxDocumentCreationCancellationTokenSource?.Cancel();
            advanceInvoiceTaxDocumentCreationCancellationTokenSource = new CancellationTokenSource();

            ViewModel.LoadingText = SharedStrings.AdvanceInvoiceTaxDocumentProcessingIsInProgress;
            BusyActionActivatorService.StartBusyAction();
            await CreateConcept(advanceInvoiceGuid);
         }
         catch (Exception e)
         {
            // An exception of any kind, cancellation included, is logged under this method's name
            // and shown to the user as a generic error.
            ErrorLog.LogError(LoggedError.Create(e, GetType().Name + ".CreateAdvanceInvoiceTaxDocument"));
            await UserInteractionService.ShowAlertAsync(SharedStrings.UnspecifiedError);
         }
         finally
         {
            // Runs on every exit, including the early returns taken before StartBusyAction was
            // called.
            BusyActionActivatorService.FinishBusyAction();
         }
      }

      /// <summary>
      /// True only when the feature is supported and at least one item links an advance invoice; a
      /// transaction with no items gives false.
      /// </summary>
      public bool CanCreateAdvanceInvoiceTaxDocumentFromCashTransaction(ReceiptCashTransaction cashTransaction)
      {
         if (!AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
         {
            return false;
         }

         return cashTransaction.Items.Any(i => i.AdvanceInvoiceGuid.HasValue);
      }

      /// <summary>
      /// Returns null when the rights check, the connection or the API call fails, or when an
      /// exception occurs; otherwise it returns the server's documents, possibly as an empty list.
      /// </summary>
      public async Task<List<AdvanceInvoiceTaxDocument>> CreateAdvanceInvoiceTaxDocumentFromCashTransaction(ReceiptCashTransaction cashTransaction)
      {
         try
         {
            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<AdvanceInvoiceTaxDocument>())
            {
               return null;
            }

            if (!CrossConnectivity.Current.IsConnected)
            {
               await UserInteractionService.ShowAlertAsync(SharedStrings.ForAdvanceInvoiceTaxDocumentYouNeedInternetConnection);
               return null;
            }

            advanceInvoiceTaxDocumentCreationCancellationTokenSource?.Cancel();
            advanceInvoiceTaxDocumentCreationCancellationTokenSource = new CancellationTokenSource();

            ViewModel.LoadingText = SharedStrings.AdvanceInvoiceTaxDocumentProcessingIsInProgress;
            BusyActionActivatorService.StartBusyAction();
            return await CreateAdvanceInvoiceTaxDocumentFromCashTransactionWithProgressIndicator(cashTransaction);
         }
         catch (Exception e)
         {
            ErrorLog.LogError(LoggedError.Create(e, GetType().Name + ".CreateAdvanceInvoiceTaxDocumentFromCashTransaction"));
            await UserInteractionService.ShowAlertAsync(SharedStrings.UnspecifiedError);
            return null;
         }
         finally
         {
            BusyActionActivatorService.FinishBusyAction();
         }
      }

      private async Task<List<AdvanceInvoiceTaxDocument>> CreateAdvanceInvoiceTaxDocumentFromCashTransactionWithProgressIndicator(ReceiptCashTransaction cashTransaction)
      {
         // The progress indicator stays up until this block ends, covering the API call, the local
         // saves, the numerical series refresh and the alerts.
         using (ProgressViewModel.DoWithProgressIndicator(SharedStrings.AdvanceInvoiceTaxDocumentProcessingIsInProgress))
         {
            var advanceInvoiceTaxDocumentApiClient = Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentApiClient>();
            var apiResponse = await advanceInvoiceTaxDocumentApiClient.CreateAdvanceInvoiceTaxDocumentFromCashTransaction(cashTransaction.Guid, advanceInvoiceTaxDocumentCreationCancellationTokenSource.Token);

            if (!apiResponse.IsSuccess)
            {
               // The API's own error text is shown, and returning null tells the caller that
               // nothing was created.
               await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(apiResponse.ErrorMessage);
               return null;
            }

            if (apiResponse.Data.AdvanceInvoiceTaxDocuments.Count > 0)
            {
               var documentService = Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentService>();
               foreach (AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument in apiResponse.Data.AdvanceInvoiceTaxDocuments)
               {
                  // The server's ModifiedDate is copied into the sync date before each local save,
                  // using this run's token.
                  advanceInvoiceTaxDocument.SetSyncDate(advanceInvoiceTaxDocument.ModifiedDate);
                  await documentService.InsertOrUpdateEntityAfterSendingToApiAsync(advanceInvoiceTaxDocument, advanceInvoiceTaxDocumentCreationCancellationTokenSource.Token);
               }

               // Only the first document's date picks the numerical series to refresh; for
               // example, with three documents on different dates, only the series for the first
               // one is refreshed.
               await DownloadOfflineNumericalSerie(apiResponse.Data.AdvanceInvoiceTaxDocuments[0].Date);
            }

            // Server notes are joined one per line and shown as a warning; when notes exist, the
            // no-documents alert below is skipped even if the list is empty.
            if (apiResponse.Data.AdditionalInfoList.Any())
            {
               string message = apiResponse.Data.AdditionalInfoList.Select(i => i.Message).JoinStringsWith(Environment.NewLine);
               await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                        .ShowAlertDialogAsync(SharedStrings.Warning, message);
            }
            else if (apiResponse.Data.AdvanceInvoiceTaxDocuments.Count == 0)
            {
               await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                     .ShowAlertAsync(SharedStrings.AllAdvanceInvoicePaymentsHasLinkedAdvanceInvoiceTaxDocument);
            }

            // Never null on this path, and empty when the server created no documents.
            return apiResponse.Data.AdvanceInvoiceTaxDocuments;
         }
      }

      /// <summary>
      /// Refreshes the locally cached numbering series for the given date, but only when a series
      /// is cached and not marked online. If nothing is cached, nothing is fetched, and a failed
      /// fetch is ignored.
      /// </summary>
      private async Task DownloadOfflineNumericalSerie(DateTime date)
      {
         var advanceInvoiceTaxDocumentNumericalSeriesService = Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentNumericalSeriesService>();

         var cachedNumericalSerie = await advanceInvoiceTaxDocumentNumericalSeriesService.FindNumericalSerieAsync(DocumentTypeEnum.AdvanceInvoiceTaxDocument, date, null);
         if (cachedNumericalSerie != null && !cachedNumericalSerie.IsOnline)
         {
            var apiClient = Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<AdvanceInvoiceTaxDocumentNumericalSerie>>();
            var response = await apiClient.GetNumericalSeries(DocumentTypeEnum.AdvanceInvoiceTaxDocument, date, null);
            if (response.IsSuccess)
            {
               await advanceInvoiceTaxDocumentNumericalSeriesService.InsertOrUpdateEntityAsync(response.Data);
            }
         }
      }

      /// <summary>
      /// The progress indicator closes before any navigation, since the using block ends right
      /// after the API call.
      /// </summary>
      private async Task CreateConcept(Guid advanceInvoiceGuid)
      {
         CommonOperationResult<ApiResponse<AdvanceInvoiceTaxDocument>> result;
         using (ProgressViewModel.DoWithProgressIndicator(SharedStrings.AdvanceInvoiceTaxDocumentProcessingIsInProgress))
         {
            result = await CreateAdvanceInvoiceTaxDocumentConcept(advanceInvoiceGuid);
         }

         if (result != null)
         {
            await CheckCreationResultAndNavigateToDocumentConcept(result);
         }
      }

      private async Task CheckCreationResultAndNavigateToDocumentConcept(CommonOperationResult<ApiResponse<AdvanceInvoiceTaxDocument>> result)
      {
         // The failure was already shown by CreateAdvanceInvoiceTaxDocumentConcept, so nothing
         // more is displayed here.
         if (!result.IsOk)
         {
            return;
         }

         // The concept is handed to the detail view model through the static cache, not by guid;
         // the navigation parameter carries Guid.Empty with edit mode on.
         NavigationStaticCache.CachedObject = result.Value.Data;
         try
         {
            NavigationParentItemDetail navigationParentItemDetail = new NavigationParentItemDetail { Guid = Guid.Empty, IsInEditMode = true };
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<AdvanceInvoiceTaxDocumentViewModel, NavigationParentItemDetail>(navigationParentItemDetail);
         }
         catch (Exception e)
         {
            // A navigation failure is only logged, and the user sees no alert for it.
            ErrorLog.LogError(LoggedError.Create(e, GetType().Name + ".CheckCreationResultAndNavigateToDocumentConcept"));
         }
      }

      /// <summary>
      /// Asks the server for a concept built from the advance invoice. On failure it shows the
      /// API's error and returns an error result that still wraps the response.
      /// </summary>
      protected async Task<CommonOperationResult<ApiResponse<AdvanceInvoiceTaxDocument>>> CreateAdvanceInvoiceTaxDocumentConcept(Guid advanceInvoiceGuid)
      {
         var response = await Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentApiClient>().CreateAdvanceInvoiceTaxDocumentConceptFromAdvanceInvoice(advanceInvoiceGuid, advanceInvoiceTaxDocumentCreationCancellationTokenSource.Token);
         if (response.IsSuccess)
         {
            return CommonOperationResult.OkWithValue(response);
         }

         await UserInteractionService.ShowAlertAsync(response.ErrorMessage);
         return CommonOperationResult.ErrorWithValue(response.ErrorMessage, response);
      }
   }
}
