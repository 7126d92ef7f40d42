/*
 * Runs the user-facing flow that deducts an advance invoice into an issued invoice, and opens the
 * documents linked to it. HandleAddingDeduction logs the command and then checks local accounting,
 * rights and connectivity. It makes sure a liquidation exists, offering payment if none does, and
 * fills in a bank account when the invoice has none. It then calls
 * DocumentHelper.AddDocumentDeduction and hands the result to HandleDeductionResponse. Some
 * failure codes lead back into HandleAddingDeduction, so the whole flow can run again. This class
 * publishes ItemChangedMessage<AdvanceInvoice> only when the messenger has subscribers for it.
 */
using MvvmCross;

using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Providers;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Messaging;

using Velsara.Common.Util;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


using BankAccount = Pohoda.Core.DataModels.BankAccount;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class AdvanceInvoiceViewModelService : DocumentViewModelServiceBase<AdvanceInvoice, AdvanceInvoiceItem>
    {
        /// <summary>
        /// Opens the invoice or invoices that this advance invoice was deducted into, using the
        /// local list from IssuedInvoiceService. It returns silently when the argument is null or
        /// has no relation to an invoice. One match is opened directly, several are offered in a
        /// choice dialog, and an empty list leads to an explanatory alert.
        /// </summary>
        public async Task ShowDeduction(AdvanceInvoice advanceInvoice)
        {
            if (advanceInvoice?.HasRelationToInvoice != true)
            {
                return;
            }

            var deductedInvoices = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetDeductedInvoiceListAsync(advanceInvoice.Guid, CancellationToken.None);

            if (deductedInvoices.Any())
            {
                if (deductedInvoices.Count == 1)
                {
                    // With exactly one deducted invoice there is nothing to choose, so the dialog
                    // is skipped.
                    ShowInvoice(deductedInvoices.First().Guid, CurrentViewModel);
                }
                else
                {
                    var items = new List<ChoiceDialogItem<ItemDetailChoiceEnum>>();

                    // Sorting by DocumentNumber keeps the choice list in a predictable order no
                    // matter how the service returned it.
                    foreach (var invoice in deductedInvoices.OrderBy(x => x.DocumentNumber))
                    {
                        items.Add(
                            ChoiceDialogItem.Create(string.Format(SharedStrings.ShowInvoiceDetail, invoice.DocumentNumber), ItemDetailChoiceEnum.ShowIssuedInvoice, () =>
                            {
                                // Each dialog item captures its own invoice, because a foreach
                                // variable is fresh on every iteration, so tapping an item opens
                                // that item's invoice.
                                ShowInvoice(invoice.Guid, CurrentViewModel);
                            }));
                    }

                    var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, items, true);

                    await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
                }
            }
            else
            {
                // An empty local list means different things here: a user without access to other
                // users' documents may simply not see the invoice, so they get the generic
                // not-exist message; otherwise the invoice was never imported.
                if (App.Session.UserInfo.UserCompanyRights.HasAccessToDocumentsOfOtherUsers == false)
                {
                    await ShowMessageThatDocumentNotExist();
                }
                else
                {
                    await UserInteractionService.ShowAlertDialogAsync(string.Empty, SharedStrings.CannotShowDeductedInvoiceBecauseNotImported);
                }
            }
        }

        /// <summary>
        /// A null view model means no navigation takes place.
        /// </summary>
        private void ShowInvoice(Guid invoiceGuid, IViewModel viewModel)
        {
            viewModel?.NavigateTo<IssuedInvoiceViewModel>(new NavigationParentItemDetail { Guid = invoiceGuid });
        }

        /// <summary>
        /// Opens the first related AdvanceInvoiceTaxDocument; with no relations, FirstOrDefault
        /// yields null and nothing opens, and with several only the first target is used.
        /// </summary>
        public async Task ShowAdvanceInvoiceTaxDocument(AdvanceInvoice advanceInvoice)
        {
            var relations = await ((IDocumentService)DocumentService)
                    .LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>(advanceInvoice.Guid, CancellationToken.None);

            var taxDocumentGuid = relations.Select(r => r.TargetDocumentId).FirstOrDefault();

            if (taxDocumentGuid != null)
            {
                await CurrentViewModel.NavigateTo<AdvanceInvoiceTaxDocumentViewModel>(new NavigationParentItemDetail { Guid = taxDocumentGuid.Value });
            }
        }

        public async Task HandleAddingDeduction(AdvanceInvoice advanceInvoice)
        {
            var eventType = LogProvider.EventLog.GetEventSourceType();
            // The event source type is appended to a fixed transfer name, so every run, including
            // retries, logs one TransferCommandUsed event.
            var transferMethodType = "IssuedInvoice/CreatedFrom:AdvanceInvoice" + eventType;
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("TransferCommandUsed").WithEventProperty("CommandType", transferMethodType));

            // An advance invoice flagged IsAdvanceAccountedInPH is not deducted here; the user
            // only gets an alert.
            if (advanceInvoice.IsAdvanceAccountedInPH)
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.ListItemActionVyuctovatZF, SharedStrings.AdvanceInvoiceDeductionIsHandledInPh);
                return;
            }

            // The rights check runs while CurrentViewModel is bound through
            // IViewModelContextProvider; that scope ends before the progress indicator starts.
            using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(CurrentViewModel))
            {
                var rightsCheckService = Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();

                // Checks that one more IssuedInvoice may be added, because the deduction creates
                // one; a false result ends the flow.
                if (await rightsCheckService.CanAddNewEntity<IssuedInvoice>(1) == false)
                {
                    return;
                }
            }

            // This indicator stays up through payment, bank account choice, the deduction call and
            // response handling, including any nested retries.
            using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.DocumentAddDeductionLoading))
            {
                // Without connectivity the flow stops before any liquidation lookup or payment is
                // attempted.
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.AddAdvanceInvoiceDeductionNoConnection);
                    return;
                }

                var advanceInvoiceLiquidationService = Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>();

                var containsLiquidation = await advanceInvoiceLiquidationService.ExistsLiquidationForDocumentAsync(advanceInvoice.Guid, CancellationToken.None);

                // Without a liquidation the user is asked to pay first; declining or a failed
                // payment ends the flow. On success the returned document replaces the local one,
                // so later steps read its updated fields, such as BankAccountGuid.
                if (!containsLiquidation)
                {
                    var paidResult = await HandleAdvanceInvoicePayment(advanceInvoice);

                    if (paidResult.IsOk == false)
                    {
                        return;
                    }

                    advanceInvoice = paidResult.Value;
                }

                var bankAccountGuid = advanceInvoice.BankAccountGuid;

                // A Cancel in the picker aborts the flow. A null pick, which happens when no
                // accounts are offered, leaves bankAccountGuid null and the deduction is still
                // attempted, which may come back as BankAccountCanNotBeNull.
                if (bankAccountGuid == null)
                {
                    var bankAccountResult = await PickBankAccount();
                    if (bankAccountResult.IsOk == false)
                    {
                        return;
                    }

                    if (bankAccountResult.Value != null)
                    {
                        bankAccountGuid = bankAccountResult.Value.Guid;
                    }
                }

                var cts = new CancellationTokenSource();

                var deductionResponse = await DocumentHelper.AddDocumentDeduction(advanceInvoice, Messenger, cts.Token, bankAccountGuid);

                await HandleDeductionResponse(advanceInvoice, deductionResponse, advanceInvoiceLiquidationService);
            }
        }

        /// <summary>
        /// Declining returns an error with an empty message and a null value; the caller only
        /// checks IsOk, so it just stops.
        /// </summary>
        private async Task<CommonOperationResult<AdvanceInvoice>> HandleAdvanceInvoicePayment(AdvanceInvoice advanceInvoice)
        {
            if (await ShowAdvanceInvoicePaymentDialog())
            {
                return await PayAdvanceInvoice(advanceInvoice);
            }

            return CommonOperationResult.ErrorWithValue(string.Empty, (AdvanceInvoice)null);
        }

        /// <summary>
        /// Both buttons have empty actions; the answer is decided by comparing the returned choice
        /// by reference with confirmChoice.
        /// </summary>
        private async Task<bool> ShowAdvanceInvoicePaymentDialog()
        {
            var neutralChoice = new DialogChoice { ButtonText = SharedStrings.DialogNegativeButton, ButtonAction = () => { } };
            var confirmChoice = new DialogChoice { ButtonText = SharedStrings.DialogPositiveButton, ButtonAction = () => { } };

            var result = await UserInteractionService.ShowDecisionDialogAsync(SharedStrings.ListItemActionVyuctovatZF, SharedStrings.DeductionLiquidation, neutralChoice, confirmChoice);

            return result == confirmChoice;
        }

        /// <summary>
        /// On success, the CHANGE message carries the advance invoice that was passed in, while the
        /// caller receives response.Document. The two error branches remove the local copy or show
        /// the message, and both return the response's message and document.
        /// </summary>
        public async Task<CommonOperationResult<AdvanceInvoice>> PayAdvanceInvoice(AdvanceInvoice advanceInvoice)
        {
            using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.PayDocumentLoading))
            {
                var response = await LiquidationHelper.PayAdvanceInvoice(advanceInvoice);

                if (response.Success)
                {
                    if (Messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
                    {
                        Messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(this, ItemActionEnum.CHANGE, advanceInvoice));
                    }
                    return CommonOperationResult.OkWithValue(response.Document);
                }
                else
                {
                    // When the advance invoice is reported missing or deleted, the local copy is
                    // removed through the sync delete path and a DELETE message goes out without
                    // an alert; any other error shows the response message.
                    if (response.ErrorCode == ErrorCode.AdvanceInvoiceNotFound || response.ErrorCode == ErrorCode.AdvanceInvoiceDeleted)
                    {
                        await DocumentService.DeleteEntityBySynchronizationFromApiAsync(advanceInvoice.Guid, CancellationToken.None);
                        if (Messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
                        {
                            Messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(this, ItemActionEnum.DELETE, advanceInvoice));
                        }
                    }
                    else
                    {
                        await UserInteractionService.ShowAlertAsync(response.Message);
                    }

                    return CommonOperationResult.ErrorWithValue(response.Message, response.Document);
                }
            }
        }

        /// <summary>
        /// A successful response is handled first and a user cancel ends silently; only after that
        /// is the error code used to pick a recovery path.
        /// </summary>
        private async Task HandleDeductionResponse(AdvanceInvoice advanceInvoice, DocumentHelper.DeductionItemResult deductionResponse,
            AdvanceInvoiceLiquidationService advanceInvoiceLiquidationService)
        {
            if (deductionResponse.Success)
            {
                InformSubscribersAndOpenDeduction(deductionResponse);
                return;
            }

            if (deductionResponse.OperationWasCanceledByUser)
            {
                return;
            }

            switch (deductionResponse.ErrorCode)
            {
                // Agreeing to retry restarts HandleAddingDeduction, and if the advance invoice
                // still has no BankAccountGuid the bank account picker is shown again.
                case ErrorCode.BankAccountCanNotBeNull:
                    {
                        await RepeatDeductionDialog(advanceInvoice);
                        break;
                    }
                // Local liquidations are deleted and the invoice is marked unpaid, so the retried
                // flow finds no liquidation and offers payment again.
                case ErrorCode.AdvanceInvoiceNotFullyPaid:
                    {
                        await DeleteLiquidationsAndHandleDeductionAgain(advanceInvoice, advanceInvoiceLiquidationService);
                        break;
                    }
                // These three codes mean the advance invoice no longer exists for deduction, so
                // the local invoice and its liquidations are removed.
                case ErrorCode.AdvanceInvoiceDeleted:
                case ErrorCode.AdvanceInvoiceForCreateAdvanceInvoiceDeductionNotFound:
                case ErrorCode.AdvanceInvoiceNotFound:
                    {
                        await DeleteAdvanceInvoiceAndItsLiquidations(advanceInvoice, advanceInvoiceLiquidationService, deductionResponse);
                        break;
                    }
                // The deduction already exists, so the current state is downloaded instead of
                // creating a new one.
                case ErrorCode.AdvanceInvoiceIsAlreadyInInvoice:
                    {
                        await DownloadAdvanceInvoiceAndRelatedInvoiceFromApi(advanceInvoice);
                        break;
                    }
                default:
                    {
                        await UserInteractionService.ShowAlertAsync(deductionResponse.Message);
                        break;
                    }
            }
        }

        /// <summary>
        /// Subscribers receive the document returned by the deduction, not the one the flow started
        /// with, before the user is offered to open the result.
        /// </summary>
        private void InformSubscribersAndOpenDeduction(DocumentHelper.DeductionItemResult deductionResponse)
        {
            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
            {
                Messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(this, ItemActionEnum.CHANGE, deductionResponse.Document));
            }
            ShowDeductionOpenDialog(deductionResponse.Document);
        }

        private void ShowDeductionOpenDialog(AdvanceInvoice document)
        {
            // The button reruns ShowDeduction with this document, so it opens something only if
            // the document has HasRelationToInvoice set.
            var positiveChoice = new DialogChoice { ButtonAction = async () => { await ShowDeduction(document); }, ButtonText = SharedStrings.Display };
            UserInteractionService.ShowDecisionAlert(string.Empty, SharedStrings.DeductionDone, positiveChoice);
        }

        /// <summary>
        /// Offers bank accounts that are marked IsOffered and either have no cancellation date or
        /// are cancelled strictly after today, so an account cancelled today is left out. No
        /// candidates gives Ok with null and no dialog; cancelling the dialog gives an error;
        /// otherwise the selection is returned.
        /// </summary>
        private async Task<CommonOperationResult<BankAccount>> PickBankAccount()
        {
            var bankAccounts = App.Session.BankAccounts
                .Where(x =>
                    x.IsOffered &&
                    (x.CancelationDate == null || x.CancelationDate > DateTime.Today))
                .ToList();

            var items = new List<ChoiceDialogItem<BankAccount>>();

            if (bankAccounts.Any() == false)
            {
                return CommonOperationResult.OkWithValue((BankAccount)null);
            }

            foreach (var accountForPick in bankAccounts)
            {
                items.Add(ChoiceDialogItem.Create(accountForPick.Name, accountForPick));
            }

            var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.SelectBankAccountDeduction, items, true);

            var choiceResult = await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialog(args);

            if (choiceResult == false)
            {
                return CommonOperationResult.ErrorWithValue(string.Empty, (BankAccount)null);
            }

            return CommonOperationResult.OkWithValue(args.SelectedChoice);
        }

        /// <summary>
        /// A Yes answer reruns the whole flow, including logging, the rights check and the
        /// connectivity check.
        /// </summary>
        private async Task RepeatDeductionDialog(AdvanceInvoice advanceInvoice)
        {
            var result = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.Error, SharedStrings.BankAccountNotSetRepeatDeduction);
            if (result)
            {
                await HandleAddingDeduction(advanceInvoice);
            }
        }

        /// <summary>
        /// Deletes the liquidations before saving the invoice with Zaplacena set to false, with
        /// change messages enabled for both, and then retries the deduction.
        /// </summary>
        private async Task DeleteLiquidationsAndHandleDeductionAgain(AdvanceInvoice advanceInvoice, AdvanceInvoiceLiquidationService advanceInvoiceLiquidationService)
        {
            var liquidations = await advanceInvoiceLiquidationService.GetDocumentLiquidationsAsync(advanceInvoice.Guid, CancellationToken.None);

            using (advanceInvoiceLiquidationService.DoWithEntityChangedMessageRaisingEnabled())
            {
                await advanceInvoiceLiquidationService.DeleteEntitiesAsync(liquidations, CancellationToken.None);
            }

            advanceInvoice.Zaplacena = false;
            using (DocumentService.DoWithEntityChangedMessageRaisingEnabled())
            {
                await DocumentService.UpdateDocumentWithItemsAsync(advanceInvoice, CancellationToken.None);
            }

            await HandleAddingDeduction(advanceInvoice);
        }

        /// <summary>
        /// Removes the local advance invoice, then looks up and deletes its liquidations by the
        /// same Guid, then shows the server message.
        /// </summary>
        private async Task DeleteAdvanceInvoiceAndItsLiquidations(AdvanceInvoice advanceInvoice, AdvanceInvoiceLiquidationService advanceInvoiceLiquidationService,
            DocumentHelper.DeductionItemResult deductionResponse)
        {
            using (DocumentService.DoWithEntityChangedMessageRaisingEnabled())
            {
                await DocumentService.DeleteEntityAsync(advanceInvoice, CancellationToken.None);
            }

            var liquidations = await advanceInvoiceLiquidationService.GetDocumentLiquidationsAsync(advanceInvoice.Guid, CancellationToken.None);

            using (advanceInvoiceLiquidationService.DoWithEntityChangedMessageRaisingEnabled())
            {
                await advanceInvoiceLiquidationService.DeleteEntitiesAsync(liquidations, CancellationToken.None);
            }

            await UserInteractionService.ShowAlertAsync(deductionResponse.Message);
        }

        /// <summary>
        /// Fetches the current advance invoice through SyncManager; a failed fetch shows an alert
        /// and publishes nothing.
        /// </summary>
        private async Task DownloadAdvanceInvoiceAndRelatedInvoiceFromApi(AdvanceInvoice advanceInvoice)
        {
            var advResponse = await SyncManager.SyncGetItem<AdvanceInvoice>(advanceInvoice.Guid);
            if (!advResponse.IsSuccess)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.DeductionExistDownloadFailed);
                return;
            }

            // The related invoice is fetched only when the downloaded copy reports a relation; the
            // CHANGE message below is published whatever that download's outcome.
            if (advResponse.Data.HasRelationToInvoice)
            {
                await DownloadRelatedInvoiceFromApi(advResponse.Data);
            }

            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
            {
                Messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(this, ItemActionEnum.CHANGE, advResponse.Data));
            }
        }

        /// <summary>
        /// Only the first returned invoice is stored locally; an empty list shows the not-exist
        /// message and offers nothing to open.
        /// </summary>
        private async Task DownloadRelatedInvoiceFromApi(AdvanceInvoice advanceInvoice)
        {
            var apiClient = Mvx.IoCProvider.Resolve<IssuedInvoiceApiClient>();
            var invoiceResponse = await apiClient.GetInvoicesWithAdvanceInvoiceDeduction(advanceInvoice.Guid, CancellationToken.None);

            if (!invoiceResponse.IsSuccess)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.DeductionExistDownloadFailed);
                return;
            }

            var invoice = invoiceResponse.Data.FirstOrDefault();

            if (invoice == null)
            {
                await ShowMessageThatDocumentNotExist();
                return;
            }

            await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().InsertOrUpdateEntitiesDownloadedFromApiAsync(Enumerables.Create(invoice));
            // After the insert, ShowDeduction can find the deducted invoice in the local list when
            // the user taps the button.
            ShowDeductionOpenDialog(advanceInvoice);
        }

        /// <summary>
        /// Allows deduction only for a non-null invoice in the home currency that is not yet
        /// related to an invoice; for example, a foreign-currency invoice returns false even when
        /// it has no relation.
        /// </summary>
        public bool CanAddDeduction(AdvanceInvoice document)
        {
            return document != null && !document.IsDocumentInForeignCurrency && !document.HasRelationToInvoice;
        }
    }
}
