/*
 * Drives the screen for one sale voucher, a receipt that can also be a cash withdrawal or deposit,
 * on top of the generic accountable-document view model. Payments arrive as messenger messages
 * from the payment detail screen. Each one is merged into Data.SaleVoucherPayments, which triggers
 * a recalculation and may top up a payment so it covers the document total. Payments in Waiting
 * status are sent one by one to a payment terminal, and the document is synced with the API after
 * each one. On save, the payment sum is checked against the total, and the user is asked to
 * confirm sending to the terminal or to pay the rest in cash. The IsFullPaymentAllowed flag is
 * shared between these paths and decides when an automatic top-up of the payment amount may run.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.DataTypes.Enums;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.PaymentTerminals;
using Pohoda.Core.Print;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.Util;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Terminals.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Pohoda.Core.Logging;
using Pohoda.Core.ViewModels.Documents.DocumentPickers;
using System.Globalization;
using Pohoda.Core.Converters;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    /// <summary>
    /// Binds the generic document base to the sale voucher model, its item type, numerical series,
    /// factory and item view model. Adds child view models for payments and, when the fiscal module
    /// is present, for eKasa.
    /// </summary>
    public class SaleVoucherViewModel :
        AccountableDocumentViewModelBase<DataModels.Documents.SaleVoucher,
            DataModels.DocumentItems.SaleVoucherItem,
            SaleVoucherViewModel,
            SaleVoucherNumericalSerie,
            SaleVoucherFactory,
            SaleVoucherItemViewModel>
    {
        /// <summary>
        /// Kept so that the payment message subscription stays alive and is created only once;
        /// UnsubscribeMessageHandlers disposes it and resets it to null.
        /// </summary>
        private MvxSubscriptionToken onSaleVoucherPaymentCreateOrChangedSubscriptionToken;

        private SaleVoucherService saleVoucherService;
        private SaleVoucherViewModelService saleVoucherViewModelService;
        private PaymentTerminalService paymentTerminalService;

        /// <summary>
        /// Set when the user agrees to save before adding another payment while earlier payments
        /// still wait for the terminal. SendSaleVoucherPaymentsToPaymentTerminal clears it after a
        /// successful run and then opens the payment detail.
        /// </summary>
        private bool addNewSaleVoucherPaymentAfterSaveDocument;

        #region ViewModels

        public SaleVoucherPaymentListChildViewModel PaymentListViewModel { get; protected set; }
        public SaleVoucherEkasaChildViewModel SaleVoucherEkasaViewModel { get; protected set; }
        /// <summary>
        /// Services are resolved from the IoC container on first access and cached in their backing
        /// fields.
        /// </summary>
        public SaleVoucherService SaleVoucherService => saleVoucherService ?? (saleVoucherService = Mvx.IoCProvider.Resolve<SaleVoucherService>());
        public SaleVoucherViewModelService SaleVoucherViewModelService => saleVoucherViewModelService ?? (saleVoucherViewModelService = Mvx.IoCProvider.Resolve<SaleVoucherViewModelService>());
        public PaymentTerminalService PaymentTerminalService => paymentTerminalService ?? (paymentTerminalService = Mvx.IoCProvider.Resolve<PaymentTerminalService>());
        #endregion

        public override string Title => SharedStrings.SaleVoucher;

        /// <summary>
        /// Falls back to false while no document is loaded.
        /// </summary>
        public override bool IsDeletable => Data?.IsDeletable ?? false;

        public bool IsPrintedOnEkasaPrinter => Data?.Ekasa.IsPrinted() ?? false;

        /// <summary>
        /// Allow editing any item data until it was printed on an EKasa printer
        /// </summary>
        public override bool CanEditDocumentItemAnyData => base.CanEditDocumentItemAnyData && !IsPrintedOnEkasaPrinter;

        /// <summary>
        /// Counts as a sale voucher while Data is null, so BeforeSave and other checks treat an
        /// unloaded document like the default type.
        /// </summary>
        public bool IsSaleVoucher => Data == null || Data.SaleVoucherType == SaleVoucherType.SaleVoucher;

        /// <summary>
        /// Also true while Data is null, which blocks editing significant item data until a
        /// document is loaded.
        /// </summary>
        public bool IsSaleVoucherRefunded => Data == null || Data.RefundDocumentType.In(RefundDocumentTypeEnum.RefundedByRefundDocument,
                                                                                        RefundDocumentTypeEnum.RefundedByCreditNote);

        #region Bindable Properties

        public override bool CanEditDocumentItemSignificantData => base.CanEditDocumentItemSignificantData && !IsSaleVoucherRefunded;

        /// <summary>
        /// When false, UpdateSaleVoucherPaymentReceivedAmount does nothing, so recalculations
        /// cannot overwrite payment amounts the user just entered.
        /// HandleSaleVoucherPaymentCreateOrChange clears it while it works, and
        /// DoWithIsFullPaymentAllowedEnabled raises it for the length of a using block.
        /// </summary>
        public bool IsFullPaymentAllowed { get; set; } = true;

        /// <summary>
        /// Records whether the type before the last change was neither Withdrawal nor Deposit.
        /// Changing from Deposit to SaleVoucher, for example, leaves it false.
        /// </summary>
        public bool PreviousIsSaleVoucher = true;

        private SaleVoucherType saleVoucherType = SaleVoucherType.SaleVoucher;

        public SaleVoucherType SaleVoucherType
        {
            get => saleVoucherType;
            // The setter writes through to Data, so Data must already be loaded before a new type
            // is assigned. Assigning the current value returns early and raises no notification.
            set
            {
                if (saleVoucherType == value)
                {
                    return;
                }

                PreviousIsSaleVoucher = saleVoucherType.NotIn(SaleVoucherType.Withdrawal,
                                                              SaleVoucherType.Deposit);

                saleVoucherType = value;
                Data.SaleVoucherType = value;
                RaisePropertyChanged(nameof(SaleVoucherType));
            }
        }

        public ICommand AddSaleVoucherPaymentCommand
        {
            get
            {
                // A new command is built on every read of the property. It only opens the payment
                // detail once CanAddNewSaleVoucherPayment allows it.
                return new MvxCommand(async () =>
                {
                    if (Data == null)
                    {
                        return;
                    }

                    if (!await CanAddNewSaleVoucherPayment())
                    {
                        return;
                    }

                    NavigateToSaleVoucherPaymentDetailViewModel();
                });
            }
        }

        public ICommand AddReceivedOrderCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (Data == null)
                    {
                        return;
                    }

                    // Picking received orders needs the server, so the picker is not opened
                    // offline.
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await UserInteractionService.ShowMessageAsync(SharedStrings.ForOrdersTransferYouNeedInternetConnection);
                        return;
                    }

                    // Passes the target document to the picker through the static cache, together
                    // with the distinct received-order item guids that its items already
                    // reference, so those can be recognised in the picker.
                    NavigationStaticCache.CachedObject = new DataModels.DocumentWithLinkedDocumentIds<DataModels.Documents.SaleVoucher, DataModels.DocumentItems.SaleVoucherItem>()
                    {
                        TargetDocument = Data,
                        LinkedDocumentItemIds = Data.Items.Where(x => x.ReceivedOrderItemGuid != null)
                                                    .Select(x => x.ReceivedOrderItemGuid.Value).Distinct()
                    };

                    // Restricts the picker to the document's business partner and to the session's
                    // home currency.
                    var parameters = new NavigationParentItemDetail
                    {
                        BusinessPartnerGuid = Data.BusinessPartnerGuid,
                        CurrencyGuid = App.Session.HomeCurrency.Guid
                    };

                    this.NavigateTo<ReceivedOrderIntoSaleVoucherPickerViewModel>(parameters);

                });
            }
        }

        /// <summary>
        /// A null SaleVoucherPayment in the cached transfer data tells the detail screen that a new
        /// payment is being created for this voucher.
        /// </summary>
        private void NavigateToSaleVoucherPaymentDetailViewModel()
        {
            NavigationStaticCache.CachedObject = new SaleVoucherPaymentDetailTransferData()

            {
                SaleVoucher = Data,
                SaleVoucherPayment = null,
            };

            DocumentItemViewModelInitParam parameters = new DocumentItemViewModelInitParam()
            {
                ParentGuid = Data.Guid,
                IsInEditMode = IsInEditMode,
                IsEditable = true
            };

            NavigateTo<SaleVoucherPaymentViewModel, DocumentItemViewModelInitParam>(parameters);
        }

        /// <summary>
        /// Returns true only when a payment type is still free and no payment is waiting for the
        /// terminal.
        /// </summary>
        private async Task<bool> CanAddNewSaleVoucherPayment()
        {
            // LoadPaymentTypes yields the types still usable on this document; an empty result
            // means every type is already taken.
            var paymentTypes = SaleVoucherViewModelService.LoadPaymentTypes(Data);
            if (!paymentTypes.Any())
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.AllPaymentTypesAreAlreadyUsedOnSaleVoucher);
                return false;
            }

            // Payments in Waiting status have not yet been sent to the terminal.
            int countOfUnSentPayment = Data.SaleVoucherPayments.Count(x => x.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Waiting));
            if (countOfUnSentPayment == 0)
            {
                return true;
            }

            // If earlier payments are still waiting, the user may save first. Saving marks the
            // document changed and sets the flag so that the payment detail opens after the
            // terminal run. The method returns false in both answers, so the command never
            // navigates directly in this case.
            if (await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.AddPayment, string.Format(SharedStrings.PaymentTerminalQuestionWhenHasSomeUnsentPayment, countOfUnSentPayment)))
            {
                WasChanged = true;
                addNewSaleVoucherPaymentAfterSaveDocument = true;
                await SaveDocumentWithoutToggleEditMode();
            }
            return false;
        }

        /// <summary>
        /// Runs from the messenger; handling is deferred until the view has appeared, so the list
        /// and the edit mode are ready.
        /// </summary>
        private async void OnSaleVoucherPaymentCreateOrChanged(MultiPickerMessage<SaleVoucherPayment> message)
        {
            await RegisterEventForProcessingAfterViewAppeared(() => HandleSaleVoucherPaymentCreateOrChange(message));
        }

        /// <summary>
        /// Merges a created or edited payment into the document, recalculates totals and, when any
        /// payment is still Waiting, saves so that it reaches the terminal.
        /// </summary>
        private async Task HandleSaleVoucherPaymentCreateOrChange(MultiPickerMessage<SaleVoucherPayment> multiPickerMessage)
        {
            try
            {
                // Ignores messages for other documents, messages without items, and documents
                // without a payment list.
                if (multiPickerMessage?.Items == null || multiPickerMessage.ParentGuid != Data.Guid || Data.SaleVoucherPayments == null)
                {
                    return;
                }

                // Blocks automatic top-ups while the recalculations below raise TotalPriceWithVAT
                // changes; the flag is raised again at the end of the successful path.
                IsFullPaymentAllowed = false;

                // Executing the main action on a read-only document switches it into edit mode
                // before the payment list is changed.
                if (!IsInEditMode)
                {
                    MainFabCommand.Execute(null);
                }

                // An edited payment travels through the static cache and replaces the entry at the
                // message's position. The cache is cleared so a later screen cannot pick the
                // object up again.
                if (multiPickerMessage.FromStaticCache)
                {
                    Data.SaleVoucherPayments[multiPickerMessage.Position] = NavigationStaticCache.CachedObject as SaleVoucherPayment;
                    NavigationStaticCache.CachedObject = null;

                    PaymentListViewModel.ChangeDocumentItemFromCache(Data.SaleVoucherPayments[multiPickerMessage.Position],
                                                                     multiPickerMessage.Position);
                    NavigationStaticCache.CachedObject = null;
                }
                else
                {
                    SaleVoucherPayment saleVoucherPayment = multiPickerMessage.Items.First();

                    if (saleVoucherPayment == null)
                    {
                        return;
                    }

                    // A payment whose guid is already in the list replaces that entry. An empty
                    // guid or an unknown one is appended as a new payment.
                    int position = Data.SaleVoucherPayments.FindIndex(x => x.Guid == saleVoucherPayment.Guid);
                    if (position > -1 && saleVoucherPayment.Guid != Guid.Empty)
                    {
                        Data.SaleVoucherPayments[position] = saleVoucherPayment;
                    }
                    else
                    {
                        Data.SaleVoucherPayments.Add(saleVoucherPayment);
                    }

                    // The list update happens with recapitulation calculation suppressed, so the
                    // single recalculation below runs once the payment is in place.
                    using (DoWithRecapitulationCalculationSuppressed())
                    {
                        PaymentListViewModel.UpdateSaleVoucherPaymentInList(saleVoucherPayment);
                    }

                    // Runs only for the newly received payment, after it is already in the list.
                    UpdateDocumentRoundingForFirstCashPaymentType(saleVoucherPayment);
                }

                PaymentListViewModel.UpdateTotalReceivedAndReturnedAmount();
                // Recalculation with reason PaymentsChanged lets
                // UpdateSaleVoucherPaymentReceivedAmount act even when there are several payments.
                RecalculateDocumentItemsAndRecapitulation(calculationReason: DocumentCalculationReason.PaymentsChanged);
                // Runs after the recalculation, so RoundingAmount reflects the payment just added.
                CompleteTotalPaymentWhenDiffersOnlyByRounding();

                if (HasUnsentPaymentToPaymentTerminal(Data.SaleVoucherPayments))
                {
                    await SaveDocumentWithoutToggleEditMode();
                }

                IsFullPaymentAllowed = true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown as a generic payment edit error.
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, "SaleVoucherViewModel_HandleSaleVoucherPaymentCreateOrChange_error"));
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.SaleVoucherPaymentEditError);
            }
        }

        /// <summary>
        /// For the Slovak locale, adding the first cash payment switches document rounding to
        /// Math5Cent when the rounding provider allows that type for this document.
        /// </summary>
        private void UpdateDocumentRoundingForFirstCashPaymentType(SaleVoucherPayment newSaleVoucherPayment)
        {
            // Skips non-Slovak locales, non-cash payments, and documents that already use
            // Math5Cent.
            bool mustAddCashRounding = ApplicationLocale.IsSlovak &&
                newSaleVoucherPayment.HasCashPaymentType() &&
                Data.RoundingDocument != (int)Velsara.Calculations.Rounding.Enums.SupportedDocumentRoundingTypeEnum.Math5Cent;
            if (!mustAddCashRounding)
            {
                return;
            }

            // Only the first cash payment triggers the change; the new payment itself is excluded
            // by guid, so an edited cash payment does not count as an existing one.
            bool isSomeCashPaymentInSaleVoucherPayment = Data.SaleVoucherPayments.Where(i => i.Guid != newSaleVoucherPayment.Guid).IsAnySaleVoucherPaymentCashPaymentType();
            if (isSomeCashPaymentInSaleVoucherPayment)
            {
                return;
            }

            if (Mvx.IoCProvider.Resolve<IDocumentRoundingInfoByDocumentProvider<DataModels.Documents.SaleVoucher,
                                       SaleVoucherItem>>().CanUseDocumentRoundingType(Data, Velsara.Calculations.Rounding.Enums.SupportedDocumentRoundingTypeEnum.Math5Cent))
            {
                Data.RoundingDocument = (int)Velsara.Calculations.Rounding.Enums.SupportedDocumentRoundingTypeEnum.Math5Cent;
            }
        }

        /// <summary>
        /// If the payments miss the total by exactly the rounding amount, the last payment is
        /// topped up to the total. Example: total 10.02, payments summing to 10.00 and a
        /// RoundingAmount of 0.02 give a difference of 0.02, so the top-up runs; a difference of
        /// 0.05 would return.
        /// </summary>
        private void CompleteTotalPaymentWhenDiffersOnlyByRounding()
        {
            if (Data.SaleVoucherPayments.IsNullOrEmpty())
            {
                return;
            }

            decimal totalReceivedAmountInPayment = Data.SaleVoucherPayments.Sum(p => p.ReceivedAmountInHomeCurrency);

            if (Data.TotalPriceWithVAT - totalReceivedAmountInPayment != Data.RoundingAmount)
            {
                return;
            }

            // Forces IsFullPaymentAllowed on, because the caller has just cleared it, and the
            // update would otherwise return without changing anything.
            using (DoWithIsFullPaymentAllowedEnabled())
            {
                UpdateSaleVoucherPaymentReceivedAmount(DocumentCalculationReason.PaymentsChanged);
            }
        }

        /// <summary>
        /// Sets IsFullPaymentAllowed to true and returns a handler that restores the earlier value
        /// when the using block ends, so nested callers get back the state they had.
        /// </summary>
        private UsingBlockExecutionHandler DoWithIsFullPaymentAllowedEnabled()
        {
            // what was IsFullPaymentAllowed at the beginning (before using block)?
            bool origIsFullPaymentAllowed = IsFullPaymentAllowed;
            IsFullPaymentAllowed = true;

            return new UsingBlockExecutionHandler(() =>
            {
                // reset the original value at the end (after using block)
                IsFullPaymentAllowed = origIsFullPaymentAllowed;
            });
        }

        public void OnSaleVoucherPaymentDeleted(SaleVoucherPayment item)
        {
        }

        #endregion

        /// <summary>
        /// Withdrawals and deposits carry no partner, items, selling price type or order data, so
        /// all of these are cleared before saving. Sale vouchers keep everything.
        /// </summary>
        protected override async Task<CommonOperationResult> BeforeSave()
        {
            await base.BeforeSave();

            if (IsSaleVoucher)
            {
                return CommonOperationResult.Ok();
            }

            ClearBusinessPartnerInfo();
            Data.Items = new List<SaleVoucherItem>();
            ItemsViewModel.SellingPricePicker.Clear();
            Data.SellingPriceType = null;
            Data.DateOrder = null;
            Data.NumberOrder = null;

            return CommonOperationResult.Ok();
        }

        /// <summary>
        /// Reacts to model changes. A new total may top up the single payment, and a type change
        /// rebuilds the document for the new type.
        /// </summary>
        protected override async void _data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base._data_PropertyChanged(sender, e);

            if (Data != null && e.PropertyName.Equals(nameof(DataModels.Documents.SaleVoucher.TotalPriceWithVAT)))
            {
                UpdateSaleVoucherPaymentReceivedAmount(DocumentCalculationReason.Unspecified);
            }

            // A type change empties the items and prices, recalculates, resets the rounding for
            // the new type, and reloads the numerical series that matches it.
            if (e.PropertyName.Equals(nameof(SaleVoucherType)))
            {
                if (Data != null)
                {
                    Data.Items = new List<SaleVoucherItem>();
                }

                ClearDocumentPrices();
                RecalculateDocumentItemsAndRecapitulation();
                UpdateSaleVoucherPaymentReceivedAmount(DocumentCalculationReason.Unspecified);
                UpdateSaleVoucherRoundingOnSaleVoucherTypeChange();

                ActualNumericalSerie = null;

                // Cancels any series load still running for the previous type, so it cannot
                // overwrite ActualNumericalSerie after the new load.
                NumericalSerieTokenSource?.Cancel();
                NumericalSerieTokenSource = new CancellationTokenSource();
                await LoadNumericalSerie(NumericalSerieTokenSource.Token);

                // IsSaleVoucher depends on Data.SaleVoucherType, so bindings are told it changed.
                await RaisePropertyChanged(nameof(IsSaleVoucher));
            }
        }

        /// <summary>
        /// Adds checks after the base validation. The user may refuse to send waiting payments to
        /// the terminal, and a payment sum that differs from the total may be completed
        /// automatically or by paying the rest in cash.
        /// </summary>
        protected override async Task<bool> ValidateEntity(List<ValidationResult> results)
        {
            if (!await base.ValidateEntity(results))
            {
                return false;
            }

            // Returning false here cancels the save when the user declines the terminal
            // confirmation.
            if (await UserDoesNotWantSendToPaymentTerminal(Data))
            {
                return false;
            }

            // The sum check is applied only when every payment is marked DoNotSend, which includes
            // a document with no payments at all. Documents with terminal payments pass even with
            // a differing sum.
            if (Data.GetPaymentSum() != Data.TotalPriceWithVAT)
            {
                if (!Data.SaleVoucherPayments.Any(x => x.PaymentTerminalStatus != PaymentTerminalStatusEnum.DoNotSend))
                {
                    // jsme v situaci, kdy je jen tato platba a je neúplná a může se doplatit automaticky nebo se nemá doplácet automaticky (Ticket restaurant)
                    if (Data.SaleVoucherPayments != null && Data.SaleVoucherPayments.Count == 1 && Data.SaleVoucherPayments[0].PaymentTerminalStatus.NotIn(PaymentTerminalStatusEnum.IsSent, PaymentTerminalStatusEnum.BySaleVoucherPaymentAmount)
                        && Data.SaleVoucherPayments[0].GetPaymentType().GeneralPaymentTypeCode.NotIn(GeneralPaymentTypeCodeEnum.TypesForTicket))
                    {
                        // The single payment is set to the full total both in its own currency and
                        // in the home currency, and validation passes without asking the user.
                        Data.SaleVoucherPayments[0].ReceivedAmount = Data.TotalPriceWithVAT;
                        Data.SaleVoucherPayments[0].ReceivedAmountInHomeCurrency = Data.TotalPriceWithVAT;
                        return true;
                    }

                    // Pay completes the rest through CompleteTotalPayment and lets validation
                    // pass. Cancel stops the save.
                    DialogChoice payChoice = new DialogChoice()
                    {
                        ButtonText = SharedStrings.ButtonPay,
                        ButtonAction = new System.Action(CompleteTotalPayment),
                    };

                    DialogChoice cancelChoice = new DialogChoice()
                    {
                        ButtonText = SharedStrings.Cancel,
                    };

                    bool paymentSkip = await UserInteractionService.ShowDecisionDialogAsync(SharedStrings.SaveTheDocument, SharedStrings.TheAmountPaidIsLessThanTheTotalAmountOfTheDocumentWouldYouLikeToPayTheRemainingAmountInCash, cancelChoice, payChoice) == cancelChoice;

                    if (paymentSkip)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Covers the remaining amount with cash. Example: total 50 with 30 already paid gives a
        /// rest of 20, which is added to the first existing cash payment or put into a new one.
        /// </summary>
        private void CompleteTotalPayment()
        {
            decimal rest = Data.TotalPriceWithVAT - Data.GetPaymentSum();
            SaleVoucherPayment cashPayment = Data.SaleVoucherPayments?.FirstOrDefault(x => x.GetPaymentType().GeneralPaymentTypeCode == "cash");
            if (cashPayment == null)
            {
                // A new cash payment is never sent to the terminal, is ordered after the existing
                // payments, and takes the first session payment type with the cash code.
                cashPayment = new SaleVoucherPaymentFactory().Instantiate(Data.Guid);
                cashPayment.PaymentTerminalStatus = PaymentTerminalStatusEnum.DoNotSend;
                cashPayment.Order = Data.SaleVoucherPayments == null ? 1 : Data.SaleVoucherPayments.Count + 1;
                cashPayment.PaymentTypeGuid = App.Session.PaymentTypes.FirstOrDefault(x => x.GeneralPaymentTypeCode == "cash")?.Guid;
                cashPayment.ReceivedAmount = rest;
                cashPayment.ReceivedAmountInHomeCurrency = rest;
                if (Data.SaleVoucherPayments == null)
                {
                    Data.SaleVoucherPayments = new List<SaleVoucherPayment>();
                }
                Data.SaleVoucherPayments.Add(cashPayment);
            }
            else
            {
                cashPayment.ReceivedAmount += rest;
                cashPayment.ReceivedAmountInHomeCurrency += rest;
            }
        }

        /// <summary>
        /// With the fiscal module, printing is delegated entirely to the eKasa service. Otherwise
        /// waiting payments go to the terminal first, and the receipt is printed only if automatic
        /// printing is on.
        /// </summary>
        protected override async Task<DocumentPrintProcessingResult<DataModels.Documents.SaleVoucher>> ProcessPrint(DataModels.Documents.SaleVoucher document)
        {
            BeforeSave();
            if (AppFeatureDetection.IsFiscalModuleSupported)
            {
                DocumentPrintProcessingResult<DataModels.Documents.SaleVoucher> result = await Mvx.IoCProvider.Resolve<IEkasaViewModelService>().PrintFiscalDocumentAutomatically(document);

                if (document.Ekasa != null)
                {
                    // Raising Status lets bindings on the eKasa child refresh after the fiscal
                    // print.
                    await document.Ekasa.RaisePropertyChanged(nameof(DataModels.Documents.SaleVoucherEkasa.Status));
                }

                return result;
            }

            // When the numerical series is not online, the document is first sent to the API
            // before the terminal is used.
            await SendSaleVoucherPaymentsToPaymentTerminal(document, !ActualNumericalSerie.IsOnline);

            if (!App.Session.DeviceSettings.IsAutomaticPrintAllowed)
            {
                return DocumentPrintProcessingResult
                    .UpdatedAndIsOk(document);
            }

            using (DoWithProgressIndicator(SharedStrings.ReceiptPrintingInProgress))
            {
                try
                {
                    var printResult = await MPohodaPrintHelper.PrintDocument(document);
                    // The print result is written back to the stored document; a print failure is
                    // only shown to the user and the method still reports success.
                    await Mvx.IoCProvider.Resolve<IDocumentViewModelService<DataModels.Documents.SaleVoucher>>().SyncEntityAfterPrint(document, printResult);
                }
                catch (Exception ex)
                {
                    await UserInteractionService.ShowAlertAsync(ex.Message);
                }
            }

            return DocumentPrintProcessingResult
                .UpdatedAndIsOk(document);
        }

        /// <summary>
        /// Translates print errors into operation results. An item without a name switches to tab 2
        /// and returns an error message. Error types not listed pass the original result through
        /// unchanged.
        /// </summary>
        protected override CommonOperationResult ProcessDocumentPrintProcessingResult(DocumentPrintProcessingResult<DataModels.Documents.SaleVoucher> documentPrintProcessingResult)
        {
            switch (documentPrintProcessingResult.PrintErrorType)
            {
                case PrintErrorTypeEnum.None:
                    documentPrintProcessingResult.IsOk = true;
                    return documentPrintProcessingResult;
                case PrintErrorTypeEnum.DocumentItemHasEmptyName:
                    ActivateTab(2);
                    return CommonOperationResult.Error(SharedStrings.DocumentItemDoesNotHaveNameSpecified);
            }
            return documentPrintProcessingResult;
        }

        /// <summary>
        /// After the document is updated, waiting payments go to the terminal, with a prior API
        /// send only when the document has not been sent yet.
        /// </summary>
        protected override async Task<CommonOperationResult> ProcessSaleRegistrationAfterUpdatedDocument(bool isSentToApi)
        {
            return await SendSaleVoucherPaymentsToPaymentTerminal(Data, !isSentToApi);
        }

        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new SaleVoucherHeaderChildViewModel();
            DetailViewModel = new SaleVoucherDetailChildViewModel();
            // The eKasa child exists only with the fiscal module, which is why it is accessed
            // null-conditionally elsewhere.
            if (AppFeatureDetection.IsFiscalModuleSupported)
            {
                SaleVoucherEkasaViewModel = new SaleVoucherEkasaChildViewModel();
            }

            NoteViewModel = new SaleVoucherNoteChildViewModel();
            ItemsViewModel = new SaleVoucherItemListChildViewModel();
            PaymentListViewModel = new SaleVoucherPaymentListChildViewModel();
            VatViewModel = new SaleVoucherVatChildViewModel();
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // When a new document is loaded, the view model's type is synced from it. The setter
            // returns early if the type is unchanged, so no type-change reset is triggered by
            // loading.
            if (args.PropertyName.Equals(nameof(Data)))
            {
                SaleVoucherType = Data.SaleVoucherType;

                RaisePropertyChanged(nameof(IsSaleVoucher));
                RaisePropertyChanged(nameof(IsSaleVoucherRefunded));
            }

            // Every property change is forwarded to the payment and eKasa children; both may still
            // be null before the children are created.
            PaymentListViewModel?.OnParentViewModelPropertyChanged(args);
            SaleVoucherEkasaViewModel?.OnParentViewModelPropertyChanged(args);
        }

        protected override void NotifyChildren(AppMessages.ParentDataObjectChanged message)
        {
            base.NotifyChildren(message);

            PaymentListViewModel?.HandleParentChange(message);
        }

        protected override void NotifyChildrenDataProperty(AppMessages.ParentDataChanged message)
        {
            base.NotifyChildrenDataProperty(message);

            PaymentListViewModel?.HandleDataChange(message);
        }

        protected override async Task LoadDataAsync(CancellationToken token)
        {
            await base.LoadDataAsync(token);

            // For refunded vouchers, each item gets its refunded quantity from the item service.
            // The items are queried one after another.
            if (IsSaleVoucherRefunded)
            {
                var saleVoucherItemService = Mvx.IoCProvider.Resolve<SaleVoucherItemService>();
                foreach (var item in Data.Items)
                {
                    item.RefundedQuantity = await GetRefundedQuantity(item.Guid, saleVoucherItemService);
                }
            }
        }

        private async Task<decimal> GetRefundedQuantity(Guid id, SaleVoucherItemService saleVoucherItemService)
        {
            return await saleVoucherItemService
                .GetRefundedQuantityAsync(id);
        }

        protected override async Task LoadAdditionalChildViewModelData()
        {
            // Payment list data loads before the base children.
            await PaymentListViewModel.LoadAdditionalData();
            await base.LoadAdditionalChildViewModelData();
        }

        /// <summary>
        /// Leaving edit mode always goes through the base. Entering it goes through only when the
        /// terminal status check for online series returns true; otherwise the method returns and
        /// the document stays read-only.
        /// </summary>
        protected override async Task ToggleEditMode()
        {
            bool toEditMode = !IsInEditMode;
            if (toEditMode)
            {
                toEditMode = !await SaleVoucherViewModelService.CheckTerminalStatusByApiIfOnlineNumericalSeries(Data, ItemActionEnum.CHANGE);
            }
            if (toEditMode)
            {
                return;
            }
            await base.ToggleEditMode();
        }

        /// <summary>
        /// Returns the first payment's type guid, which may itself be null. When Data is null or
        /// has no payments, it returns Guid.Empty rather than null.
        /// </summary>
        protected override Guid? GetPaymentTypeGuid()
        {
            Guid? result = Guid.Empty;

            if (Data?.SaleVoucherPayments.FirstOrDefault() is SaleVoucherPayment saleVoucherPayment)
            {
                result = saleVoucherPayment.PaymentTypeGuid;
            }

            return result;
        }

        /// <summary>
        /// Items that both carry eKasa data can be grouped only when they share the cancelled
        /// voucher number and the return type. If either item lacks eKasa data, the base decision
        /// stands.
        /// </summary>
        protected override bool CanGroupItems(SaleVoucherItem firstItem, SaleVoucherItem secondItem)
        {
            if (!base.CanGroupItems(firstItem, secondItem))
            {
                return false;
            }

            if (firstItem.ItemEkasa != null && secondItem.ItemEkasa != null)
            {
                if (firstItem.ItemEkasa.CanceledSaleVoucherNumber != secondItem.ItemEkasa.CanceledSaleVoucherNumber
                    ||
                    firstItem.ItemEkasa.ReturnType != secondItem.ItemEkasa.ReturnType)
                {
                    return false;
                }
            }

            return true;
        }


        private void UpdateSaleVoucherRoundingOnSaleVoucherTypeChange()
        {
            // pri prodejce se nastaví stejné jako v nastavení aplikace
            if (SaleVoucherType == SaleVoucherType.SaleVoucher)
            {
                Mvx.IoCProvider.Resolve<SaleVoucherCalculationService>().SetRoundingInfo(Data);
            }
            else
            {
                Data.RoundingDocument = (int)SupportedDocumentRoundingTypeEnum.None;
                Data.RoundingVAT = (int)SupportedVatRoundingTypeEnum.None;
                // pri výdeji a srážce se nastaví na None
            }
        }

        /// <summary>
        /// Tops up the last payment to the document total. This happens only when payments exist,
        /// the amounts differ, IsFullPaymentAllowed is true, and either there is exactly one
        /// payment or the reason is PaymentsChanged. Example: one payment of 80 on a total of 100
        /// with reason Unspecified is recalculated; two payments with reason Unspecified are left
        /// alone.
        /// </summary>
        private void UpdateSaleVoucherPaymentReceivedAmount(DocumentCalculationReason calculationReason = DocumentCalculationReason.Unspecified)
        {
            // pokud není platba nebo je pouze jedna a přijatá platba je různá od sumy dokladu nastavíme platbu na sumu dokladu
            if ((Data?.SaleVoucherPayments == null || Data.SaleVoucherPayments.IsNullOrEmpty())
                || (calculationReason != DocumentCalculationReason.PaymentsChanged
                        && Data.SaleVoucherPayments.Count != 1)
                || Data.SaleVoucherPayments.Sum(p => p.ReceivedAmountInHomeCurrency) == Data.TotalPriceWithVAT
                || !IsFullPaymentAllowed)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<SaleVoucherCalculationService>().CalculateReceivedAmountForSaleVoucherPaymentType(Data, Data.SaleVoucherPayments.Last());
            // Both payments and items are announced as changed so that bindings on the payment
            // list and item list refresh.
            RaisePropertyChanged(nameof(DataModels.Documents.SaleVoucher.SaleVoucherPayments));
            RaisePropertyChanged(nameof(DataModels.Documents.SaleVoucher.Items));

            PaymentListViewModel.UpdateTotalReceivedAndReturnedAmount();
        }

        /// <summary>
        /// Saves through the main action without toggling edit mode. Errors are logged and shown as
        /// a terminal-and-save failure.
        /// </summary>
        private async Task SaveDocumentWithoutToggleEditMode()
        {
            try
            {
                await MainFabActionAsync();
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".SaveDocumentWithoutToggleEditMode"));
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendingPaymentToPaymentTerminal, SharedStrings.ErrorOccurredWhileSendingToTerminalAndSavingDocument);
            }
            finally
            {
                // In both outcomes, a document whose sync status is OK stops being a concept.
                if (Data.SyncStatus.In(ItemSyncStatus.OK))
                {
                    IsConcept = false;
                }
            }
        }

        /// <summary>
        /// Sends each waiting payment with a non-zero amount to the terminal. After each accepted
        /// payment, it syncs the document with the API and reloads it. The first rejected payment,
        /// API failure or exception stops the run.
        /// </summary>
        private async Task<DocumentPrintProcessingResult<DataModels.Documents.SaleVoucher>> SendSaleVoucherPaymentsToPaymentTerminal(DataModels.Documents.SaleVoucher saleVoucher, bool isNeedFirstSendToApi)
        {
            List<SaleVoucherPayment> saleVoucherPayments = saleVoucher.SaleVoucherPayments
                .Where(x => x.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Waiting)).ToList();

            if (!saleVoucherPayments.Any())
            {
                return DocumentPrintProcessingResult.NotUpdatedAndIsOk(saleVoucher);
            }

            try
            {
                // When the document must reach the API first, the server copy is stored and
                // reloaded, and the waiting payments are taken again from the reloaded Data.
                if (isNeedFirstSendToApi)
                {
                    ApiResponse<DataModels.Documents.SaleVoucher> response = await SyncManager.SendEntityToApi(saleVoucher);
                    if (!response.IsSuccess)
                    {
                        await UserInteractionService.ShowAlertAsync(SharedStrings.FailedToSendDocument);
                        return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                    }

                    await SaleVoucherService.InsertOrUpdateDocumentAsync(response.Data);
                    Data = await SaleVoucherService.GetEntityWithChildrenAsync(response.Data.Guid);

                    saleVoucherPayments = Data.SaleVoucherPayments.Where(x => x.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Waiting)).ToList();
                }

                foreach (SaleVoucherPayment saleVoucherPayment in saleVoucherPayments)
                {
                    // Zero-amount payments are skipped and keep their Waiting status.
                    if (saleVoucherPayment.ReceivedAmountInHomeCurrency == decimal.Zero)
                    {
                        continue;
                    }

                    DocumentPrintProcessingResult<DataModels.Documents.SaleVoucher> printResult =
                        await SendSaleVoucherPaymentsToPaymentTerminalAndSetResult(saleVoucher, saleVoucherPayment);

                    if (!printResult.IsOk)
                    {
                        return printResult;
                    }

                    // Each terminal result is synced right away, so a payment already charged is
                    // recorded even if a later one fails.
                    ApiResponse<DataModels.Documents.SaleVoucher> response = await SyncManager.SendEntityToApi(Data);
                    if (!response.IsSuccess)
                    {
                        await UserInteractionService.ShowAlertAsync(SharedStrings.FailedToSendDocument);
                        return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                    }

                    await SaleVoucherService.InsertOrUpdateDocumentAsync(response.Data);
                    // Data is replaced after each payment, so later loop items may belong to an
                    // earlier snapshot. This is why the result is matched back by guid in
                    // SendSaleVoucherPaymentsToPaymentTerminalAndSetResult.
                    Data = await SaleVoucherService.GetEntityWithChildrenAsync(response.Data.Guid);
                }
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".SendSaleVoucherPaymentsToPaymentTerminal"));
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendingPaymentToPaymentTerminal, SharedStrings.ErrorOccurredWhileSendingToTerminalAndSavingDocument);
                return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
            }

            // Reached only after a run without errors; opens the payment detail that
            // CanAddNewSaleVoucherPayment postponed.
            if (addNewSaleVoucherPaymentAfterSaveDocument)
            {
                addNewSaleVoucherPaymentAfterSaveDocument = false;
                NavigateToSaleVoucherPaymentDetailViewModel();
            }

            return DocumentPrintProcessingResult.UpdatedAndIsOk(saleVoucher);

        }

        /// <summary>
        /// Sends one payment to the terminal under a progress indicator, using the document number.
        /// The resulting status and variable symbol are then copied onto the matching payment in
        /// the current Data.
        /// </summary>
        private async Task<DocumentPrintProcessingResult<DataModels.Documents.SaleVoucher>> SendSaleVoucherPaymentsToPaymentTerminalAndSetResult(DataModels.Documents.SaleVoucher saleVoucher,
            SaleVoucherPayment saleVoucherPayment)
        {
            var result = CommonOperationResult.Ok();

            using (DoWithProgressIndicator(SharedStrings.SendingPaymentToPaymentTerminal))
            {
                result = await PaymentTerminalService.SendSaleVoucherPaymentToPaymentTerminal(saleVoucherPayment, saleVoucher.DocumentNumber);
            }

            // The payment sent may be an object from an earlier snapshot, so the instance that
            // will be synced is found by guid.
            var dataSaleVoucherPayment = Data.SaleVoucherPayments.FirstOrDefault(x => x.Guid == saleVoucherPayment.Guid);
            if (dataSaleVoucherPayment == null)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Data.SaleVoucherPayments does not include the expected payment.", GetType().Name + ".SendSaleVoucherPaymentsToPaymentTerminal"));
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendingPaymentToPaymentTerminal, SharedStrings.ErrorOccurredWhileSendingToTerminalAndSavingDocument);
                return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
            }

            // complete the state of the business model from temporary saleVoucherPayment to dataSaleVoucherPayment
            dataSaleVoucherPayment.PaymentTerminalStatus = saleVoucherPayment.PaymentTerminalStatus;
            // The status is copied even when the terminal rejects the payment, so the rejection is
            // stored with the document.
            dataSaleVoucherPayment.VariableSymbol = saleVoucherPayment.VariableSymbol;

            if (!result.IsOk)
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendingPaymentToPaymentTerminal, result.Message);
                // A rejection is reported as updated but not OK, with PaymentNotAccepted as the
                // error type.
                return DocumentPrintProcessingResult.UpdatedAndIsNotOk(saleVoucher, PrintErrorTypeEnum.PaymentNotAccepted);
            }

            return DocumentPrintProcessingResult.NotUpdatedAndIsOk(saleVoucher);
        }

        private bool HasUnsentPaymentToPaymentTerminal(List<SaleVoucherPayment> saleVoucherPayments)
        {
            return saleVoucherPayments.Any(x => x.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Waiting));
        }

        /// <summary>
        /// Only a document with exactly one payment has its terminal status adjusted to the chosen
        /// payment type and centre.
        /// </summary>
        public async void UpdatePaymentTerminalStatusByPaymentType(Guid? selectedPaymentTypeId, Guid? selectedCentreId)
        {
            if (Data?.SaleVoucherPayments?.Count == 1)
            {
                await PaymentTerminalService.UpdatePaymentTerminalStatusByPaymentTypeAsync(Data.SaleVoucherPayments.First(), selectedPaymentTypeId, selectedCentreId);
            }
        }

        /// <summary>
        /// Returns true when the user declines. No question is asked when nothing is waiting or
        /// when the device settings do not require payment confirmation.
        /// </summary>
        private async Task<bool> UserDoesNotWantSendToPaymentTerminal(DataModels.Documents.SaleVoucher saleVoucher)
        {
            List<SaleVoucherPayment> unsentSaleVoucherPayments = saleVoucher.SaleVoucherPayments
                .Where(x => x.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Waiting)).ToList();

            if (!unsentSaleVoucherPayments.Any() || !App.Session.DeviceSettings.IsPaymentConfirmationRequired)
            {
                return false;
            }

            // Sums ReceivedAmount, not the home-currency amount, and shows it with the document's
            // currency symbol.
            decimal totalAmount = unsentSaleVoucherPayments.Sum(x => x.ReceivedAmount);
            DecimalWithoutCurrencyValueConverter converter = new DecimalWithoutCurrencyValueConverter();
            var formattedTotalAmount = $"{converter.Convert(totalAmount, typeof(string), null, CultureInfo.CurrentCulture)} {saleVoucher.CurrencySymbol}";

            bool answer = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.PaymentTerminalTitle,
                string.Format(SharedStrings.AmountWillBeSentToPaymentTerminalDoYouWantToContinue, formattedTotalAmount));


            return !answer;
        }

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // The null check keeps repeated subscribe calls from adding a second handler.
            if (onSaleVoucherPaymentCreateOrChangedSubscriptionToken == null)
            {
                onSaleVoucherPaymentCreateOrChangedSubscriptionToken = Messenger.Subscribe<MultiPickerMessage<SaleVoucherPayment>>(OnSaleVoucherPaymentCreateOrChanged);
            }
        }

        protected override void UnsubscribeMessageHandlers()
        {
            // Disposing the token ends the messenger subscription; setting it to null lets a later
            // subscribe call create a new one.
            onSaleVoucherPaymentCreateOrChangedSubscriptionToken?.Dispose();
            onSaleVoucherPaymentCreateOrChangedSubscriptionToken = null;

            base.UnsubscribeMessageHandlers();
        }

        /// <summary>
        /// Child view models reach this sale voucher view model through this override.
        /// </summary>
        protected override SaleVoucherViewModel GetParentViewModel()
        {
            return this;
        }
    }
}
