/*
 * Edits a single payment (liquidation) of a document. It is opened with an init parameter that
 * carries editability, the amounts to pay, the document date and the currency. New payments are
 * built by DocumentLiquidationFactory from the parent Guid and the amounts to pay. Saving rounds
 * Amount with the document's rounding rule, then inserts or updates through the
 * document-with-liquidation service and shows the demand-for-payment alert around that call.
 * Editability flags come from edit mode, IsEditable, origin and sync state, and a chain of
 * property-change raises keeps them current, while the Guid, parent Guid, editability and init
 * parameters are carried through the state bundle.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.Rounding;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Velsara.Common.Constants.Enums;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.ViewModels.Documents
{
    public abstract class DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation> :
        SyncableEntityViewModelBase<TLiquidation, DocumentLiquidationViewModelInitParam> 
        where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new() 
        where TLiquidation : Liquidation, new()
    {
        public override string Title => SharedStrings.DocumentLiquidationDetail;

        protected override void PrepareProperties()
        {
            base.PrepareProperties();

            // Editability comes from the init parameter; the list view model fills it from
            // IsLiquidationEditable.
            IsEditable = InitParameters.IsEditable;
        }

        protected override bool ShouldCheckEntityDisplayability => false;

        public override bool IsEditable { get; set; }

        /// <summary>
        /// Amount and date are editable only in edit mode, on an editable liquidation whose origin
        /// is ZAKLADNI_DOKLAD, and only while it has no PhSyncDate or has a PhSyncStatus, since the
        /// second clause reduces to PhSyncStatus != null.
        /// </summary>
        public bool CanEditAmountAndDate => IsInEditMode && IsEditable && Data.LiquidationOrigin == LiquidationOriginEnum.ZAKLADNI_DOKLAD && (Data.PhSyncDate == null || Data.PhSyncDate != null && Data.PhSyncStatus != null);
        public bool IsCashTransactionDocumentNumberVisible => Data?.CashTransactionGuid != null;
        public virtual bool IsAdvanceInvoiceTaxDocumentCreationVisible => false;
        public virtual bool IsAdvanceInvoiceTaxDocumentNumberVisible => false;

        public string HomeCurrencySymbol
        {
            get
            {
                // Null when the session has no home currency.
                var homeCurrency = App.Session.HomeCurrency;
                return homeCurrency?.GetSymbolOrCode();
            }
        }

        public string DocumentCurrencySymbol => InitParameters.CurrencySymbol;

        public bool IsAmountInHomeCurrencyVisible
        {
            get
            {
                var documentCurrencyGuid = InitParameters.CurrencyGuid;
                var homeCurrencyGuid = App.Session.HomeCurrency?.Guid;

                // Shown when the home currency is unknown or differs from the document's currency;
                // a document in the home currency hides it, and Data_PropertyChanged then mirrors
                // the foreign amount into Amount.
                return homeCurrencyGuid == null || documentCurrencyGuid != homeCurrencyGuid;
            }
        }

        public virtual bool IsAmountInHomeCurrencyEditable => CanEditAmountAndDate;

        public virtual bool IsAmountInForeignCurrencyEditable => CanEditAmountAndDate;

        public virtual bool IsDateEditable => CanEditAmountAndDate;

        /// <summary>
        /// A new command is created on every read; it does nothing without a cash transaction and
        /// navigates only after the service confirms that the document exists and the user may open
        /// it.
        /// </summary>
        public virtual ICommand ShowCashTransactionCommand => new MvxCommand(async () =>
        {
            if (Data?.CashTransactionGuid == null)
                return;

            var cancellationToken = CancellationToken.None;
            var isDocumentValid = await Mvx.IoCProvider.Resolve<ReceiptCashTransactionViewModelService>().CheckIfDocumentExistAndUserHasAccess(Data.CashTransactionGuid.Value, cancellationToken);

            if (!isDocumentValid)
                return;

            await NavigateToAsync<ReceiptCashTransactionViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail()
            {
                Guid = Data.CashTransactionGuid.Value
            });
        });

        protected override void RestoreState(IMvxBundle bundle)
        {
            // Data must exist before its Guid can be restored, so an empty liquidation is created
            // first.
            if (Data == null)
                Data = new TLiquidation();

            // Reads the same keys that BackupState writes.
            ParentGuid = bundle.ReadValue(nameof(ParentGuid), ParentGuid);
            Data.Guid = bundle.ReadValue(nameof(Data.Guid), Data.Guid);
            IsEditable = bundle.ReadValue(nameof(IsEditable), IsEditable);
            InitParameters = bundle.ReadValue(nameof(InitParameters), InitParameters);
        }

        protected override void BackupState(IMvxBundle bundle)
        {
            bundle.WriteValue(nameof(Data.Guid), Data.Guid);
            bundle.WriteValue(nameof(ParentGuid), ParentGuid);
            bundle.WriteValue(nameof(IsEditable), IsEditable);
            bundle.WriteValue(nameof(InitParameters), InitParameters);
        }

        protected override Task CreateNewEntityAsync()
        {
            DocumentLiquidationFactory<TLiquidation> factory = new DocumentLiquidationFactory<TLiquidation>();
            // A missing amount to pay becomes zero; an init parameter with only
            // AmountToPayInHomeCurrency = 100 passes 0 for the foreign amount and 100 for the home
            // amount.
            Data = factory.Instantiate(documentGuid: ParentGuid, InitParameters.AmountToPayInForeignCurrency ?? decimal.Zero, InitParameters.AmountToPayInHomeCurrency ?? decimal.Zero);

            // Subscribing here lets the foreign-to-home mirroring in Data_PropertyChanged work for
            // new payments too.
            Data.PropertyChanged += Data_PropertyChanged;

            return Task.CompletedTask;
        }

        protected override async Task SaveEntity()
        {
            // Amount is rounded with the rounding rule of the document type before either branch
            // stores it, so inserts and updates persist the same precision.
            var roundingInfo = Mvx.IoCProvider.Resolve<IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem>>().DetermineRoundingInfo();

            Data.Amount = Mvx.IoCProvider.Resolve<IRoundingService>().Round(Data.Amount, roundingInfo.Amount);

            //insert new row
            if (Data.Guid == Guid.Empty)
            {
                await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocument, TLiquidation>>().InsertDocumentLiquidationAsync(Data.InvoiceGuid, Data, MainFabCommandTokenSource.Token);

                // Runs after the insert. For a non-concept payment the alert appears only when the
                // stored amounts differ from Data; a concept always gets the alert.
                await ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists();
            }
            else //update existing row
            {
                // Runs before the update, so the stored amounts can still be compared with Data;
                // a concept always gets the alert.
                await ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists();

                Data.Changed();
                await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocument, TLiquidation>>().UpdateDocumentLiquidationAsync(Data.InvoiceGuid, Data, MainFabCommandTokenSource.Token);
            }
        }

        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Edit mode and IsEditable feed CanEditAmountAndDate, and its raise comes back through
            // this method to refresh the per-field flags; IsDateEditable is also raised directly
            // here.
            if (args.PropertyName.In(new[] { nameof(IsInEditMode), nameof(IsEditable) }))
            {
                RaisePropertyChanged(() => CanEditAmountAndDate);
                RaisePropertyChanged(() => IsDateEditable);
            }
            else if (args.PropertyName == nameof(CanEditAmountAndDate))
            {
                RaisePropertyChanged(() => IsAmountInHomeCurrencyEditable);
                RaisePropertyChanged(() => IsAmountInForeignCurrencyEditable);
                RaisePropertyChanged(() => IsDateEditable);
            }
            else if (args.PropertyName == nameof(Data))
            {
                // A replaced Data may or may not link a cash transaction, so the visibility of its
                // document number is refreshed.
                RaisePropertyChanged(() => IsCashTransactionDocumentNumberVisible);
            }
        }

        protected override void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Data_PropertyChanged(sender, e);

            // A hidden home amount means both currencies are the same, so the foreign amount typed
            // by the user is copied into Amount; entering 250 sets Amount to 250.
            if (e.PropertyName == nameof(Data.AmountInForeignCurrency) && !IsAmountInHomeCurrencyVisible)
            {
                Data.Amount = Data.AmountInForeignCurrency;
            }
        }

        private async Task ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists()
        {
            // For a stored payment, the database copy is loaded by Guid, and the alert is shown
            // only if that copy exists and its Amount or AmountInForeignCurrency differs from
            // Data; a concept skips the comparison.
            if (!IsConcept)
            {
                var liquidationInDb = await Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>().GetEntityAsync(Data.Guid);
                if (liquidationInDb != null && (liquidationInDb.Amount != Data.Amount || liquidationInDb.AmountInForeignCurrency != Data.AmountInForeignCurrency))
                    await Mvx.IoCProvider.Resolve<IDocumentLiquidationViewModelService<TLiquidation>>()
                        .ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(Data, isDeleting: false);
            }
            else
            {
                await Mvx.IoCProvider.Resolve<IDocumentLiquidationViewModelService<TLiquidation>>()
                    .ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(Data, isDeleting: false);
            }
        }

        protected override async Task<bool> ValidateEntity(List<ValidationResult> results)
        {
            // Validation is handed to DocumentLiquidationValidator together with the document date
            // taken from the init parameter.
            return await Mvx.IoCProvider.Resolve<DocumentLiquidationValidator>().ValidateDocumentLiquidation(
                this.InitParameters.DocumentDate, 
                Data);
        }
    }
}
