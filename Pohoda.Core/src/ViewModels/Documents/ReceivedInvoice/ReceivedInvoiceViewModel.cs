/*
 * Received invoice document view model built on the shared document-with-liquidation base. It
 * builds the seven child tabs, makes the currency read-only once a liquidation exists, and leaves
 * printing without document updates. Before saving, it fills a missing variable symbol from the
 * supplier document number, or stops the save when neither value is present. Each item-changed
 * message restarts the liquidation check and cancels the token of the previous check.
 */
using MvvmCross.Commands;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceViewModel : DocumentWithLiquidationViewModelBase<
        DataModels.Documents.ReceivedInvoice,
        DataModels.DocumentItems.ReceivedInvoiceItem,
        ReceivedInvoiceLiquidation,
        ReceivedInvoiceLiquidationViewModel,
        ReceivedInvoiceViewModel,
        ReceivedInvoiceNumericalSerie,
        ReceivedInvoiceFactory,
        ReceivedInvoiceItemViewModel
    >
    {
        public override bool IsForeignCurrencyEditable => base.IsForeignCurrencyEditable && !HasLiquidation;

        protected override bool IsStandardBankAccountAndCashRegisterSupported => false;

        public override string Title => SharedStrings.ReceivedInvoice;

        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new ReceivedInvoiceHeaderChildViewModel();
            PaymentViewModel = new ReceivedInvoicePaymentChildViewModel();
            DetailViewModel = new ReceivedInvoiceDetailChildViewModel();
            NoteViewModel = new ReceivedInvoiceNoteChildViewModel();
            ItemsViewModel = new ReceivedInvoiceItemListChildViewModel();
            LiquidationsChildViewModel = new ReceivedInvoiceLiquidationListChildViewModel();
            VatViewModel = new ReceivedInvoiceVatChildViewModel();
        }

        protected override ReceivedInvoiceViewModel GetParentViewModel() => this;

        public ReceivedInvoiceViewModel()
        {
            // Clears the error-cloning flag in the init parameters once the view has initialised.
            RegisterEventForProcessingAfterViewInitialized(() => { InitParameters.IsOpenedFromErrorCloning = false; });
        }

        protected override async void OnItemChangedMessage(ItemChangedMessage<DataModels.Documents.ReceivedInvoice> message)
        {
            base.OnItemChangedMessage(message);
            
            // Cancelling the previous source first signals any earlier check still running to
            // stop. The new token then goes to the check for this message.
            CheckLiquidationTokenSource?.Cancel();
            CheckLiquidationTokenSource = new CancellationTokenSource();
            await CheckLiquidation(CheckLiquidationTokenSource.Token);
        }

        protected override decimal GetAdvanceInvoiceDeductionInForeignCurrency()
        {
            return Data.AdvanceInvoiceDeductionInForeignCurrency;
        }

        protected override decimal GetAdvanceInvoiceDeduction()
        {
            return Data.AdvanceInvoiceDeduction;
        }

        protected override Task<DocumentPrintProcessingResult<DataModels.Documents.ReceivedInvoice>> ProcessPrint(DataModels.Documents.ReceivedInvoice document)
        {
            // Printing never changes a received invoice, so the document is returned marked as not
            // updated.
            return Task.FromResult(DocumentPrintProcessingResult.NotUpdated(document));
        }

        protected override async Task<CommonOperationResult> BeforeSave()
        {
            var baseBeforeSaveResult = await base.BeforeSave();
            // A failing base result is returned unchanged, and the variable symbol step is not
            // reached.
            if (!baseBeforeSaveResult.IsOk)
                return baseBeforeSaveResult;

            return await SetVariableSymbolIfNeeded();
        }

        private async Task<CommonOperationResult> SetVariableSymbolIfNeeded()
        {
            // An existing non-blank variable symbol is kept, and a missing document passes without
            // change.
            if (Data is null || !Data.SymVar.IsNullOrWhiteSpace())
                return CommonOperationResult.Ok();

            // With neither a variable symbol nor a supplier document number, the user is alerted
            // and validation errors are shown if validation fails. The save is then stopped with
            // an empty error message.
            if (Data.SupplierDocumentNumber.IsNullOrWhiteSpace())
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.ReceivedInvoice, SharedStrings.EnterVariableSymbolOrDocumentNumber);
                var validationResults = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
                if (!await ValidateEntity(validationResults))
                {
                    AttachErrors(validationResults);
                    await RaisePropertyChanged(nameof(Errors));
                    NotifyErrorEvent();
                }
                return CommonOperationResult.Error(string.Empty);
            }
            else
            {
                // Derives the variable symbol from the supplier document number through
                // DocumentHelper.ParseSymVar.
                Data.SymVar = DocumentHelper.ParseSymVar(Data.SupplierDocumentNumber);
            }
            return CommonOperationResult.Ok();
        }
    }
}
