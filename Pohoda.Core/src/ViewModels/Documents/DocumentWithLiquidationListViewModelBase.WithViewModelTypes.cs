/*
 * Extends the document list with payment handling for documents that carry liquidations: settling
 * a document either by a standalone liquidation record or through a cash transaction, and refusing
 * to delete documents already paid in cash. The standalone path computes the remaining amount in
 * both currencies from the stored liquidation sums, saves a new liquidation and the document
 * marked as paid, refreshes the row and sends the liquidation to sync. The cash path checks rights
 * and data annotations, then delegates to the liquidation service under a progress indicator. It
 * then reacts to the result code by removing the row, refreshing it, logging out, or offering to
 * open the created cash transaction.
 */
using MvvmCross;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Eet;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.CashTransaction;
using Pohoda.Core.ViewModels.Messaging;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents
{

    public abstract class DocumentWithLiquidationListViewModelBase<
        TDocumentWithLiquidations, TDocumentItem,
        TDocumentViewModel, TNumericalSeries, TDocumentFactory,
        TDocumentItemViewModel, TLiquidation, TDocumentWithLiquidationFilterModel> :
        DocumentListViewModelBase<TDocumentWithLiquidations, TDocumentItem,
            TDocumentViewModel, TNumericalSeries, TDocumentFactory
            , TDocumentItemViewModel, TDocumentWithLiquidationFilterModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocumentWithLiquidations, TDocumentItem, TDocumentFactory>
        where TDocumentFactory : DocumentFactory<TDocumentWithLiquidations, TDocumentItem>, new()
        where TDocumentViewModel : DocumentViewModelBase<TDocumentWithLiquidations, TDocumentItem,
            TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocumentWithLiquidations : DocumentWithLiquidations<TDocumentItem, TLiquidation>, new()
        where TDocumentItem : DocumentItem, new()
        where TLiquidation : Liquidation<TLiquidation>, new()
        where TDocumentWithLiquidationFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
        /// <summary>
        /// Shown by DeleteEntityAsync when a liquidation of the document is tied to a cash
        /// transaction.
        /// </summary>
        protected abstract string CannotDeleteLiquidatedDocumentMessage { get; }

        /// <summary>
        /// The list is reloaded from the first page only after a change of user or company;
        /// otherwise the existing rows are kept. Storing the new owners first makes a second call
        /// within the same session do nothing.
        /// </summary>
        protected override async Task ReloadStartAsync()
        {
            if (this.OwnerUserGuid != App.Session.UserGuid
                ||
                this.OwnerCompanyGuid != App.Session.Company.Guid)
            {
                this.OwnerUserGuid = App.Session.UserGuid;
                this.OwnerCompanyGuid = App.Session.Company.Guid;
                this.Skip = 0;
                await LoadListAsync();
            }
        }

        public bool IsDocumentInForeignCurrency(TDocumentWithLiquidations documentWithLiquidations)
        {
            var foreignCurrencyDocument = (IForeignCurrencyDocument)documentWithLiquidations;
            return foreignCurrencyDocument != null && foreignCurrencyDocument.IsDocumentInForeignCurrency;
        }

        /// <summary>
        /// Ends silently when the user may not add standalone payments.
        /// </summary>
        public virtual async Task LiquidateDocumentWithStandaloneLiquidation(TDocumentWithLiquidations document)
        {
            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecuteAddStandalonePayment())
            {
                return;
            }

            var invItems =
                await Mvx.IoCProvider
                    .Resolve<IDocumentItemService<TDocumentItem>>()
                    .GetDocumentItemsAsync(document.Guid);
            // The items are loaded and assigned on the main thread before the calculation service
            // below is created from this document.
            InvokeOnMainThread(() => document.Items = invItems);

            DocumentLiquidationSums sums =
                await Mvx.IoCProvider
                    .Resolve<IDocumentLiquidationService<TLiquidation>>()
                    .GetDocumentLiquidationSumsAsync(document.Guid);

            ICommonCalculationService calculationService =
                CommonCalculationServiceProvider
                    .Instance
                    .CreateCommonCalculationService(document);

            // The amounts still to pay are derived from the document totals and the sums already
            // liquidated, separately for foreign and home currency, and both go into the new
            // liquidation.
            decimal foreignCurrency = calculationService.CalculateAmountToPay(
                    document.TotalPriceInForeignCurrency,
                    sums.LiquidatedAmountInForeignCurrency);

            decimal homeCurrency = calculationService.CalculateAmountToPay(
                    document.TotalPriceWithVAT,
                    sums.LiquidatedAmountInHomeCurrency);

            DocumentLiquidationFactory<TLiquidation> recordInvoiceMapper = new DocumentLiquidationFactory<TLiquidation>();
            TLiquidation recordInvoice =
                recordInvoiceMapper.Instantiate(document.Guid, foreignCurrency, homeCurrency);

            // The liquidation is saved before the document marked as paid, and only then is the
            // row refreshed. Only the liquidation is sent to sync here; the document is not.
            document.Zaplacena = true;
            await Mvx.IoCProvider.Resolve<IEntityService<TLiquidation>>().InsertOrUpdateEntityAsync(recordInvoice);
            await DocumentService.InsertOrUpdateEntityAsync(document);

            await UpdateItemInternal(document);

            recordInvoice.IsSyncing = true;
            await SyncManager.GetInstance().SyncSendItem(recordInvoice);
        }

        public async Task LiquidateDocumentWithCashTransaction(TDocumentWithLiquidations document)
        {
            // The rights check runs inside a context bound to this view model, and that scope
            // closes before any work on the document starts.
            using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(this))
            {
                var canAddNewCt = await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<DataModels.Documents.CashTransaction>();
                if (!canAddNewCt)
                {
                    return;
                }
            }

            // A row loaded without items is reloaded with them, so that validation and liquidation
            // receive the full document.
            if (document.Items == null)
            {
                document = await Mvx.IoCProvider.Resolve<IDocumentService<TDocumentWithLiquidations>>().GetDocumentWithItemsAsync(document.Guid);
            }

            // When data-annotation validation fails, the user may open the detail to complete the
            // document; in either case no payment is made.
            if (!ValidateDocument(document))
            {
                bool continua = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.CTPayDocNotValid, SharedStrings.CTPayDocInfoNeeded);
                if (continua)
                {
                    await NavigateToDetailAfterValidationError(document);
                }

                return;
            }

            using ViewModelProgressIndicatorHandler progressHandler = DoWithProgressIndicator();

            // The progress indicator handler is passed to the service, and its using scope keeps
            // it active until the method returns by any path.
            DocumentLiquidationService<TDocumentWithLiquidations, TDocumentItem, TLiquidation>
                documentLiquidationService
                    = DocumentLiquidationService
                        .ResolveInstance<TDocumentWithLiquidations, TDocumentItem, TLiquidation>();

            documentLiquidationService.ProgressHandler = progressHandler;

            var result =
                    await documentLiquidationService
                        .LiquidateDocumentWithCashTransaction(document);

            // A cancelled liquidation ends without any message.
            if (result.IsCancelled)
            {
                return;
            }

            // Unauthorized failures are left for the next block. Codes for a deleted document
            // remove it from storage and from the list; amount and already-paid conflicts show the
            // message and refresh the row; not-found codes return without a message.
            if (!result.IsSuccess && result.ErrorCode != ErrorCode.Unauthorized)
            {
                switch (result.ErrorCode)
                {
                    case ErrorCode.InvoiceNotFound:
                        break;
                    case ErrorCode.AdvanceInvoiceNotFound:
                        break;
                    case ErrorCode.InvoiceDeleted:
                    case ErrorCode.AdvanceInvoiceDeleted:
                        await DocumentService.DeleteEntityAsync(document);
                        DeleteItemInternal(document);
                        break;
                    case ErrorCode.NotValidLiquidationAmount:
                    case ErrorCode.InvoiceIsAlreadyPaid:
                    case ErrorCode.InvoiceRestToPayChanged:
                        await UserInteractionService.ShowAlertAsync(result.Message);
                        await UpdateItemInternal(result.Document);

                        break;
                    default:
                        await UserInteractionService.ShowAlertAsync(result.Message);
                        if (result.Document != null)
                        {
                            await UpdateItemInternal(result.Document);
                        }

                        break;
                }
                    
                return;
            }


            // Expired authentication shows an error and then redirects to the login page.
            if (!result.IsSuccess && result.ErrorCode == ErrorCode.Unauthorized)
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.CurrentAuthenticationExpiredYouWillBeLoggedOut);
                await App.RedirectToLoginPage();
                return;
            }

            await Mvx.IoCProvider.Resolve<IDocumentLiquidationViewModelService<TLiquidation>>()
                .ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(result.Document.Guid);

            // Send Cash Transaction Guid to: ClientInvoiceIsPaidClauseViewModel 
            // Show delete button in client invoice view model as well as in client invoice row view model
            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.CashTransaction>>())
            {
                Messenger.Publish(new ItemChangedMessage<DataModels.Documents.CashTransaction>(this, DataModels.Enums.ItemActionEnum.CHANGE, result.CashTransaction));
            }
            
            await UpdateItemInternal(result.Document);
            
            // A cash transaction still waiting for EET is opened at once, flagged as opened from
            // the liquidation; otherwise the user is offered to open it.
            if (result.CashTransaction.EetStatus == DocumentEetStatusEnum.Waiting)
            {
                NavigateTo<CashTransactionViewModel>(new NavigationParentItemDetail() { Guid = result.CashTransaction.Guid, IsOpenedFromLiquidation = true });
            }
            else
            {
                ShowOpenCashTransactionDecisionAlert(result);
            }
        }

        void ShowOpenCashTransactionDecisionAlert(DocumentCashTransactionLiquidationResult<TDocumentWithLiquidations, TDocumentItem, TLiquidation> result)
        {
            var choice = new DialogChoice
            {
                ButtonAction = async () =>
                {
                    await ShowCashTransaction(result);
                },
                ButtonText = SharedStrings.Display
            };

            UserInteractionService.ShowDecisionAlert(string.Empty, SharedStrings.CTPayFinished, choice);
        }

        /// <summary>
        /// Checks that the cash transaction still exists in storage, since it may have been deleted
        /// before the user tapped the button.
        /// </summary>
        async Task ShowCashTransaction(DocumentCashTransactionLiquidationResult<TDocumentWithLiquidations, TDocumentItem, TLiquidation> result)
        {
            if (result.CashTransaction == null)
            {
                return;
            }

            var exists = await Mvx.IoCProvider.Resolve<CashTransactionService>().ExistsAsync(result.CashTransaction.Guid);
            if (!exists)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.DocOpenDeleted);
                return;
            }

            NavigateTo<CashTransactionViewModel>(new NavigationParentItemDetail() { Guid = result.CashTransaction.Guid });
        }

        /// <summary>
        /// Deletion is refused when any liquidation of the document references a cash transaction;
        /// liquidations without one do not block it.
        /// </summary>
        protected override async Task DeleteEntityAsync(TDocumentWithLiquidations item,
            CancellationToken token)
        {
            if ((await Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>()
                    .GetDocumentLiquidationsAsync(item.Guid, token))
                .Any(i => i.CashTransactionGuid != null))
            {
                await UserInteractionService.ShowAlertAsync(this.CannotDeleteLiquidatedDocumentMessage);
                return;
            }

            await base.DeleteEntityAsync(item, token);
        }

        /// <summary>
        /// Runs data-annotation validation on all properties; the collected errors are discarded,
        /// and only the pass or fail result is used.
        /// </summary>
        bool ValidateDocument(TDocumentWithLiquidations document)
        {
            var errors = new System.Collections.Generic.List<System.ComponentModel.DataAnnotations.ValidationResult>();
            var valid = System.ComponentModel.DataAnnotations.Validator.TryValidateObject(document, new System.ComponentModel.DataAnnotations.ValidationContext(document), errors, validateAllProperties: true);
            return valid;
        }

        /// <summary>
        /// Delete is offered only for deletable documents that have no cash-transaction
        /// liquidation, according to the liquidation status info.
        /// </summary>
        protected async Task AddDeleteAction(TDocumentWithLiquidations document, List<string> actions)
        {
            if (document.IsDeleteable)
            {
                var liquidationStatus = await Mvx.IoCProvider
                    .Resolve<IDocumentLiquidationService<TLiquidation>>()
                    .GetDocumentLiquidationStatusInfoAsync(document.Guid);

                if (!liquidationStatus.HasCashTransactionLiquidation)
                {
                    actions.Add(SharedStrings.ListItemActionDelete);
                }
            }
        }
    }
}
