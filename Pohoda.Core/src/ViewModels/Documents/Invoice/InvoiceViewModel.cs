/*
 * Drives the invoice editing screen. It covers invoice items brought in from received orders,
 * issue slips and advance invoice deductions, and it handles saving and deleting the invoice. Each
 * transfer action checks connectivity, then hands the invoice and its already linked item guids to
 * a picker through NavigationStaticCache.CachedObject. The deduction picker's result comes back as
 * an ItemChangedMessage and replaces Data in OnDeductionDelivery. MainFabActionAsync validates and
 * saves. It uses a separate server-verified path when unsaved deduction items exist, then
 * refreshes the originalItems snapshot and toggles edit mode. Deletion goes to
 * InvoiceViewModelService whenever the items tie the invoice to other documents.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Plugin.Connectivity;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities;
using Pohoda.Core.Api.SyncableEntities.Documents;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Helpers;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.DocumentPickers;
using Pohoda.Core.ViewModels.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents.Invoice
{
    /// <summary>
    /// Specializes the generic liquidation-capable document view model for invoices. Members used
    /// here but not declared, such as Data, Errors, WasChanged and ActualNumericalSerie, come from
    /// that base.
    /// </summary>
    public class InvoiceViewModel : DocumentWithLiquidationViewModelBase<
        DataModels.Documents.Invoice,
        DataModels.DocumentItems.InvoiceItem,
        DataModels.Liquidations.InvoiceLiquidation,
        InvoiceLiquidationViewModel,
        InvoiceViewModel,
        InvoiceNumericalSerie,
        InvoiceFactory,
        InvoiceItemViewModel
    >
    {
        /// <summary>
        /// Snapshot of the item list taken after loading and after every main action.
        /// ItemsWithDeductionHaveChanged compares current deduction items against it by Guid. It is
        /// null when Data was null at load, and then that comparison reports no change.
        /// </summary>
        private List<DataModels.DocumentItems.InvoiceItem> originalItems;

        protected override string CurrentApplicationPositionId => "Invoice";

        protected override string CannotDeleteLiquidatedDocumentMessage => SharedStrings.CannotDeleteLiquidatedInvoice;

        public override string Title => SharedStrings.InvoiceFV;

        /// <summary>
        /// Each getter wraps one private method in a new command. The first opens the choice
        /// dialog, and the other three start a picker flow directly.
        /// </summary>
        public MvxAsyncCommand DocumentTransferCommand => new MvxAsyncCommand(ShowDocumentTransferChoiceDialog);
        public MvxAsyncCommand AddDeductionCommand => new MvxAsyncCommand(AddDeduction);
        public MvxAsyncCommand AddReceivedOrderCommand => new MvxAsyncCommand(AddReceivedOrder);
        public MvxAsyncCommand AddIssueSlipCommand => new MvxAsyncCommand(AddIssueSlip);

        /// <summary>
        /// MvvmCross messenger subscriptions live only as long as their token is referenced, so the
        /// token is kept in this field until OnDisposed releases it.
        /// </summary>
        protected MvxSubscriptionToken OnDeductionDeliverySubscriptionToken;

        public InvoiceViewModel()
        {
            // Subscribing in the constructor means the deduction picker's result reaches this view
            // model when the user comes back from the picker.
            OnDeductionDeliverySubscriptionToken = Messenger.Subscribe<ItemChangedMessage<InvoiceWithAdvanceInvoiceGuids>>(OnDeductionDelivery);
        }
        /// <summary>
        /// Returns without touching the flags when no document is loaded. The two liquidation flags
        /// are copied from one status lookup, so they always come from the same answer.
        /// </summary>
        protected override async Task CheckLiquidation(CancellationToken token)
        {
            if (Data == null) return;

            try
            {
                var statusInfo = await GetDocumentLiquidationStatusInfoAsync();

                HasLiquidation = statusInfo.HasLiquidation;
                HasCashTransactionLiquidation = statusInfo.HasCashTransactionLiquidation;
            }
            catch (TaskCanceledException) { }
            catch (OperationCanceledException) { }

        }

        protected override void OnDisposed()
        {
            // Nulling the token after disposal makes a second OnDisposed call skip this block.
            if (OnDeductionDeliverySubscriptionToken != null)
            {
                OnDeductionDeliverySubscriptionToken.Dispose();
                OnDeductionDeliverySubscriptionToken = null;
            }

            base.OnDisposed();
        }
        /// <summary>
        /// Receives the invoice returned by the deduction picker and makes it the edited document.
        /// The items are renumbered and the recapitulation is recalculated.
        /// </summary>
        protected void OnDeductionDelivery(ItemChangedMessage<DataModels.InvoiceWithAdvanceInvoiceGuids> message)
        {
            // Every open invoice view model is subscribed, so only the one whose document Guid
            // matches takes the message.
            if (message.Item.Invoice.Guid != this.Data.Guid)
                return;

            // Marking the document changed makes MainFabActionAsync take the save path, which runs
            // only when WasChanged or IsConcept is set.
            WasChanged = true;

            // Renumbers the item order from 1 in list position, so three items become orders 1, 2
            // and 3 even if the picker inserted deduction items between them.
            for (int i = 0; i < message.Item.Invoice.Items.Count; i++)
            {
                message.Item.Invoice.Items[i].Order = i + 1;
            }
            Data = message.Item.Invoice;

            RecalculateDocumentRecapitulation();
        }

        protected override async Task LoadDataAsync(CancellationToken token)
        {
            // The snapshot is taken only after the base load has set Data, so it reflects the
            // stored items rather than any later edits.
            await base.LoadDataAsync(token);
            
            originalItems = Data?.Items.ToList();
        }

        /// <summary>
        /// Creates the invoice-specific child view models for each section. Each one gets this view
        /// model as its parent.
        /// </summary>
        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new InvoiceHeaderChildViewModel(this);
            DetailViewModel = new InvoiceDetailChildViewModel(this);
            ItemsViewModel = new InvoiceItemListChildViewModel(this);
            NoteViewModel = new InvoiceNoteChildViewModel(this);
            LiquidationsChildViewModel = new InvoiceLiquidationListChildViewModel(this);
            VatViewModel = new InvoiceVatChildViewModel(this);
        }
        private async Task ShowDocumentTransferChoiceDialog()
        {
            // The order and issue slip choices are always offered. The deduction choice is
            // appended below only when the service allows it for the current document.
            var choiceItems = new List<ChoiceDialogItem<ChoiceEnums.ItemDetailChoiceEnum>>
            {
                ChoiceDialogItem.Create(SharedStrings.AddFromOrder, ChoiceEnums.ItemDetailChoiceEnum.ShowReceivedOrder, async () => await AddReceivedOrder()),
                ChoiceDialogItem.Create(SharedStrings.AddFromIssueSlip, ChoiceEnums.ItemDetailChoiceEnum.ShowIssueSlip, async() => await AddIssueSlip())
            };

            var invoiceViewModelService = Mvx.IoCProvider.Resolve<InvoiceViewModelService>();
            if (invoiceViewModelService.CanAddDeduction(Data))
            {
                choiceItems.Add(ChoiceDialogItem.Create(SharedStrings.DocAddOdpocet, ChoiceEnums.ItemDetailChoiceEnum.ShowAdvanceInvoice, async () => await AddDeduction()));                
            }

            var args = ChoiceDialogArgs.CreateWithTitle(
                SharedStrings.TransferDocument,
                choiceItems,
                  true
            );

            await Mvx.IoCProvider.Resolve<IChoiceDialogService>()
                .ShowDialogAndExecuteAction(args);
        }

        private async Task AddDeduction()
        {
            // Deductions are verified against the server, so without a connection the user gets a
            // message and nothing is cached or navigated.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.DeductionNoInternet);
                return;
            }

            var validationResults = new List<ValidationResult>();
            
            // Validates every property of the document. A failure blocks the deduction only if
            // some error concerns a member other than Items, BankAccountGuid or CashRegisterGuid.
            if (!Validator.TryValidateObject(Data, new ValidationContext(Data), validationResults, true))
            {
                int invoiceValidationResults = 0;

                // Counts the errors that name at least one tolerated member. For example, with one
                // Items error and one DocumentNumber error the count is 1 of 2, so the errors are
                // shown and the method returns.
                foreach (var validationResult in validationResults)
                {
                    if (validationResult.MemberNames.Any(y => y.Equals("Items")))
                    {
                        invoiceValidationResults++;
                    }
                    else if (validationResult.MemberNames.Any(y => y.Equals("BankAccountGuid")))
                    {
                        invoiceValidationResults++;
                    }
                    else if (validationResult.MemberNames.Any(y => y.Equals("CashRegisterGuid")))
                    {
                        invoiceValidationResults++;
                    }
                }

                if (invoiceValidationResults != validationResults.Count)
                {
                    // Errors is cleared first so that only this validation's results are attached
                    // and reported.
                    Errors.Clear();
                    AttachErrors(validationResults);
                    NotifyErrorEvent();

                    return;
                }
            }

            // The picker receives the invoice and the distinct advance invoice guids already
            // present in its items through the static cache. The chosen result returns through
            // OnDeductionDelivery.
            NavigationStaticCache.CachedObject = new DataModels.InvoiceWithAdvanceInvoiceGuids
            {
                Invoice = this.Data,
                AdvanceInvoiceGuids = this.Data.Items.Where(x => x.AdvanceInvoiceGuid.HasValue)
                .Select(x => x.AdvanceInvoiceGuid.Value)
                .Distinct()
                .ToList()
            };

            // The business partner and currency of the invoice travel as navigation parameters
            // alongside the cached object.
            this.NavigateTo<AdvanceInvoiceDeductionPickerViewModel>(new NavigationParentItemDetail
            {
                BusinessPartnerGuid = this.Data.BusinessPartnerGuid,
                CurrencyGuid = this.Data.CurrencyGuid
            });
        }

        /// <summary>
        /// Opens the received order picker for this invoice. The invoice and the distinct received
        /// order item guids already on it are handed over through the static cache.
        /// </summary>
        private async Task AddReceivedOrder()
        {
            if (Data == null)
                return;

            // An offline check shows a message and returns before anything is cached.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.ForOrdersTransferYouNeedInternetConnection);
                return;
            }

            NavigationStaticCache.CachedObject = new DocumentWithLinkedDocumentIds<DataModels.Documents.Invoice, InvoiceItem>
            {
                TargetDocument = Data,
                LinkedDocumentItemIds = Data.Items.Where(x=> x.ReceivedOrderItemGuid.HasValue).Select(x=> x.ReceivedOrderItemGuid.Value).Distinct().ToList()
            };

            this.NavigateTo<ReceivedOrderIntoInvoicePickerViewModel>(new NavigationParentItemDetail
            {
                BusinessPartnerGuid = this.Data.BusinessPartnerGuid,
                CurrencyGuid = this.Data.CurrencyGuid
            });
        }
        /// <summary>
        /// Works like AddReceivedOrder but links issue slip items. It shows the same connectivity
        /// message when offline.
        /// </summary>
        private async Task AddIssueSlip()
        {
            if (Data == null)
                return;
            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.ForOrdersTransferYouNeedInternetConnection);
                return;
            }

            NavigationStaticCache.CachedObject = new DocumentWithLinkedDocumentIds<DataModels.Documents.Invoice, InvoiceItem>
            {
                TargetDocument = Data,
                LinkedDocumentItemIds = Data.Items.Where(x => x.IssueSlipItemGuid.HasValue).Select(x => x.IssueSlipItemGuid.Value).Distinct().ToList()
            };

            this.NavigateTo<IssueSlipIntoInvoicePickerViewModel>(new NavigationParentItemDetail
            {
                BusinessPartnerGuid = this.Data.BusinessPartnerGuid,
                CurrencyGuid = this.Data.CurrencyGuid
            });
        }

        /// <summary>
        /// Verifies every advance invoice referenced by the items against the server. It returns
        /// null when offline, after showing a message. Otherwise it returns the guids of advance
        /// invoices that cannot be deducted, and an empty list means all are usable.
        /// </summary>
        protected async Task<List<Guid>> CheckDeductionOnServer(Guid invoiceGuid)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.DeductionNoInternet);
                return null;
            }

            List<Guid> guidsToRemove = new List<Guid>();
            List<Guid> usedGuids = new List<Guid>();

            // usedGuids makes each advance invoice be fetched once. Items referencing A, A and B
            // produce two server requests.
            foreach (var item in this.Data.Items.Where(x => x.AdvanceInvoiceGuid.HasValue))
            {
                if (!usedGuids.Contains(item.AdvanceInvoiceGuid.Value))
                {
                    var serverResponse = await Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<AdvanceInvoice>>().GetEntity(item.AdvanceInvoiceGuid.Value);
                    // A failed fetch marks the advance invoice as unusable, and it is recorded as
                    // used so that later items with the same guid are skipped.
                    if (serverResponse.IsSuccess)
                    {
                        // Stamps the downloaded copy with the current UTC time as its sync date
                        // before it may be stored locally.
                        serverResponse.Data.SetSyncDate(DateTimeOffset.UtcNow);
                        var isAdvanceInvoiceChanged = false;
                        // edge case - when GetOpenAdvanceInvoiceGuidsForInvoiceByAdvanceInvoiceGuidsAsync (used for downloading from pohoda database) check if Advance invoice is opened or not,
                        // but it does so on local Advance Invoice entity, that was probably already liquidated. So informations about liquidation that are only on server will not be received.
                        // so when we are receiving an open advance invoice from server, we also clear local liquidation to prevent showing false liquidation text
                        if (!serverResponse.Data.HasRelationToInvoice)
                        {
                            // An advance invoice without a relation to an invoice is treated as
                            // open. It is marked Zaplacena with OK sync status, and its
                            // liquidation state is then settled from the server.
                            isAdvanceInvoiceChanged = true;
                            serverResponse.Data.Zaplacena = true;
                            serverResponse.Data.SyncStatus = ItemSyncStatus.OK;

                            var localLiquidation = await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>()
                                .GetLiquidationByInvoiceGuidAsync(serverResponse.Data.Guid);

                            var serverLiquidation = await Mvx.IoCProvider.Resolve<IDocumentLiquidationApiClient<AdvanceInvoiceLiquidation>>()
                                .GetDocumentLiquidationListByDocumentGuid(serverResponse.Data.Guid);

                            // If the liquidation list cannot be fetched, the advance invoice is
                            // treated as unusable.
                            if (serverLiquidation.IsSuccess)
                            {
                                // An empty server liquidation list means nothing is there to
                                // deduct. The guid is queued for removal, and Zaplacena is reset
                                // to false.
                                if (serverLiquidation.Data.Count == 0)
                                {
                                    guidsToRemove.Add(item.AdvanceInvoiceGuid.Value);
                                    serverResponse.Data.Zaplacena = false;
                                }
                                else
                                {
                                    // Only the first server liquidation is kept. Any local one is
                                    // deleted first, so the local database ends up with the
                                    // server's record.
                                    var liquidation = serverLiquidation.Data.FirstOrDefault();
                                    liquidation.SyncStatus = ItemSyncStatus.OK;

                                    if (localLiquidation != null)
                                        await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>().DeleteEntityAsync(localLiquidation);

                                    await Mvx.IoCProvider
                                        .Resolve<AdvanceInvoiceLiquidationService>()
                                        .InsertOrUpdateEntityAsync(liquidation);
                                }
                            }
                            else
                            {
                                guidsToRemove.Add(item.AdvanceInvoiceGuid.Value);
                            }
                        };

                        // The downloaded advance invoice is stored and broadcast only on the
                        // open-invoice path. Advance invoices that already relate to an invoice
                        // are neither stored nor flagged for removal.
                        if (isAdvanceInvoiceChanged)
                        {
                            await Mvx.IoCProvider
                                .Resolve<AdvanceInvoiceService>()
                                .InsertOrUpdateEntityDownloadedFromApiAsync(serverResponse.Data);

                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
                            {
                                Messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(this, ItemActionEnum.CHANGE, serverResponse.Data));
                            }
                        }
                        usedGuids.Add(item.AdvanceInvoiceGuid.Value);
                    }
                    else
                    {
                        guidsToRemove.Add(item.AdvanceInvoiceGuid.Value);
                        usedGuids.Add(item.AdvanceInvoiceGuid.Value);
                    }
                }
            };

            return guidsToRemove;
        }
        /// <summary>
        /// Handles the main button. Outside edit mode it only refreshes the snapshot and toggles
        /// edit mode. In edit mode it validates, and it saves when the document is changed or a
        /// concept. Every early return inside the save leaves edit mode on, so the user can correct
        /// and retry.
        /// </summary>
        public override async Task MainFabActionAsync()
        {
            // Saving is refused while a sync runs, because the save paths below send data through
            // the same SyncManager.
            if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                return;
            }

            if (IsInEditMode)
            {
                Errors.Clear();

                var validationResults = new List<ValidationResult>();

                if (await ValidateEntity(validationResults))
                {
                    var saleRegistrationViewModelService = Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>();
                    // The user may cancel after the item template warning. Edit mode then stays on
                    // and nothing is saved.
                    var shouldContinue = await saleRegistrationViewModelService.ShowItemTemplateCheckWarningWhenNeeded<DataModels.Documents.Invoice, DataModels.DocumentItems.InvoiceItem>(Data);
                    if (!shouldContinue) return;

                    // An unchanged, already stored document skips saving but still falls through
                    // to the edit mode toggle.
                    if (WasChanged || IsConcept)
                    {
                        using (DoWithProgressIndicator(SharedStrings.DocumentSaveOnline))
                        {
                            NotifyHideKeyboard();
                            // Cancels any save still in flight before creating the token this save
                            // uses.
                            MainFabCommandTokenSource?.Cancel();
                            MainFabCommandTokenSource = new CancellationTokenSource();
                            var token = MainFabCommandTokenSource.Token;

                            try
                            {
                                // Fetches the stored copy before any local changes. It is later
                                // passed to SynchronizeRelatedEntitiesFromApi together with the
                                // saved document.
                                var serverDocument = await DocumentService.GetDocumentWithItemsAsync(Data.Guid);

                                var documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<DataModels.Documents.Invoice, DataModels.DocumentItems.InvoiceItem>(Data);
                                // Amounts are checked and corrected before either save path sends
                                // or stores the document.
                                documentCalculationService.CheckAndFixDocumentAmounts(Data, "Update entity");

                                // Deduction items with an empty Guid have not been saved yet.
                                // Their presence selects the server-verified deduction branch
                                // below instead of the normal save.
                                var originalAdvanceItems = Data.Items.Where(x => x.AdvanceInvoiceGuid.HasValue && x.Guid == Guid.Empty).ToList();
                                bool anyAdvanceDeductionAdded = originalAdvanceItems.Count > 0;

                                // Adding or removing deduction items compared with the snapshot
                                // requires an online save.
                                if (ItemsWithDeductionHaveChanged(Data.Items.Where(x => x.AdvanceInvoiceGuid.HasValue).ToList()))
                                {
                                    ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems);
                                }

                                IsCloneAble = Data.IsCloneable;
                                IsDeleteable = Data.IsDeleteable;

                                InvoiceFactory invoiceFactory = new InvoiceFactory();

                                if (!anyAdvanceDeductionAdded)
                                {
                                    if (IsConcept)
                                    {
                                        // A concept without a numerical series cannot get a
                                        // document number, so the save is aborted with an alert.
                                        if (ActualNumericalSerie == null)
                                        {
                                            await UserInteractionService.ShowAlertAsync(SharedStrings.CannotSaveDocumentBecauseCannotDetermineNumericalSeries);
                                            return;
                                        }

                                        Data.CreatedDate = DateTimeOffset.UtcNow;
                                        //creation of new conceipt
                                        if (ActualNumericalSerie.IsOnline)//check if we are working with online numerical serie
                                        {
                                            var result = await SaveNewDocumentOnline();
                                            if (!result.IsOk)
                                            {
                                                await UserInteractionService.ShowAlertAsync(result.Message);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            // An offline series inserts the record locally with
                                            // the next number. A null result throws
                                            // DataMisalignedException, which the
                                            // OperationCanceledException handler below does not
                                            // catch.
                                            Data = await invoiceFactory.InsertNewRecord<InvoiceNumericalSerie>(Data, token);
                                            if (Data == null)
                                                throw new DataMisalignedException(SharedStrings.UnableToInsertNewRecord);

                                            await ProcessSaleRegistrationAndPrint(Data);

                                            // The sending result is not inspected here. The
                                            // document is flagged as syncing before the send.
                                            Data.IsSyncing = true;
                                            //we want to send it on server entirel, so we use SyncSendItem method which has no chekcs about synstatus or isconcept
                                            await SyncManager.GetInstance().SyncSendItem(Data);

                                            // The series and number just used become the defaults,
                                            // and the deduction branch compares against them.
                                            defaultNumericalSerie = ActualNumericalSerie;
                                            defaultDocumentNumber = Data.DocumentNumber;
                                        }
                                    }
                                    else
                                    {
                                        // A stored, non-concept document is saved through
                                        // SaveUpdatedDocument. A failed result is shown and stops
                                        // the save.
                                        var result = await SaveUpdatedDocument(token);
                                        if (!result.IsOk)
                                        {
                                            await UserInteractionService.ShowAlertAsync(result.Message);
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    //without concept:
                                    //update of existing invoice with add od deduction invoice
                                    //creation of new Invoice with add of deduction invoice

                                    using (DoWithProgressIndicator(SharedStrings.DocumentAddDeductionLoading))
                                    {
                                        // Every referenced advance invoice is checked on the
                                        // server before the invoice is sent.
                                        var guidsToRemove = await CheckDeductionOnServer(Data.Guid);

                                        if (guidsToRemove == null) // non connection or error during connecting to server
                                        {
                                            await UserInteractionService.ShowMessageAsync(SharedStrings.DeductionNoInternet);
                                            return;
                                        }

                                        //there are unusable advance invoices - show error msg and reload all items
                                        if (guidsToRemove.Count > 0)
                                        {
                                            // Items referencing unusable advance invoices are
                                            // removed and the user is told. The save stops, so a
                                            // second press saves the remaining items.
                                            Data.Items.RemoveAll(x => x.AdvanceInvoiceGuid.HasValue && guidsToRemove.Contains(x.AdvanceInvoiceGuid.Value));
                                            await UserInteractionService.ShowMessageAsync(SharedStrings.DeductionRemoved);
                                            return;
                                        }

                                        Data.CreatedDate = DateTimeOffset.UtcNow;
                                        //update of existing invoice with add od deduction invoice
                                        var advanceInvoiceGuids = originalAdvanceItems.Select(x => x.AdvanceInvoiceGuid.Value);
                                        //send invoice to server
                                        var syncResult = await SyncManager.GetInstance().SyncSendItem(Data);
                                        //update of Advance invoice
                                        if (!syncResult.IsSuccess)
                                        {
                                            await UserInteractionService.ShowMessageAsync(syncResult.ErrorMessage);
                                            return;
                                        }

                                        // The server's copy is treated as synced and recalculated.
                                        // It counts as Zaplacena if the local one was, or if its
                                        // total with VAT is exactly zero, for example when
                                        // deductions fully offset the invoice amount.
                                        syncResult.Data.SyncStatus = ItemSyncStatus.OK;
                                        documentCalculationService.RecalculateDocumentRecapitulation(syncResult.Data);
                                        syncResult.Data.Zaplacena = Data.Zaplacena || syncResult.Data.TotalPriceWithVAT == decimal.Zero;

                                        // The server may assign a different number than the local
                                        // one. The user is only informed, and the server's number
                                        // is kept.
                                        if (!Data.DocumentNumber.Equals(syncResult.Data.DocumentNumber))
                                        {
                                            await UserInteractionService.ShowMessageAsync(SharedStrings.DocumentNumericalSerieChanged);
                                        }

                                        // From here on Data is the server copy.
                                        // originalAdvanceItems was built from the previous items,
                                        // so the guids below still come from the pre-send
                                        // deduction items.
                                        Data = syncResult.Data;

                                        // The series bookkeeping runs only when no default series
                                        // is known or the series has changed since it was last
                                        // recorded.
                                        if (defaultNumericalSerie == null || defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                                        {
                                            //we need to aktualize numeric serie in database to prevent duplicities of document numbers
                                            if (!ActualNumericalSerie.IsOnline)
                                            {
                                                await invoiceFactory.IncreaseNumericalSerie<InvoiceNumericalSerie>(Data.DocumentType, Data.Date, Data.CashRegisterGuid, token);
                                            }
                                            defaultNumericalSerie = ActualNumericalSerie;
                                            defaultDocumentNumber = Data.DocumentNumber;
                                        }
                                        // Each newly deducted advance invoice is marked fully
                                        // deducted, with DeductedAmount set to its total with VAT.
                                        // It is then saved and broadcast. An advance invoice that
                                        // is missing locally is skipped.
                                        foreach (var item in advanceInvoiceGuids.Distinct())
                                        {
                                            var advanceInvoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentWithItemsAsync(item, token);
                                            if (advanceInvoice != null)
                                            {
                                                advanceInvoice.DeductedAmount = advanceInvoice.TotalPriceWithVAT;
                                                await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().InsertOrUpdateEntityAsync(advanceInvoice, token);
                                                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
                                                {
                                                    Messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(this, ItemActionEnum.CHANGE, advanceInvoice));
                                                }
                                            }
                                            advanceInvoice = null;
                                        }

                                        // The invoice is stored locally before the cancellation
                                        // check, so a cancellation arriving now leaves it stored
                                        // but unannounced.
                                        await DocumentService.InsertOrUpdateDocumentAsync(Data, token);

                                        if (token.IsCancellationRequested)
                                            throw new OperationCanceledException();

                                        // Subscribers such as lists are told about the changed
                                        // invoice only after it is stored.
                                        if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.Invoice>>())
                                        {
                                            Messenger.Publish(new ItemChangedMessage<DataModels.Documents.Invoice>(this, ItemActionEnum.CHANGE, Data));
                                        }
                                    }
                                }

                                // Related entities are refreshed from the API only when online,
                                // after either save path has finished.
                                if (CrossConnectivity.Current.IsConnected)
                                {
                                    await SynchronizeRelatedEntitiesFromApi(Data, serverDocument);
                                }

                                // Both flags are reset only after a save completed without an
                                // early return.
                                WasChanged = false;
                                ClearIsOnlineSavingForcedFlag();
                            }
                            catch (OperationCanceledException) { return; } // ignore if user cancels
                        }
                    }
                }
                else
                {
                    // Invalid input keeps edit mode on. The errors are attached and announced so
                    // that the screen can show them.
                    AttachErrors(validationResults);
                    RaisePropertyChanged(nameof(Errors));
                    NotifyErrorEvent();
                    return;
                }
            }

            // The snapshot is refreshed before every toggle, so later deduction change checks
            // compare against the state at the start of the next edit.
            originalItems = Data?.Items.ToList();
            await ToggleEditMode();
        }

        /// <summary>
        /// Prints the current document automatically using the current UI culture. It always
        /// reports the document as not updated by printing.
        /// </summary>
        protected override async Task<DocumentPrintProcessingResult<DataModels.Documents.Invoice>> ProcessSaleRegistrationAndPrint(DataModels.Documents.Invoice document)
        {
            await this.PrintDocumentAutomatically(Data, System.Globalization.CultureInfo.CurrentUICulture);
            return DocumentPrintProcessingResult.NotUpdated(document);
        }

        protected override async Task AfterConceptInitializedFromCache()
        {
            await base.AfterConceptInitializedFromCache();

            // Documents opened after a transfer get selling prices initialised on their items, and
            // the totals are recalculated afterwards.
            if (InitParameters.IsOpenedAfterTransfer)
            {
                await ItemsViewModel.InitSellingPriceAsync();
                RecalculateDocumentRecapitulation();
            }
        }

        /// <summary>
        /// Reports whether deduction items were added or removed compared with the snapshot,
        /// matching by Guid. Changes to the fields of an existing item do not count. For example,
        /// snapshot items g1 and g2 against current g1 reports g2 as removed and returns true.
        /// </summary>
        private bool ItemsWithDeductionHaveChanged(List<DataModels.DocumentItems.InvoiceItem> deductionItems)
        {
            // With no snapshot or no list there is nothing to compare, so no change is reported.
            if (originalItems == null || deductionItems == null) return false;

            var changes = deductionItems.DetermineChangesFrom(originalItems.Where(x => x.AdvanceInvoiceGuid.HasValue), x => x.Guid);
            return changes.RemovedItems.Any() || changes.NewItems.Any();
        }

        /// <summary>
        /// Adds one rule to the base grouping check: two items may group only if both lack a
        /// received order link, or both link to the same received order item.
        /// </summary>
        protected override bool CanGroupItems(InvoiceItem firstItem, InvoiceItem secondItem)
        {
            if (!base.CanGroupItems(firstItem, secondItem))
                return false;

            var firstPurchaseOrderItemGuid = firstItem.ReceivedOrderItemGuid;
            var secondPurchaseOrderItemGuid = secondItem.ReceivedOrderItemGuid;

            // One linked and one unlinked item never group.
            if (firstPurchaseOrderItemGuid.HasValue != secondPurchaseOrderItemGuid.HasValue)
                return false;

            if (!firstPurchaseOrderItemGuid.HasValue)
                return true;

            // Both values are present here, so GetValueOrDefault just reads them. For example, two
            // items linked to the same order item group, and links to different order items do
            // not.
            return firstPurchaseOrderItemGuid.GetValueOrDefault() == secondPurchaseOrderItemGuid.GetValueOrDefault();
        }

        protected override string GetDeletedEntityDescription()
        {
            // Builds the delete confirmation text from the document number.
            return string.Format(SharedStrings.InvoiceTextDelete, Data.DocumentNumber);
        }

        protected override void UpdateTransferredItemTemplateQuantityByReceivedOrderWithReservation(DataModels.Documents.Invoice invoice, List<TransferredItemTemplateInfo> transferredItemTemplateInfos)
        {
            // Delegates the quantity update to InvoiceService.
            Mvx.IoCProvider.Resolve<InvoiceService>().UpdateTransferredItemTemplateQuantityByReceivedOrderWithReservation(invoice, transferredItemTemplateInfos);
        }

        /// <summary>
        /// For items linked to an issue slip, subtracts their quantity from the matching template's
        /// transferred quantity. Those quantities do not count as a new stock movement. A null
        /// document, item list or info list leaves everything unchanged.
        /// </summary>
        protected override void DecreaseTransferredItemTemplateQuantityByNotAffectingStockMovement(
            DataModels.Documents.Invoice document,
            List<TransferredItemTemplateInfo> transferredItemTemplateInfos)
        {
            if (document?.Items == null || transferredItemTemplateInfos == null)
            {
                return;
            }

            foreach (var documentItem in document.Items)
            {
                // Items without an issue slip, template or quantity are skipped.
                if (!documentItem.HasIssueSlip) continue;

                if (!documentItem.ItemTemplateGuid.HasValue) continue;
                if (!documentItem.Quantity.HasValue) continue;
                // Only the first info with the same template is adjusted. Several items with one
                // template subtract cumulatively, so 10 minus 3 and minus 2 leaves 5.
                var transferredItemTemplateInfo = transferredItemTemplateInfos.FirstOrDefault(x =>
                    x.ItemTemplateGuid == documentItem.ItemTemplateGuid.Value);

                if (transferredItemTemplateInfo != null)
                    transferredItemTemplateInfo.TransferredQuantity -= documentItem.Quantity.Value;
            }
        }

        public override async Task OnDocumentItemDeleted(InvoiceItem item)
        {
            await base.OnDocumentItemDeleted(item);
            // Deleting an item taken from a received order requires the next save to go online.
            if (item.HasReceivedOrder)
            {
                ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems);
            }
        }

        protected override async Task DeleteEntityAsync()
        {
            // Both queries are lazy and are evaluated by Any in the condition below.
            var advanceItems = Data.Items.Where(x => x.HasReceivedOrder || x.AdvanceInvoiceGuid.HasValue);
            var issueSlipItems = Data.Items.Where(x => x.HasIssueSlip);
            //if invoice is with advance invoice and isnt liquidated then it has relation to advance invoice
            //if we delete all items except advance invoice, we are using custom method for deleting invoice from database
            //to not allow changing numerical serie values and save changed number serie and synstatus on numerica serie
            //is assign to invoice, but isn't liquidated then invoice has relation to issue slip - same process
            if ((advanceItems.Any() && !IsDocumentLiquidated()) || issueSlipItems.Any())
            {
                // These invoices are deleted through the service path described below instead of
                // the base deletion.
                await DeleteInvoiceWithRelationToDocuments(Data);
            }
            else
            {
                await base.DeleteEntityAsync();
            }
        }

        /// <summary>
        /// delete invoice with that has no changed items and has relation to advance invoice or issue slip
        /// - delete invoice items, delete advance invoice liquidation, update advance invoice relations
        /// - update numerical serie, update invoice syncstatus
        /// - if document is uncomplete - cancel numerical serie increase
        /// - if document is completed and updated - delete it from server and use cancel last numerical serie command
        /// - delete in apps database as well
        /// </summary>
        public async Task DeleteInvoiceWithRelationToDocuments(DataModels.Documents.Invoice invoice)
        {
            var invoiceViewModelService = Mvx.IoCProvider.Resolve<InvoiceViewModelService>();
            // The service works inside a disposable scope tied to this view model, and the scope
            // ends when the deletion finishes.
            using (invoiceViewModelService.DoWithViewModel(this))
            {
                await invoiceViewModelService.DeleteInvoiceWithRelationToDocumentsAsync(invoice);
            }
        }

        public override bool IsDocumentInVatPayerMode()
        {
            // Reverse-charge invoices are handled in VAT payer mode even when the base check says
            // otherwise.
            return base.IsDocumentInVatPayerMode() || Data.ReverseCharge;
        }
    }
}
