/*
 * Drives the detail screen for one liquidation (payment) of an advance invoice, held in Data, and
 * decides which of its fields may be edited. Loading fetches any tax document already issued for
 * the invoice. Each Data change starts an unawaited query for whether the invoice has been
 * deducted. Both results feed IsDateEditable. The main floating action enters edit mode, or
 * validates, saves online through LiquidationHelper and leaves it, handling a duplicate
 * liquidation or a missing invoice with messenger updates. After the toggle, if the creation
 * switch is on, a tax document is requested for the invoice and the switch is reset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using Plugin.Connectivity;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.AdvanceInvoiceTaxDocumentCreationService;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceLiquidationViewModel : DocumentLiquidationViewModelBase<DataModels.Documents.AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceLiquidation>
    {
        #region Private properties

        /// <summary>
        /// Raised after a save fails because the invoice is reported as not found or deleted, right
        /// after any DELETE message for the local copy has been published.
        /// </summary>
        public EventHandler AdvanceInvoiceNotFound;

        /// <summary>
        /// Written by SetFlagIsAdvanceInvoiceDeducted. Until that query returns it keeps its
        /// previous value, false at start.
        /// </summary>
        bool isAdvanceInvoiceDeducted;

        Pohoda.Core.DataModels.Documents.AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument;
        /// <summary>
        /// The tax document already created for this liquidation's invoice, loaded in
        /// LoadAdditionalData. It is null when none exists.
        /// </summary>
        public Pohoda.Core.DataModels.Documents.AdvanceInvoiceTaxDocument AdvanceInvoiceTaxDocument
        {
            get => advanceInvoiceTaxDocument;
            set
            {
                // The reference check skips both notifications when the same instance, or null
                // over null, is assigned again.
                if (ReferenceEquals(advanceInvoiceTaxDocument, value))
                {
                    return;
                }

                advanceInvoiceTaxDocument = value;
                // The number's visibility is derived from this value, so it is raised together
                // with it.
                RaisePropertyChanged(nameof(AdvanceInvoiceTaxDocument));
                RaisePropertyChanged(nameof(IsAdvanceInvoiceTaxDocumentNumberVisible));
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The foreign-currency amount is never editable on this screen.
        /// </summary>
        public override bool IsAmountInForeignCurrencyEditable => false;

        /// <summary>
        /// The date is editable only while Data is loaded, the invoice is not deducted, no cash
        /// transaction is linked and no tax document exists. Any one of these makes it read-only.
        /// </summary>
        public override bool IsDateEditable =>
            Data != null && !isAdvanceInvoiceDeducted && Data.CashTransactionGuid == null && AdvanceInvoiceTaxDocument == null;

        /// <summary>
        /// The tax-document switch is offered only for a new liquidation in home currency, for a
        /// VAT-paying company, with the feature available.
        /// </summary>
        public override bool IsAdvanceInvoiceTaxDocumentCreationVisible
        {
            get
            {
                if (!AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported ||
                    App.Session.Company.PayerType != PayerTypeEnum.VatPayer)
                {
                    return false;
                }

                // A non-empty Guid means the liquidation already exists. MainFabActionAsync uses
                // the same empty test before stamping CreatedDate.
                if (Data == null || !Data.Guid.IsEmpty())
                {
                    return false;
                }

                var documentCurrency = InitParameters.CurrencyGuid;
                var baseCurrency = App.Session.HomeCurrency?.Guid;

                // Without this check a null home currency would compare equal to a null document
                // currency and show the switch.
                if (baseCurrency == null)
                {
                    return false;
                }

                // Example: a document currency equal to the home currency Guid gives true. A
                // foreign currency, or a null document currency against a known home currency,
                // gives false.
                return documentCurrency == baseCurrency;
            }
        }

        bool isAdvanceInvoiceTaxDocumentCreationEnabled;
        /// <summary>
        /// Read after the toggle in MainFabActionAsync and reset to false once a tax document has
        /// been requested.
        /// </summary>
        public bool IsAdvanceInvoiceTaxDocumentCreationEnabled
        {
            get => isAdvanceInvoiceTaxDocumentCreationEnabled;
            set
            {
                // There is no equality check, so every assignment raises both notifications,
                // including the switch caption.
                isAdvanceInvoiceTaxDocumentCreationEnabled = value;
                RaisePropertyChanged(nameof(IsAdvanceInvoiceTaxDocumentCreationEnabled));
                RaisePropertyChanged(nameof(IsAdvanceInvoiceTaxDocumentCreationSwitchText));
            }
        }

        public string IsAdvanceInvoiceTaxDocumentCreationSwitchText =>
            IsAdvanceInvoiceTaxDocumentCreationEnabled ? SharedStrings.CreateAdvanceInvoiceTaxDocumentForPaymentEnabled : SharedStrings.CreateAdvanceInvoiceTaxDocumentForPaymentDisabled;

        public override bool IsAdvanceInvoiceTaxDocumentNumberVisible => AdvanceInvoiceTaxDocument != null;

        #endregion

        #region Protected methods

        /// <summary>
        /// Data must already be loaded by the base call, because its InvoiceGuid keys the
        /// tax-document lookup.
        /// </summary>
        protected override async Task LoadAdditionalData(CancellationToken token)
        {
            await base.LoadAdditionalData(token);

            AdvanceInvoiceTaxDocument = await Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentService>().GetAdvanceInvoiceTaxDocumentByAdvanceInvoiceGuidAsync(Data.InvoiceGuid, token);
            // IsDateEditable depends on AdvanceInvoiceTaxDocument, so it is raised again once the
            // lookup has finished.
            await RaisePropertyChanged(nameof(IsDateEditable));
        }

        #endregion

        #region Commands

        /// <summary>
        /// A new command is built on every read. It does nothing without a tax document or when the
        /// existence and access check fails; otherwise it opens the tax document detail by its
        /// Guid.
        /// </summary>
        public ICommand ShowAdvanceInvoiceTaxDocumentCommand
        {
            get
            {
                return new MvxCommand(
                    async () =>
                    {
                        if (AdvanceInvoiceTaxDocument == null)
                        {
                            return;
                        }

                        if (!await Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentViewModelService>().CheckIfDocumentExistAndUserHasAccess(AdvanceInvoiceTaxDocument.Guid))
                        {
                            return;
                        }

                        await NavigateToAsync<AdvanceInvoiceTaxDocumentViewModel,NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = AdvanceInvoiceTaxDocument.Guid });
                    });
            }
        }

        /// <summary>
        /// Blocks the main action while offline and tells the user why.
        /// </summary>
        protected override async Task<bool> CheckCanExecuteMainFabAction()
        {
            var isConnected = CrossConnectivity.Current.IsConnected;
            if (!isConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.AddAdvanceInvoiceLiqNoConnection);
            }

            return isConnected;
        }

        /// <summary>
        /// Out of edit mode it enters edit mode, unless a sync is running. In edit mode it
        /// validates, saves and leaves edit mode. Invalid input, no connection, a null result or an
        /// unrecoverable error return early and keep edit mode.
        /// </summary>
        public override async Task MainFabActionAsync()
        {
            if (IsInEditMode)
            {
                // Old errors are cleared so that only this validation's results get attached.
                Errors.Clear();
                var results = new List<ValidationResult>();
                var isValid = await ValidateEntity(results);
                if (isValid)
                {
                    NotifyHideKeyboard();
                    try
                    {
                        LoadingText = SharedStrings.AdvanceInvoiceLiquidationSaving;
                        // The finally block calls FinishBusyAction on every exit, including the
                        // early returns below.
                        BusyActionActivatorService.StartBusyAction();

                        // A save still running from an earlier tap is cancelled before a new token
                        // is issued.
                        MainFabCommandTokenSource?.Cancel();
                        MainFabCommandTokenSource = new CancellationTokenSource();

                        // Connectivity is checked again here, because it may have changed since
                        // CheckCanExecuteMainFabAction ran.
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            await UserInteractionService.ShowMessageAsync(SharedStrings.AddAdvanceInvoiceLiqNoConnection);
                            return;
                        }

                        if (Data.Guid.IsEmpty())
                        {
                            // Only a new liquidation, one with an empty Guid, gets a UTC creation
                            // timestamp.
                            Data.CreatedDate = DateTimeOffset.UtcNow;
                        }

                        var result = await LiquidationHelper.SaveAdvanceInvoiceLiquidation(Data, MainFabCommandTokenSource.Token);
                        // A null result ends the action silently and leaves edit mode on.
                        if (result == null)
                        {
                            return;
                        }

                        if (result.Success)
                        {
                            // Data is replaced by the liquidation the helper returns.
                            Data = result.Liquidation;
                        }
                        else
                        {
                            // A failed save that still returns a liquidation means one already
                            // exists. The user is told, Data adopts it and subscribers get a
                            // CHANGE message.
                            if (result.Liquidation != null)
                            {
                                await UserInteractionService.ShowMessageAsync(SharedStrings.AdvanceInvoiceLiqExist);
                                Data = result.Liquidation;

                                var message = new ItemChangedMessage<AdvanceInvoiceLiquidation>(this, ItemActionEnum.CHANGE, Data);
                                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoiceLiquidation>>())
                                {
                                    Messenger.Publish(message);
                                }
                            }
                            else
                            {
                                // For a missing or deleted invoice, the local copy, if still
                                // found, is announced as deleted and AdvanceInvoiceNotFound is
                                // raised. Any other error code just returns.
                                if (result.ErrorCode == ErrorCode.AdvanceInvoiceNotFound || result.ErrorCode == ErrorCode.AdvanceInvoiceDeleted)
                                {
                                    var advanceInvoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentWithItemsAsync(Data.InvoiceGuid, MainFabCommandTokenSource.Token);
                                    if (advanceInvoice != null)
                                    {
                                        var message = new ItemChangedMessage<DataModels.Documents.AdvanceInvoice>(this, ItemActionEnum.DELETE, advanceInvoice);

                                        if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.AdvanceInvoice>>())
                                        {
                                            Messenger.Publish(message);
                                        }
                                    }

                                    this.AdvanceInvoiceNotFound?.Invoke(this, EventArgs.Empty);
                                }

                                return;
                            }
                        }

                        // Reached on success or after adopting an existing liquidation. Either way
                        // the record is no longer a concept.
                        IsConcept = false;
                    }
                    finally
                    {
                        this.BusyActionActivatorService.FinishBusyAction();
                    }
                }
                else
                {
                    // Validation failed, so errors are attached and announced and edit mode is
                    // kept.
                    this.AttachErrors(results);
                    await this.RaisePropertyChanged(nameof(Errors));
                    this.NotifyErrorEvent();
                    return;
                }
            }
            else if (this.SyncManager.IsBusy)
            {
                // Entering edit mode is refused while synchronisation is running.
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                return;
            }

            // Reached after a successful or adopted save, which leaves edit mode, or when entering
            // edit mode.
            this.IsInEditMode = !this.IsInEditMode;

            // Runs on either transition whenever the switch is on. Resetting it afterwards makes
            // one request per switch activation.
            if (IsAdvanceInvoiceTaxDocumentCreationEnabled)
            {
                await Mvx.IoCProvider.Resolve<IAdvanceInvoiceTaxDocumentCreationService>().CreateAdvanceInvoiceTaxDocument(Data.InvoiceGuid);
                IsAdvanceInvoiceTaxDocumentCreationEnabled = false;
            }
        }

        #endregion

        #region Protected methods

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Replacing Data can change the switch visibility and the deducted state, so both are
            // refreshed.
            if (args.PropertyName == nameof(Data))
            {
                RaisePropertyChanged(nameof(IsAdvanceInvoiceTaxDocumentCreationVisible));
                // Not awaited. IsDateEditable is raised again when the query finishes.
                SetFlagIsAdvanceInvoiceDeducted();
            }
            else if (args.PropertyName.Equals(nameof(IsInEditMode)))
            {
                // Date editability is re-evaluated on every change of edit mode.
                RaisePropertyChanged(nameof(IsDateEditable));
            }
        }

        /// <summary>
        /// Acts only on change messages about this same liquidation, then reloads it.
        /// </summary>
        protected override async void OnItemChangedMessage(ItemChangedMessage<AdvanceInvoiceLiquidation> message)
        {
            if (message == null)
            {
                return;
            }

            if (message.Item == null || Data == null)
            {
                return;
            }

            if (message.Item.Guid != Data.Guid)
            {
                return;
            }

            // An incoming liquidation with an empty InvoiceGuid closes the topmost detail screen.
            // The reload below still runs.
            if (message.Item.InvoiceGuid == Guid.Empty)
            {
                Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopDetailViewModel?.CloseSelf();
            }

            await LoadDataAsync();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Requires a non-null Data, since its InvoiceGuid is read. Being async void, callers
        /// cannot await it, and the flag changes only after the service returns.
        /// </summary>
        async void SetFlagIsAdvanceInvoiceDeducted()
        {
            isAdvanceInvoiceDeducted = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetHasDeductionAsync(Data.InvoiceGuid);
            await RaisePropertyChanged(nameof(IsDateEditable));
        }

        #endregion
    }
}
