/*
 * Parent view model for documents that can be paid off by liquidations. It lists six child view
 * models and keeps HasLiquidation and HasCashTransactionLiquidation updated from the liquidation
 * service in CheckLiquidation. Those flags block deletion and rounding changes. Two commands add
 * payments. One opens the liquidation editor with the remaining amounts filled in. The other
 * validates the document, creates a cash transaction through a service chosen by document type,
 * then replaces Data with the returned document and publishes the change. The variable symbol
 * follows the document number unless the business partner supplies its own source.
 * LiquidationsChildViewModel gets parent notifications and is disposed with this view model.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Constants.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// Base ViewModel for documents with liquidation support
    /// </summary>
    public abstract class DocumentWithLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation, TLiquidationViewModel, TDocumentViewModel, TNumericalSeries, TDocumentFactory,
        TDocumentItemViewModel>
        : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>, IDocumentWithLiquidationViewModel

        where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TLiquidation : Liquidation, new()
        where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
        where TDocumentViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : Pohoda.Core.DataFactory.DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        /// <summary>
        /// After the view is initialized, InitParameters.IsOpeningFromTemplate is reset to false,
        /// so any code reading it later sees false.
        /// </summary>
        protected DocumentWithLiquidationViewModelBase()
        {
            RegisterEventForProcessingAfterViewInitialized(() =>
            {
                InitParameters.IsOpeningFromTemplate = false;
            });
        }

        /// <summary>
        /// The order is fixed: header, payment, detail, items, VAT, note.
        /// LiquidationsChildViewModel is not included. It is notified separately in NotifyChildren
        /// and NotifyChildrenDataProperty and disposed in OnDisposed.
        /// </summary>
        public override IEnumerable<IChildViewModel> ChildViewModels
        {
            get
            {
                yield return HeaderViewModel;
                yield return PaymentViewModel;
                yield return DetailViewModel;
                yield return ItemsViewModel;
                yield return VatViewModel;
                yield return NoteViewModel;
            }
        }

        /// <summary>
        /// Only NotifyChildren, NotifyChildrenDataProperty and OnDisposed tolerate a null value
        /// here. The add-liquidation command, the cash transaction flow, RefreshCurrencySymbol and
        /// CanAddCashTransactionLiquidation read it directly, so it must be assigned before they
        /// run.
        /// </summary>
        public DocumentLiquidationListChildViewModel<TDocument, TDocumentItem, TLiquidation, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidationViewModel> LiquidationsChildViewModel { get; set; }

        /// <summary>
        /// Deletable only when the base allows it and no cash transaction liquidation is recorded.
        /// HasCashTransactionLiquidation is filled in by CheckLiquidation.
        /// </summary>
        public override bool IsDeletable
        {
            get
            {
                if (!base.IsDeletable)
                {
                    return false;
                }

                // do not allow to delete when document is liquidated by cash transaction
                // (there would be some problems to remove it :-( )
                if (HasCashTransactionLiquidation)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// A new command instance is created on every read of this property. The checks run in this
        /// order: user rights, a running busy action, then sync. Only the sync case shows a
        /// message.
        /// </summary>
        public ICommand AddStandaloneLiquidationCommand => new MvxAsyncCommand(async () =>
        {
            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecuteAddStandalonePayment())
            {
                return;
            }

            if (IsBusyActionRunning)
            {
                return;
            }

            if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                return;
            }

            // The sums of the existing liquidations, in foreign and home currency, are each
            // combined with their advance deduction to get the amount still to pay.
            var amountInForeignCurrencySum = LiquidationsChildViewModel.Items.Sum(x => x.AmountInForeignCurrency);
            var amountSum = LiquidationsChildViewModel.Items.Sum(x => x.Amount);
            var advanceInvoicesDeduction = GetAdvanceInvoiceDeduction();
            var advanceInvoicesDeductionForForeignCurrency = GetAdvanceInvoiceDeductionInForeignCurrency();
            var commonCalcService = CommonCalculationServiceProvider.Instance.CreateCommonCalculationService(Data);
            // The common calculation service receives the total, the paid sum and the deduction.
            // For example, total 1000, paid 300 and deduction 0 are passed as (1000, 300, 0).
            var amountToPayInForeignCurrency = commonCalcService.CalculateAmountToPay(Data.TotalPriceInForeignCurrency, amountInForeignCurrencySum, advanceInvoicesDeductionForForeignCurrency);
            var amountToPayInHomeCurrency = commonCalcService.CalculateAmountToPay(Data.TotalPriceWithVAT, amountSum, advanceInvoicesDeduction);
            
            // Guid.Empty marks a new liquidation. ParentGuid links it to this document, and the
            // editor opens in editable mode with the computed amounts and the document date.
            NavigateTo<TLiquidationViewModel, DocumentLiquidationViewModelInitParam>(new DocumentLiquidationViewModelInitParam
            {
                Guid = Guid.Empty,
                ParentGuid = Data.Guid,
                AmountToPayInForeignCurrency = amountToPayInForeignCurrency,
                AmountToPayInHomeCurrency = amountToPayInHomeCurrency,
                CurrencyGuid = Data.CurrencyGuid,
                CurrencySymbol = Data.CurrencySymbol,
                IsEditable = true,
                DocumentDate = Data.Date,
            });
        });

        /// <summary>
        /// Zero here, so no home-currency deduction applies. Derived view models can override it to
        /// pass a deduction into the amount to pay.
        /// </summary>
        protected virtual decimal GetAdvanceInvoiceDeduction()
        {
            return decimal.Zero;
        }

        /// <summary>
        /// Foreign-currency counterpart of GetAdvanceInvoiceDeduction, also zero unless overridden.
        /// </summary>
        protected virtual decimal GetAdvanceInvoiceDeductionInForeignCurrency()
        {
            return decimal.Zero;
        }

        /// <summary>
        /// Like the standalone command, a new command wrapping the cash transaction flow is created
        /// on every read.
        /// </summary>
        public IMvxAsyncCommand AddCashTransactionLiquidationCommand => new MvxAsyncCommand(LiquidateDocumentWithCashTransaction);

        /// <summary>
        /// The steps are: log usage, check the right to add one cash transaction, stop while sync
        /// runs, show progress, validate Data, then let the type-specific service create the cash
        /// transaction. A cancelled result exits silently. Failures branch on ErrorCode. Success
        /// replaces Data and sets HasLiquidation.
        /// </summary>
        private async Task LiquidateDocumentWithCashTransaction()
        {
            // Example: for a TDocument whose type name is IssuedInvoice, the value is
            // "CashTransaction/CreatedFrom:IssuedInvoiceDetail".
            var analyticsCommandType = "CashTransaction/CreatedFrom:" + typeof(TDocument).Name + "Detail";
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("TransferCommandUsed").WithEventProperty("CommandType", analyticsCommandType));
            
            //do not allow if user does not have rights
            using (Mvx.IoCProvider.Resolve<Providers.IViewModelContextProvider>().DoWithViewModel(this))
            {
                // The rights check for adding one new cash transaction runs inside a view-model
                // context scope bound to this instance. That scope ends right after the check.
                if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<DataModels.Documents.CashTransaction<DataModels.DocumentItems.CashTransactionItem>>(1))
                {
                    return;
                }
            }

            //sync is in progress
            if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncInProgressError);
                return;
            }

            // The using declaration keeps the progress indicator active until the method returns
            // on any path. The service reports progress through this same handler.
            using var progressHandler = DoWithProgressIndicator();

            // Invalid data stops the flow before the service is called. ValidateDocument has
            // already shown the first error and switched to edit mode.
            if (!ValidateDocument())
            {
                return;
            }

            // The service is resolved by TDocument, so each document type uses its own cash
            // transaction implementation.
            var documentLiquidationService = Mvx.IoCProvider.Resolve<DocumentLiquidationByCashTransactionServiceResolver>().GetDocumentLiquidationServiceTypeByEntityType<TDocument>();
            documentLiquidationService.ProgressHandler = progressHandler;

            var result = await documentLiquidationService.LiquidateDocumentWithCashTransaction(Data);
            // A cancelled result leaves Data and both liquidation flags unchanged.
            if (result.IsCancelled)
            {
                return;
            }

            if (!result.IsSuccess)
            {
                switch (result.ErrorCode)
                {
                    // Expired authentication: after the alert the user is sent to the login page,
                    // and the document is left as it is.
                    case ErrorCode.Unauthorized:
                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.CurrentAuthenticationExpiredYouWillBeLoggedOut);
                        await App.RedirectToLoginPage(false);
                        return;

                    // When the document or its advance invoice is reported missing or deleted, the
                    // local document is deleted with entity-changed messages enabled. The paid
                    // total is then refreshed and this view closes.
                    case ErrorCode.InvoiceNotFound:
                    case ErrorCode.InvoiceDeleted:
                    case ErrorCode.AdvanceInvoiceDeleted:
                    case ErrorCode.AdvanceInvoiceNotFound:
                        var documentService = Mvx.IoCProvider.Resolve<EntityService.IDocumentService<TDocument>>();
                        using (documentService.DoWithEntityChangedMessageRaisingEnabled())
                        {
                            await documentService.DeleteEntityAsync(Data);
                        }
                        await LiquidationsChildViewModel.RaisePropertyChanged("TotalPaidAmount");

                        CloseSelf();
                        return;

                    case ErrorCode.InvoiceIsAlreadyPaid:
                        // If the response carries no document, a fresh copy is fetched through
                        // SyncManager. If that also fails, Data stays as it was, but the message
                        // is still shown.
                        if (result.Document == null)
                        {
                            var itemResponse = await SyncManager.SyncGetItem<TDocument>(Data.Guid);
                            if (itemResponse.IsSuccess)
                            {
                                result.Document = itemResponse.Data;
                            }
                        }
                        if (result.Document != null)
                        {
                            Data = result.Document;
                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
                            {
                                Messenger.Publish(new ItemChangedMessage<TDocument>(this, DataModels.Enums.ItemActionEnum.CHANGE, Data));
                            }
                            await LiquidationsChildViewModel.RaisePropertyChanged("TotalPaidAmount");
                        }

                        await UserInteractionService.ShowMessageAsync(result.Message);

                        // Published only when there is a subscriber, after the message call
                        // returns.
                        if (Messenger.HasSubscriptionsFor<InvoiceIsAlreadyPaidMessage>())
                        {
                            Messenger.Publish(new InvoiceIsAlreadyPaidMessage(this));
                        }
                        return;
                    // Same refresh as the already-paid case, without the extra
                    // InvoiceIsAlreadyPaidMessage.
                    case ErrorCode.NotValidLiquidationAmount:
                    case ErrorCode.InvoiceRestToPayChanged:
                        if (result.Document == null)
                        {
                            var itemResponse = await SyncManager.SyncGetItem<TDocument>(Data.Guid);
                            if (itemResponse.IsSuccess)
                            {
                                result.Document = itemResponse.Data;
                            }
                        }
                        if (result.Document != null)
                        {
                            Data = result.Document;
                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
                            {
                                Messenger.Publish(new ItemChangedMessage<TDocument>(this, DataModels.Enums.ItemActionEnum.CHANGE, Data));
                            }
                            await LiquidationsChildViewModel.RaisePropertyChanged("TotalPaidAmount");
                        }

                        await UserInteractionService.ShowMessageAsync(result.Message);
                        return;

                    // Any other error shows its message first. It then adopts a returned document
                    // if there is one, without fetching a copy.
                    default:
                        await UserInteractionService.ShowMessageAsync(result.Message);
                        if (result.Document != null)
                        {
                            Data = result.Document;
                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
                            {
                                Messenger.Publish(new ItemChangedMessage<TDocument>(this, DataModels.Enums.ItemActionEnum.CHANGE, Data));
                            }
                            await LiquidationsChildViewModel.RaisePropertyChanged("TotalPaidAmount");
                        }
                        return;
                }
            }
            // Success: cash transaction subscribers are notified before Data is replaced.
            documentLiquidationService.SendMessageToCashTransactionSubscriberIfExist(result.CashTransaction);

            // Data takes the service's returned document, and ItemChangedMessage subscribers learn
            // of the change. HasLiquidation is then set directly instead of waiting for
            // CheckLiquidation.
            Data = result.Document;
            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
            {
                Messenger.Publish(new ItemChangedMessage<TDocument>(this, DataModels.Enums.ItemActionEnum.CHANGE, Data));
            }

            HasLiquidation = true;
            await LiquidationsChildViewModel.RaisePropertyChanged("TotalPaidAmount");
        }

        /// <summary>
        /// Validates every property of Data with DataAnnotations, because validateAllProperties is
        /// true.
        /// </summary>
        private bool ValidateDocument()
        {
            var validationResults = new List<System.ComponentModel.DataAnnotations.ValidationResult>();

            if (System.ComponentModel.DataAnnotations.Validator.TryValidateObject(Data, new System.ComponentModel.DataAnnotations.ValidationContext(Data), validationResults, true))
            {
                return true;
            }

            // Old errors are replaced by the new results, and edit mode is turned on so the user
            // can correct the fields.
            Errors.Clear();
            IsInEditMode = true;

            AttachErrors(validationResults);

            if (validationResults.Count > 0)
            {
                // Only the first error message is shown. The call is not awaited, so the method
                // returns false without waiting for the message.
                UserInteractionService.ShowMessageAsync(validationResults.First().ErrorMessage);
            }

            NotifyErrorEvent();

            return false;
        }

        /// <summary>
        /// Besides the base refresh, each liquidation row takes the new currency symbol.
        /// </summary>
        protected override void RefreshCurrencySymbol(string currencySymbol)
        {
            base.RefreshCurrencySymbol(currencySymbol);

            foreach (var liquidationItem in LiquidationsChildViewModel.Items)
            {
                liquidationItem.CurrencySymbol = currencySymbol;
            }
        }

        /// <summary>
        /// True only when the document total is nonzero, the paid sum has not reached it, the
        /// document is not in foreign currency, and the app supports receipt cash transactions.
        /// Example: total 1000 with liquidations 600 and -100 gives a sum of 500, which is below
        /// 1000, and the positive part 600 is also below 1000, so the result is true. For total
        /// -500 with one liquidation of -200, -200 is above -500 both times, so the result is true.
        /// </summary>
        public virtual bool CanAddCashTransactionLiquidation
        {
            get
            {
                var retVal = false;

                // The total comes from the document-with-liquidation service, not from a property
                // on Data.
                var totalPriceOfDocument = Mvx.IoCProvider.Resolve<EntityService.IDocumentWithLiquidationService<TDocument, TLiquidation>>().GetDocumentTotalPrice(Data);
                if (Data != null && totalPriceOfDocument != decimal.Zero)
                {
                    var liquidationItems = LiquidationsChildViewModel.Items.ToList();

                    var sumOfLiquidationPrices = liquidationItems.Sum(x => x.Amount);

                    // For negative totals the comparisons run downward: both the overall sum and
                    // the sum of negative liquidations must still be above the total.
                    if (totalPriceOfDocument < decimal.Zero && sumOfLiquidationPrices > totalPriceOfDocument)
                    {
                        //sum of negative liquidations
                        retVal = liquidationItems.Where(x => x.Amount < decimal.Zero).Sum(x => x.Amount) > totalPriceOfDocument;
                    }
                    else if (totalPriceOfDocument > decimal.Zero && sumOfLiquidationPrices < totalPriceOfDocument)
                    {
                        //sum of positive liquidations
                        retVal = liquidationItems.Where(x => x.Amount > decimal.Zero).Sum(x => x.Amount) < totalPriceOfDocument;
                    }
                }

                // Foreign-currency documents always give false, whatever the amounts.
                if (Data is DataModels.Documents.IForeignCurrencyDocument foreignCurrencyDocument)
                {
                    if (foreignCurrencyDocument.IsDocumentInForeignCurrency)
                    {
                        retVal = false;
                    }
                }

                // The app feature flag is the last gate and only applies when the amounts allow a
                // cash transaction.
                if (retVal)
                {
                    retVal = AppFeatureDetection.IsReceiptCashTransactionSupported;
                }

                return retVal;
            }
        }

        protected async Task<DocumentLiquidationStatusInfo> GetDocumentLiquidationStatusInfoAsync()
        {
            return await Mvx.IoCProvider.Resolve<EntityService.Services.Documents.IDocumentLiquidationService<TLiquidation>>()
                .GetDocumentLiquidationStatusInfoAsync(Data.Guid);
        }

        /// <summary>
        /// Keeps the liquidation list in step when the whole Data object changes. The
        /// null-conditional lets this run before the list is assigned.
        /// </summary>
        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            base.NotifyChildren(message);

            LiquidationsChildViewModel?.HandleParentChange(message);
        }

        /// <summary>
        /// Passes single-property changes on Data to the liquidation list as well.
        /// </summary>
        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            base.NotifyChildrenDataProperty(message);

            LiquidationsChildViewModel?.HandleDataChange(message);
        }

        /// <summary>
        /// After a numerical series change renumbers the document, the variable symbol may be
        /// updated. This is skipped in two cases: the document is initialized from cache with a
        /// symbol taken from the business partner, or the partner has a non-default variable symbol
        /// source.
        /// </summary>
        public override async Task AfterDocumentNumberChangedByNumericalSeriesChange(string previousDocumentNumber)
        {
            await base.AfterDocumentNumberChangedByNumericalSeriesChange(previousDocumentNumber);
            
            //If document is being created from cache - we do not want to override transferred var symbol
            if (IsBeingInitializedFromCache && InitParameters.IsDocumentVariableSymbolSetFromBusinessPartner)
            {
                return;
            }

            // With no business partner, the source stays at the enum default, and that default is
            // what SetVariableSymbolIfNeeded receives.
            var varSymbolSource = default(DocumentVariableSymbolSourceEnum);
            if (Data.BusinessPartnerGuid.HasValue)
            {
                varSymbolSource = await Mvx.IoCProvider.Resolve<EntityService.Services.BusinessPartnerService>()
                    .GetBusinessPartnerVariableSymbolSource(Data.BusinessPartnerGuid.Value);
                if (varSymbolSource != default(DocumentVariableSymbolSourceEnum))
                {
                    return; //do not set from document number
                }
            }

            // The service gets the document, the resolved source and the previous document number.
            await Mvx.IoCProvider.Resolve<EntityService.IDocumentWithLiquidationService<TDocument, TLiquidation>>()
                .SetVariableSymbolIfNeeded(Data, varSymbolSource, previousDocumentNumber);
        }

        /// <summary>
        /// Adds the current variable symbol to the data transferred from the business partner.
        /// </summary>
        protected override DocumentDataTransferredFromBusinessPartner CreateDocumentDataTransferredFromBusinessPartner()
        {
            var retVal = base.CreateDocumentDataTransferredFromBusinessPartner();

            retVal.SymVar = Data.SymVar;
            return retVal;
        }

        /// <summary>
        /// The variable symbol is set from the document number only after the base defaults have
        /// run, so it uses the number they left in Data.
        /// </summary>
        public override async Task SetDefaultValues()
        {
            await base.SetDefaultValues();
            
            Mvx.IoCProvider.Resolve<EntityService.IDocumentWithLiquidationService<TDocument, TLiquidation>>()
                .SetVariableSymbolFromDocumentNumber(Data);
        }

        /// <summary>
        /// A pending DateDue error is cleared as soon as the new value passes validation for that
        /// property alone, and Errors is re-raised for the view. Errors for other properties are
        /// left to the base.
        /// </summary>
        protected override void _data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base._data_PropertyChanged(sender, e);

            if (e.PropertyName.Equals(nameof(Data.DateDue)))
            {
                if (Errors.ContainsKey(nameof(Data.DateDue)))
                {
                    if (System.ComponentModel.DataAnnotations.Validator.TryValidateProperty(Data.DateDue,
                        new System.ComponentModel.DataAnnotations.ValidationContext(Data){MemberName = nameof(Data.DateDue)},
                        new List<System.ComponentModel.DataAnnotations.ValidationResult>()))
                    {
                        Errors.Remove(nameof(Data.DateDue));
                        RaisePropertyChanged(nameof(Errors));
                    }
                }
            }
        }

        /// <summary>
        /// logic for deciding what kind of print is used for document, e.g. automatic print or manual print
        /// </summary>
        protected override async Task<Core.DataTypes.DocumentPrintProcessingResult<TDocument>> ProcessPrint(TDocument document)
        {
            // When device settings allow automatic printing, the document goes to
            // MPohodaPrintHelper. Otherwise the base print flow runs.
            var printResult = App.Session.DeviceSettings.IsAutomaticPrintAllowed
                ? await Print.MPohodaPrintHelper.PrintDocument<TDocument>(document)
                : await base.ProcessPrint(document);

            return printResult;
        }

        /// <summary>
        /// The liquidation list is not in ChildViewModels, so it is disposed here explicitly before
        /// the base cleanup.
        /// </summary>
        protected override void OnDisposed()
        {
            LiquidationsChildViewModel?.Dispose();
            base.OnDisposed();
        }

        /// <summary>
        /// Updates both liquidation flags from the liquidation service. A null Data leaves them
        /// unchanged. Cancellation exceptions are swallowed, so the flags keep their previous
        /// values.
        /// </summary>
        protected override async Task CheckLiquidation(CancellationToken token)
        {
            if (Data == null)
            {
                return;
            }

            try
            {
                var statusInfo = await GetDocumentLiquidationStatusInfoAsync();
                HasLiquidation = statusInfo.HasLiquidation;
                HasCashTransactionLiquidation = statusInfo.HasCashTransactionLiquidation;
            }
            catch (TaskCanceledException)
            {
                // ignore
            }
            catch (OperationCanceledException)
            {
                // ignore
            }
        }

        /// <summary>
        /// The payment type is read from the payment child view model's current selection.
        /// </summary>
        protected override DataModels.PaymentType GetSelectedPaymentType()
        {
            return PaymentViewModel.SelectedPaymentType;
        }
    }
}
