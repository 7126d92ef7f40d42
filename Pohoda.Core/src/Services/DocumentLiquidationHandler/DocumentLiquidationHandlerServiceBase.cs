/*
 * Marks a document as paid in one of two ways. A standalone liquidation checks the user's rights
 * and computes the remaining amount to pay in both currencies from stored liquidation sums and
 * subclass-supplied advance deductions. It then validates and saves the liquidation and the
 * document, and sends the liquidation to sync. A cash-transaction liquidation checks rights and
 * the document's data annotations, then hands the work to a per-type service under a progress
 * indicator. It turns each failure code into dialogs, navigation, deletion or change messages, and
 * on success publishes change messages and offers to open the new cash transaction.
 */
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Messenger;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Messaging;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Services.DocumentLiquidationHandler;

/// <summary>
/// TLiquidation needs a parameterless constructor so DocumentLiquidationFactory can create it.
/// TDetailViewModel is the edit screen opened when the document fails validation. TCashTransaction
/// is the type used in the success change message.
/// </summary>
[IocRegisterIncludingInterfacesAsMultiInstance]
public abstract class DocumentLiquidationHandlerServiceBase<TDocument, TDetailViewModel, TLiquidation, TCashTransaction, TCashTransactionItem>
      : IDocumentLiquidationHandlerService<TDocument>
      where TDocument : class, IDocumentWithLiquidations, new()
      where TDetailViewModel : IDocumentViewModel
      where TLiquidation : class, ILiquidation, ISyncableEntity, ICreatedDateSupport, new()
      where TCashTransaction : CashTransaction<TCashTransactionItem>, new()
      where TCashTransactionItem : CashTransactionItem, new()
{
      private IUserInteractionService userInteractionService;

      /// <summary>
      /// Resolved on first access and cached in the field, so the container is queried once per
      /// handler instance.
      /// </summary>
      protected IUserInteractionService UserInteractionService => userInteractionService ??= Mvx.IoCProvider.Resolve<IUserInteractionService>();

      private IMvxMessenger messenger;

      /// <summary>
      /// Lazily resolved the same way; every change, delete and validation message in this class
      /// goes through it.
      /// </summary>
      private IMvxMessenger Messenger => messenger ??= Mvx.IoCProvider.Resolve<IMvxMessenger>();

      /// <summary>
      /// Records one liquidation for whatever remains to be paid. It returns without changing
      /// anything if the user lacks the standalone-payment right or if the validator rejects the
      /// liquidation. The document is flagged paid only after validation passes, and both entities
      /// are stored before the change message and the sync send.
      /// </summary>
      public virtual async Task LiquidateDocumentWithStandaloneLiquidation(TDocument document)
      {
            var userCompanyRightsCheckService = Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();
            var canExecute = await userCompanyRightsCheckService.CanExecuteAddStandalonePayment();

            if (!canExecute)
            {
                  return;
            }

            var documentLiquidationService = Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>();

            // Sums of the document's existing liquidations, kept separately in home and foreign
            // currency.
            DocumentLiquidationSums liquidationSums = await documentLiquidationService.GetDocumentLiquidationSumsAsync(document.Guid);

            // Zero unless a subclass overrides the hook; the value becomes the third argument of
            // CalculateAmountToPay for the home-currency amount.
            decimal advanceInvoiceDeduction = GetAdvanceInvoiceDeduction(document);

            decimal advanceInvoiceDeductionInForeignCurrency = GetAdvanceInvoiceDeductionInForeignCurrency(document);

            ICommonCalculationService commonCalculationService = CommonCalculationServiceProvider.Instance.CreateCommonCalculationService(document);

            // Both currencies use the same calculation. The foreign amount uses
            // TotalPriceInForeignCurrency with the foreign liquidated sum, and the home amount
            // uses TotalPriceWithVAT with the home sum.
            decimal amountToPayInForeignCurrency = commonCalculationService.CalculateAmountToPay(document.TotalPriceInForeignCurrency, liquidationSums.LiquidatedAmountInForeignCurrency, advanceInvoiceDeductionInForeignCurrency);

            decimal amountToPayInHomeCurrency = commonCalculationService.CalculateAmountToPay(document.TotalPriceWithVAT, liquidationSums.LiquidatedAmountInHomeCurrency, advanceInvoiceDeduction);

            var documentLiquidationFactory = new DocumentLiquidationFactory<TLiquidation>();

            var liq = documentLiquidationFactory.Instantiate(document.Guid, amountToPayInForeignCurrency, amountToPayInHomeCurrency);

            var documentLiquidationValidator = Mvx.IoCProvider.Resolve<DocumentLiquidationValidator>();

            // A false result stops here, before the document is marked paid or anything is stored.
            if (!await documentLiquidationValidator.ValidateDocumentLiquidation(document.Date, liq))
            {
                  return;
            }

            // Set on the in-memory document so that the document save below persists it.
            document.Zaplacena = true;

            // The liquidation is stored before the document it pays.
            await Mvx.IoCProvider.Resolve<IEntityService<TLiquidation>>().InsertOrUpdateEntityAsync(liq);

            await Mvx.IoCProvider.Resolve<IEntityService<TDocument>>().InsertOrUpdateEntityAsync(document);

            // Listeners of ItemChangedMessage for this document type get the updated instance.
            Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.CHANGE, document));

            // Only the liquidation is sent to sync here, and it is flagged as syncing before the
            // send.
            liq.IsSyncing = true;
            await SyncManager.Instance.SyncSendItem(liq);
      }

      /// <summary>
      /// Hooks for subclasses whose documents carry advance invoice deductions; the base assumes
      /// none.
      /// </summary>
      protected virtual decimal GetAdvanceInvoiceDeduction(TDocument document) => decimal.Zero;

      protected virtual decimal GetAdvanceInvoiceDeductionInForeignCurrency(TDocument document) => decimal.Zero;

      /// <summary>
      /// Creates a cash transaction that pays the document, using the service resolved for
      /// TDocument, and reports the outcome to the user.
      /// </summary>
      public async Task LiquidateDocumentWithCashTransaction(TDocument document)
      {
            var eventLoggerType = LogProvider.EventLog.GetEventSourceType();
            // The source string joins the fixed prefix, the document type name and the event
            // logger type; for IssuedInvoice it starts with
            // "CashTransaction/CreatedFrom:IssuedInvoice".
            var cashTransactionSource = "CashTransaction/CreatedFrom:" + typeof(TDocument).Name + eventLoggerType;
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("TransferCommandUsed")
                  .WithEventProperty("CommandType", cashTransactionSource));

            var viewModelContextProvider = Mvx.IoCProvider.Resolve<IViewModelContextProvider>();
            // The rights check runs in the context of the current top view model, and that context
            // is disposed before validation starts.
            using (viewModelContextProvider.DoWithViewModel(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>()
                        .TopViewModel))
            {
                  var userCompanyRightsCheckService = Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();
                  // Asks whether one more entity of the general cash transaction type may be
                  // added; a refusal ends the method.
                  var canCreateEntity = await userCompanyRightsCheckService.CanAddNewEntity<CashTransaction<CashTransactionItem>>(1);
                  if (!canCreateEntity)
                  {
                        return;
                  }
            }

            var validationResults = new List<ValidationResult>();
            // Checks all properties of the document against their data annotations, not only the
            // required ones.
            if (!Validator.TryValidateObject(document, new ValidationContext(document), validationResults, true))
            {
                  // The edit form is offered only when no detail view model is on top. If none is
                  // on top, the user is asked, and declining falls back to publishing the
                  // validation errors.
                  var showEditForm = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopDetailViewModel == null;
                  if (showEditForm)
                  {
                        showEditForm = await UserInteractionService.ShowYesNoDialogAsync(
                              SharedStrings.CTPayDocNotValid,
                              SharedStrings.CTPayDocInfoNeeded);
                  }

                  if (showEditForm)
                  {
                        // Opens the document's detail screen directly in edit mode so the user can
                        // fill in the missing data.
                        await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                              .Navigate<TDetailViewModel, NavigationParentItemDetail>(
                                    new NavigationParentItemDetail { Guid = document.Guid, IsInEditMode = true });
                  }
                  else
                  {
                        Messenger.Publish(
                              new ValidationResultErrorMessage(this, validationResults, typeof(TDocument)));
                  }

                  return;
            }

            // The indicator stays up for the rest of the method and is disposed on every return
            // after this point.
            using var progressHandler = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopProgressIndicatorViewModel.DoWithProgressIndicator();

            IDocumentLiquidationByCashTransactionService<TDocument> documentLiquidationService =
                  Mvx.IoCProvider.Resolve<DocumentLiquidationByCashTransactionServiceResolver>()
                        .GetDocumentLiquidationServiceTypeByEntityType<TDocument>();

            // The liquidation service reports its progress through the same handler.
            documentLiquidationService.ProgressHandler = progressHandler;

            DocumentCashTransactionLiquidationResult<TDocument> result =
                await documentLiquidationService.LiquidateDocumentWithCashTransaction(document);

            // A cancelled liquidation ends silently, with no message or refresh.
            if (result.IsCancelled)
            {
                  return;
            }

            if (!result.IsSuccess)
            {
                  switch (result.ErrorCode)
                  {
                        // Expired authentication shows an alert, then redirects to the login page.
                        case ErrorCode.Unauthorized:
                              await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error,
                                    SharedStrings.CurrentAuthenticationExpiredYouWillBeLoggedOut);

                              await App.RedirectToLoginPage(false);
                              break;


                        // A missing document produces no message and no refresh.
                        case ErrorCode.InvoiceNotFound:
                        case ErrorCode.AdvanceInvoiceNotFound:
                              break;

                        // The local copy is deleted and a DELETE message carries result.Document.
                        // Any open detail screen is closed, and if there is none the method simply
                        // returns.
                        case ErrorCode.InvoiceDeleted:
                        case ErrorCode.AdvanceInvoiceDeleted:

                              await Mvx.IoCProvider.Resolve<IEntityService<TDocument>>().DeleteEntityAsync(document);

                              Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.DELETE, result.Document));

                              var topDetailViewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopDetailViewModel;
                              if (topDetailViewModel == null)
                              {
                                    return;
                              }

                              topDetailViewModel.CloseSelf();

                              break;

                        // These outcomes show the service's message and then refresh listeners
                        // with the document returned in the result.
                        case ErrorCode.NotValidLiquidationAmount:
                        case ErrorCode.InvoiceIsAlreadyPaid:
                        case ErrorCode.InvoiceRestToPayChanged:
                              await UserInteractionService.ShowAlertAsync(result.Message);

                              Messenger.Publish(new ItemChangedMessage<TDocument>(this,
                                    ItemActionEnum.CHANGE, result.Document));
                              break;


                        // Any other failure shows the message and publishes a change only when the
                        // result carries a document.
                        default:
                              await UserInteractionService.ShowAlertAsync(result.Message);

                              if (result.Document != null)
                              {
                                    Messenger.Publish(new ItemChangedMessage<TDocument>(this,
                                          ItemActionEnum.CHANGE, result.Document));
                              }
                              break;
                  }

                  return;
            }

            // Success path: this service call receives the guid of the document returned in the
            // result.
            await Mvx.IoCProvider.Resolve<IDocumentLiquidationViewModelService<TLiquidation>>()
                  .ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(result.Document.Guid);

            // The cast gives null when the returned cash transaction is not a TCashTransaction,
            // and the message is still published.
            Messenger.Publish(new ItemChangedMessage<TCashTransaction>(
                  this, ItemActionEnum.CHANGE, result.CashTransaction as TCashTransaction));

            Messenger.Publish(new ItemChangedMessage<TDocument>(
                  this, ItemActionEnum.CHANGE, result.Document));

            // Not awaited; the decision alert is shown and the method returns, and opening the
            // transaction happens only if the user picks it.
            ShowOpenCashTransactionDecisionAlert(result);
      }

      /// <summary>
      /// Offers a single Display choice whose action opens the created cash transaction through the
      /// overridable ShowCashTransaction.
      /// </summary>
      private void ShowOpenCashTransactionDecisionAlert(DocumentCashTransactionLiquidationResult<TDocument> result)
      {
            var choices = new DialogChoice
            {
                  ButtonAction = async () =>
                  {
                        await ShowCashTransaction(result);
                  },
                  ButtonText = SharedStrings.Display
            };

            UserInteractionService.ShowDecisionAlert(string.Empty, SharedStrings.CTPayFinished, choices);
      }

      /// <summary>
      /// Opens the created transaction as a receipt cash transaction. It does nothing when the
      /// result has none, and shows an alert instead when the receipt service no longer finds that
      /// guid.
      /// </summary>
      protected virtual async Task ShowCashTransaction(DocumentCashTransactionLiquidationResult<TDocument> result)
      {
            if (result.CashTransaction == null)
            {
                  return;
            }

            if (!await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().ExistsAsync(result.CashTransaction.Guid))
            {
                  await UserInteractionService.ShowAlertAsync(SharedStrings.DocOpenDeleted);
                  return;
            }

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                  .Navigate<ReceiptCashTransactionViewModel, NavigationParentItemDetail>(
                        new NavigationParentItemDetail { Guid = result.CashTransaction.Guid });
      }
}
