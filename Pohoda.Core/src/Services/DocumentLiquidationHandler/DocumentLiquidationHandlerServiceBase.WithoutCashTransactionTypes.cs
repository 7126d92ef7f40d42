/*
 * Pays a document with liquidations in one of two ways. LiquidateDocumentWithStandaloneLiquidation
 * records the payment directly: it checks rights, computes the amount still due in both
 * currencies, validates and saves a new liquidation, marks the document and sends the liquidation
 * for sync. LiquidateDocumentWithCashTransaction validates the document and lets
 * DocumentLiquidationService create a receipt cash transaction under a progress indicator. It then
 * reacts to the result by error code, or by opening the receipt or offering to open it. Both paths
 * share the lazily resolved user interaction and messenger services and report changes through
 * ItemChangedMessage.
 */
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DocumentLiquidationHandler
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class DocumentLiquidationHandlerServiceBase<TDocument, TDetailViewModel, TLiquidation> : IDocumentLiquidationHandlerService<TDocument>
        where TDocument : class, IDocumentWithLiquidations, new()
        where TDetailViewModel : IDocumentViewModel
        where TLiquidation : class, ILiquidation, ISyncableEntity, ICreatedDateSupport, new()
    {

        private IUserInteractionService userInteractionService;
        private IMvxMessenger messenger;

        /// <summary>
        /// Resolved on first use and cached in the backing field, so later reads return the same
        /// instance.
        /// </summary>
        private IUserInteractionService UserInteractionService => userInteractionService ?? (userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>());
        private IMvxMessenger Messenger => messenger ?? (messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>());

        public virtual async Task LiquidateDocumentWithStandaloneLiquidation(TDocument document)
        {
            IUserCompanyRightsCheckService userCompanyRightsCheckService = Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();
            // Without the standalone payment right the method stops here, and no liquidation is
            // built or saved.
            if (!await userCompanyRightsCheckService.CanExecuteAddStandalonePayment())
            {
                return;
            }

            IDocumentLiquidationService<TLiquidation> documentLiquidationService = Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>();
            // The amounts already liquidated in both currencies are passed to CalculateAmountToPay
            // together with the totals and the deductions below.
            DocumentLiquidationSums liquidationSums = await documentLiquidationService.GetDocumentLiquidationSumsAsync(document.Guid);

            // Both deductions are zero unless a subclass overrides the two virtual methods below.
            decimal advanceInvoiceDeduction = GetAdvanceInvoiceDeduction(document);
            decimal advanceInvoiceDeductionInForeignCurrency = GetAdvanceInvoiceDeductionInForeignCurrency(document);

            Calculations.ICommonCalculationService commonCalculationService = Calculations.CalculationProviders.CommonCalculationServiceProvider.Instance.CreateCommonCalculationService(document);
            // The foreign and home amounts are each computed from their own total, liquidated sum
            // and deduction, and both go into the single liquidation the factory creates.
            decimal amountToPayForeign = commonCalculationService.CalculateAmountToPay(document.TotalPriceInForeignCurrency, liquidationSums.LiquidatedAmountInForeignCurrency, advanceInvoiceDeductionInForeignCurrency);
            decimal amountToPayHomeCurrency = commonCalculationService.CalculateAmountToPay(document.TotalPriceWithVAT, liquidationSums.LiquidatedAmountInHomeCurrency, advanceInvoiceDeduction);

            DocumentLiquidationFactory<TLiquidation> liquidationFactory = new DocumentLiquidationFactory<TLiquidation>();
            TLiquidation liq = liquidationFactory.Instantiate(document.Guid, amountToPayForeign, amountToPayHomeCurrency);

            DocumentLiquidationValidator validator = Mvx.IoCProvider.Resolve<DocumentLiquidationValidator>();
            // Validation uses the document date together with the new liquidation. On failure
            // nothing is saved and Zaplacena is left as it was.
            if (!await validator.ValidateDocumentLiquidation(document.Date, liq))
            {
                return;
            }

            // Set only after validation passes, and before the document is saved below, so the
            // flag is stored with it.
            document.Zaplacena = true;

            // The liquidation is stored before the document, and the change message goes out only
            // after both saves have completed.
            await Mvx.IoCProvider.Resolve<IEntityService<TLiquidation>>().InsertOrUpdateEntityAsync(liq);

            await Mvx.IoCProvider.Resolve<IEntityService<TDocument>>().InsertOrUpdateEntityAsync(document);

            Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.CHANGE, document));

            liq.IsSyncing = true;
            await SyncManager.Instance.SyncSendItem(liq);
        }

        /// <summary>
        /// Hook for subclasses to supply a home currency deduction. The base returns zero, which
        /// CalculateAmountToPay receives as its third argument.
        /// </summary>
        protected virtual decimal GetAdvanceInvoiceDeduction(TDocument document)
        {
            return decimal.Zero;
        }

        /// <summary>
        /// Foreign currency counterpart of GetAdvanceInvoiceDeduction, also zero here.
        /// </summary>
        protected virtual decimal GetAdvanceInvoiceDeductionInForeignCurrency(TDocument document)
        {
            return decimal.Zero;
        }

        public async Task LiquidateDocumentWithCashTransaction(TDocument document)
        {
            string eventSourceType = LogProvider.EventLog.GetEventSourceType();
            // For a TDocument type named IssuedInvoice, the logged command type is
            // "CashTransaction/CreatedFrom:IssuedInvoice" followed directly by the event source
            // type, with no separator.
            string commandType = "CashTransaction/CreatedFrom:" + typeof(TDocument).Name + eventSourceType;
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("TransferCommandUsed").WithEventProperty("CommandType", commandType));

            // The rights check runs inside the scope that DoWithViewModel returns for the current
            // top view model. The using block ends that scope on the early return as well as on
            // the normal path.
            using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel))
            {
                IUserCompanyRightsCheckService userCompanyRightsCheckService = Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();
                // Checks whether one new cash transaction may be added; a false result stops the
                // method before the document is validated.
                if (!await userCompanyRightsCheckService.CanAddNewEntity<CashTransaction<Pohoda.Core.DataModels.DocumentItems.CashTransactionItem>>(1))
                {
                    return;
                }
            }

            // Validace před platbou
            var validationResults = new List<ValidationResult>();
            // Validates all properties of the document by their data annotations. Any failure ends
            // the method after one of the two reactions below, and no liquidation is started.
            if (!Validator.TryValidateObject(document, new ValidationContext(document), validationResults, true))
            {
                // With no detail view open, the user is asked whether to open one. With a detail
                // view already open, or when the user declines, the errors are published as a
                // ValidationResultErrorMessage instead.
                bool switchToDetailViewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopDetailViewModel == null;
                if (switchToDetailViewModel)
                {
                    switchToDetailViewModel = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.CTPayDocNotValid, SharedStrings.CTPayDocInfoNeeded);
                }
                if (switchToDetailViewModel)
                {
                    // Opens the document's detail view in edit mode, keyed by the document's guid.
                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TDetailViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail() { Guid = document.Guid, IsInEditMode = true });
                }
                else
                {
                    Messenger.Publish(new ValidationResultErrorMessage(this, validationResults, typeof(TDocument)));
                }
                return;
            }

            // The progress indicator stays active until the whole block ends, including the error
            // handling and navigation after the liquidation.
            using (ViewModelProgressIndicatorHandler progressHandler = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopProgressIndicatorViewModel.DoWithProgressIndicator())
            {
                DocumentLiquidationService<TDocument, TLiquidation> documentLiquidationService = DocumentLiquidationService.ResolveInstance<TDocument, TLiquidation>();
                documentLiquidationService.ProgressHandler = progressHandler;

                DocumentCashTransactionLiquidationResult<TDocument> result = await documentLiquidationService.LiquidateDocumentWithCashTransaction(document);
                // A cancelled liquidation returns quietly, with no alert and no change message.
                if (result.IsCancelled)
                {
                    return;
                }

                if (!result.IsSuccess)
                {
                    switch (result.ErrorCode)
                    {
                        case ErrorCode.Unauthorized:
                            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.CurrentAuthenticationExpiredYouWillBeLoggedOut);
                            await App.RedirectToLoginPage();
                            break;
                        case ErrorCode.InvoiceNotFound:
                        case ErrorCode.AdvanceInvoiceNotFound:
                            // A not-found result ends silently, with no alert and no message.
                            break;
                        case ErrorCode.InvoiceDeleted:
                        case ErrorCode.AdvanceInvoiceDeleted:
                            // A document reported as deleted is removed from local storage and a
                            // DELETE message goes out with result.Document. Any open detail view
                            // is then closed.
                            await Mvx.IoCProvider.Resolve<IEntityService<TDocument>>().DeleteEntityAsync(document);
                            Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.DELETE, result.Document));
                            IViewModel topDetailViewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopDetailViewModel;
                            if (topDetailViewModel == null)
                            {
                                break;
                            }
                            topDetailViewModel.CloseSelf();
                            break;
                        case ErrorCode.NotValidLiquidationAmount:
                        // These three codes show the result message and publish a change with
                        // result.Document. The default case does the same but publishes only when
                        // result.Document is not null.
                        case ErrorCode.InvoiceIsAlreadyPaid:
                        case ErrorCode.InvoiceRestToPayChanged:
                            await UserInteractionService.ShowAlertAsync(result.Message);
                            Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.CHANGE, result.Document));
                            break;
                        default:
                            await UserInteractionService.ShowAlertAsync(result.Message);
                            if (result.Document != null)
                            {
                                Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.CHANGE, result.Document));
                            }
                            break;
                    }
                }
                else
                {
                    // After a successful liquidation the demand-for-payment alert check runs
                    // first. Change messages then go out for the new receipt and for the updated
                    // document.
                    await Mvx.IoCProvider.Resolve<IDocumentLiquidationViewModelService<TLiquidation>>().ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(result.Document.Guid);
                    Messenger.Publish(new ItemChangedMessage<ReceiptCashTransaction>(this, ItemActionEnum.CHANGE, result.ReceiptCashTransaction));
                    Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.CHANGE, result.Document));

                    // A receipt whose EET status is Waiting is opened at once with
                    // IsOpenedFromLiquidation set. Any other status only offers to open it through
                    // a decision alert.
                    if(result.ReceiptCashTransaction.EetStatus == Eet.DocumentEetStatusEnum.Waiting)
                    {
                        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ReceiptCashTransactionViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = result.ReceiptCashTransaction.Guid, IsOpenedFromLiquidation = true });
                    }
                    else
                    {
                        ShowOpenCashTransactionDecisionAlert(result);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the payment-finished alert with a single Display button; the receipt is opened
        /// only if that button's action runs.
        /// </summary>
        private void ShowOpenCashTransactionDecisionAlert(DocumentCashTransactionLiquidationResult<TDocument> result)
        {
            var dialogChoice = new DialogChoice()
            {
                ButtonAction = async () =>
                {
                    await ShowCashTransaction(result);
                },
                ButtonText = SharedStrings.Display
            };

            UserInteractionService.ShowDecisionAlert(string.Empty, SharedStrings.CTPayFinished, dialogChoice);
        }

        private async Task ShowCashTransaction(DocumentCashTransactionLiquidationResult<TDocument> result)
        {
            // With no receipt in the result, the button does nothing.
            if (result.ReceiptCashTransaction == null) return;

            ReceiptCashTransactionService receiptCashTransactionService = Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>();
            // Existence is checked when the button is used, so a receipt deleted after the alert
            // appeared shows DocOpenDeleted instead of being opened.
            if (!await receiptCashTransactionService.ExistsAsync(result.ReceiptCashTransaction.Guid))
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.DocOpenDeleted);
                return;
            }

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ReceiptCashTransactionViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = result.ReceiptCashTransaction.Guid });
        }
    }
}
