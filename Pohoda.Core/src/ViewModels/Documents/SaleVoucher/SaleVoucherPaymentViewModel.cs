/*
 * Edits one payment line of a sale voucher: its payment type, bank account, received amount and
 * whether the amount went through a payment terminal. Prepare reads the voucher and payment from
 * the navigation static cache and fills the payment type and bank account lists. InitializeAsync
 * then either takes the cached payment or falls back to the base initialization, which loads the
 * payment by guid or creates a new one prefilled with the unpaid rest. Edits to Data come back
 * through _data_PropertyChanged, which recomputes amounts, terminal status and the voucher
 * recapitulation. MainFabActionAsync validates the payment, publishes it to the parent in a
 * MultiPickerMessage and closes; LoadOldInfo and ResetOldData snapshot and restore the fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Extensions.Documents.SaleVouchers;
using Pohoda.Core.DataModels.Extensions.GeneralLists;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Extensions;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.PaymentTerminals;
using MvvmCross;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Extensions;
using Pohoda.Core.ViewModels.Documents.InitParameters;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
   /// <summary>
   /// ViewModels.Documents.SaleVoucher.SaleVoucherPaymentViewModel
   /// </summary>
   public class SaleVoucherPaymentViewModel : EntityViewModelBase<SaleVoucherPayment, DocumentItemViewModelInitParam>
   {
      #region private variables

      /// <summary>
      /// Each service below is resolved from the MvvmCross IoC container on first access through
      /// its private property and then kept in this field for the view model's lifetime; the other
      /// two service pairs follow the same pattern.
      /// </summary>
      private SaleVoucherViewModelService saleVoucherViewModelService;

      private SaleVoucherViewModelService SaleVoucherViewModelService
      {
         get
         {
            return saleVoucherViewModelService ?? ( saleVoucherViewModelService = Mvx.IoCProvider.Resolve<SaleVoucherViewModelService>() );
         }
      }

      private PaymentTerminalService paymentTerminalService;

      private PaymentTerminalService PaymentTerminalService
      {
         get
         {
            return paymentTerminalService ?? ( paymentTerminalService = Mvx.IoCProvider.Resolve< PaymentTerminalService>() );
         }
      }

      private SaleVoucherCalculationService saleVoucherCalculationService;

      private SaleVoucherCalculationService SaleVoucherCalculationService
      {
         get
         {
            return saleVoucherCalculationService ?? ( saleVoucherCalculationService = Mvx.IoCProvider.Resolve<SaleVoucherCalculationService>() );
         }
      }

      public override string Title => SharedStrings.BPPaymentType;

      private List<PaymentType> paymentTypes;

      public List<PaymentType> PaymentTypes
      {
         get => paymentTypes;
         set
         {
            if ( paymentTypes == value )
               return;

            paymentTypes = value;
            RaisePropertyChanged();
         }
      }

      /// <summary>
      /// Holds the type that was selected before the latest change, so _data_PropertyChanged can
      /// compare old and new to decide whether to recalculate or zero the amounts.
      /// </summary>
      private PaymentType PreviousSelectedPaymentType { get; set; }

      private PaymentType selectedPaymentType;

      public PaymentType SelectedPaymentType
      {
         get => selectedPaymentType;
         set
         {
            // A null value is ignored, so the UI cannot clear the selection once a type is chosen.
            if ( value == null )
               return;

            if ( selectedPaymentType == value )
               return;

            // The previous type must be captured before the new one is stored; otherwise
            // _data_PropertyChanged, triggered by the write to Data.PaymentTypeGuid below, would
            // see both as the same type.
            PreviousSelectedPaymentType = SelectedPaymentType;

            selectedPaymentType = value;
            if ( Data != null )
               Data.PaymentTypeGuid = SelectedPaymentType?.Guid;

            RaisePropertyChanged();
            RaisePropertyChanged( nameof( IsSelectedPaymentTypeTicket ) );
            RaisePropertyChanged( nameof( IsSelectedPaymentCreditCard ) );
            RaisePropertyChanged( nameof( IsPaymentSentToTerminalSwitchText ) );
            RaisePropertyChanged( nameof( IsPaymentSentToTerminalSwitchEnabled ) );

            // Only card types keep a bank account and variable symbol; any other type clears them.
            if ( !IsSelectedPaymentCreditCard )
            {
               ClearBankAccountAndVariableSymbol();
            }
         }
      }

      private bool isSelectedPaymentTypeEnabled;

      public bool IsSelectedPaymentTypeEnabled
      {
         get
         {
            // Also needs edit mode, so OnPropertyChanged re-raises this property whenever
            // IsInEditMode changes.
            return isSelectedPaymentTypeEnabled && IsInEditMode;
         }
         set
         {
            if ( isSelectedPaymentTypeEnabled == value )
               return;

            isSelectedPaymentTypeEnabled = value;
            RaisePropertyChanged();
         }
      }

      public bool IsSelectedPaymentTypeTicket => SelectedPaymentType != null && SelectedPaymentType.GeneralPaymentTypeCode.In( GeneralPaymentTypeCodeEnum.TypesForTicket );

      private List<BankAccount> bankAccounts;

      public List<BankAccount> BankAccounts
      {
         get => bankAccounts;
         set
         {
            if ( bankAccounts == value )
               return;

            bankAccounts = value;
            RaisePropertyChanged();
         }
      }

      /// <summary>
      /// Placeholder entry shown as the "not selected" choice; LoadBankAccounts always puts it at
      /// index 0, and its guid is never written into Data.
      /// </summary>
      protected BankAccount NotSelectedBankAccount { get; private set; }

      private BankAccount selectedBankAccount;

      public BankAccount SelectedBankAccount
      {
         get => selectedBankAccount;
         set
         {
            // Null is mapped to the placeholder, so after the setter the selection is never null
            // and Data.BankAccountGuid is set to null instead of the placeholder's guid.
            if ( value == null )
               value = NotSelectedBankAccount;

            if ( selectedBankAccount == value )
               return;

            selectedBankAccount = value;
            if ( Data != null )
            {
               if ( SelectedBankAccount != null && SelectedBankAccount != NotSelectedBankAccount )
               {
                  Data.BankAccountGuid = SelectedBankAccount.Guid;
               }
               else
               {
                  Data.BankAccountGuid = null;
               }
            }            

            RaisePropertyChanged();
         }
      }

      public bool IsPaymentSentToTerminal
      {
         get
         {
            // Derived from the stored terminal status; false while Data is null.
            return Data?.PaymentTerminalStatus.IsSentToTerminal() ?? false;
         }
         set
         {
            // Outside edit mode the value is ignored and only notifications are raised, so a bound
            // switch snaps back to the stored status. Switching on marks the payment SuccessByUser
            // and locks the payment type picker; switching off clears bank account and variable
            // symbol and sets DoNotSend.
            if ( IsInEditMode )
            {
               IsSelectedPaymentTypeEnabled = !value;

               if ( value )
               {
                  Data.PaymentTerminalStatus = PaymentTerminalStatusEnum.SuccessByUser;
               }
               else
               {
                  ClearBankAccountAndVariableSymbol();
                  Data.PaymentTerminalStatus = PaymentTerminalStatusEnum.DoNotSend;
               }
            }

            RaisePropertyChanged( nameof( IsPaymentSentToTerminal ) );
            RaisePropertyChanged( nameof( IsPaymentSentToTerminalSwitchText ) );
            RaisePropertyChanged( nameof( IsPaymentTerminalStatusSuccessByUser ) );
         }
      }

      /// <summary>
      /// The switch is available only in edit mode, for card payment types, and only on vouchers
      /// whose RefundDocumentType is None.
      /// </summary>
      public bool IsPaymentSentToTerminalSwitchEnabled =>
         IsInEditMode && IsSelectedPaymentCreditCard &&
         SaleVoucherPaymentDetailTransferData.SaleVoucher.RefundDocumentType == RefundDocumentTypeEnum.None;

      public string IsPaymentSentToTerminalSwitchText => IsPaymentSentToTerminal ? SharedStrings.IsPaymentSentToTerminal : SharedStrings.IsNotPaymentSentToTerminal;

      public bool IsPaymentTerminalStatusSuccessByUser => Data?.PaymentTerminalStatus == PaymentTerminalStatusEnum.SuccessByUser;

      private decimal remainingAmount;

      public decimal RemainingAmount
      {
         get => remainingAmount;
         set
         {
            if ( remainingAmount == value )
               return;
            remainingAmount = value;
            RaisePropertyChanged();
         }
      }

      /// <summary>
      /// Set from the init parameters in Prepare; decides whether InitializeAsync takes the payment
      /// from the cache and whether a newly saved payment is put back into the cache.
      /// </summary>
      public bool IsFromStaticCache { get; set; }

      public bool IsSelectedPaymentCreditCard
      {
         get
         {
            return SelectedPaymentType != null &&
                  SelectedPaymentType.GeneralPaymentTypeCode.In(
                     GeneralPaymentTypeCodeEnum.TypesWithCreditCardType );
         }
      }

      /// <summary>
      /// Item position from the init parameters, sent as Position in the message for a newly
      /// created payment.
      /// </summary>
      protected int ListPosition;

      private SaleVoucherPaymentService saleVoucherPaymentService;

      protected SaleVoucherPaymentService SaleVoucherPaymentService =>
         saleVoucherPaymentService ?? ( saleVoucherPaymentService = Mvx.IoCProvider.Resolve<SaleVoucherPaymentService>() );

      #endregion private variables

      #region Constructors

      public SaleVoucherPaymentViewModel()
      {
         // The placeholder must exist before Prepare, because LoadBankAccounts and the bank
         // account setter refer to it.
         NotSelectedBankAccount = new BankAccount { Name = SharedStrings.NotSelected };
      }

      

      #endregion Constructors


      public override async Task RaisePropertyChanged( System.ComponentModel.PropertyChangedEventArgs changedArgs )
      {
         await base.RaisePropertyChanged( changedArgs );
      }

      public override void Prepare( DocumentItemViewModelInitParam parameters )
      {
         // The cache is only read here, not cleared, so InitializeAsync and CreateNewEntityAsync
         // can read it again.
         base.Prepare( parameters );

         IsInEditMode = parameters.IsInEditMode;
         
         isEditable = parameters.IsEditable;

         ListPosition = InitParameters.ItemPosition;
         IsFromStaticCache = InitParameters.IsFromStaticCache;

         SaleVoucherPaymentDetailTransferData = NavigationStaticCache.CachedObject as SaleVoucherPaymentDetailTransferData;
         Data = SaleVoucherPaymentDetailTransferData?.SaleVoucherPayment;

         // Payment types must be loaded before anything selects one; SelectPaymentType and
         // CreateNewEntityAsync search this list.
         LoadPaymentTypes();

         // Banky
         LoadBankAccounts();
         // Assigned to the field, not the property, so Data.BankAccountGuid is not overwritten;
         // First() is the placeholder, and the stored account is selected later in
         // LoadAdditionalData.
         selectedBankAccount = BankAccounts.First();

         // Field set directly: a payment already marked as sent to a terminal starts with the type
         // picker locked.
         isSelectedPaymentTypeEnabled = !IsPaymentSentToTerminal;
      }

      protected override async Task InitializeAsync()
      {
         // Cached path: the cache is cleared so later navigation cannot pick up the same object,
         // any running load is cancelled and its token source replaced, and the method returns
         // without the base initialization.
         if ( IsFromStaticCache )
         {
            // Payment
            var transferData = NavigationStaticCache.CachedObject as SaleVoucherPaymentDetailTransferData;
            NavigationStaticCache.CachedObject = null;

            if ( transferData?.SaleVoucherPayment != null )
            {
               Data = transferData.SaleVoucherPayment;

               LoadDataTokenSource?.Cancel();
               LoadDataTokenSource = new CancellationTokenSource();

               LoadAdditionalData();

               return;
            }
         }

         await base.InitializeAsync();
      }

      protected override async Task LoadDataAsync( CancellationToken token )
      {
         // Loads the payment by the guid the base class supplies, then maps its stored guids onto
         // the picker selections.
         Data = await Mvx.IoCProvider.Resolve<SaleVoucherPaymentService>().GetEntityAsync( GetEntityGuidToLoad(), token );

         LoadAdditionalData();
      }

      private void LoadAdditionalData()
      {
         // The payment type is selected first because its setter may clear the variable symbol and
         // bank account selection for non-card types before the stored bank account is looked up.
         SelectPaymentType( Data?.PaymentTypeGuid );
         SelectBankAccount( Data?.BankAccountGuid );
      }

      protected override Task CreateNewEntityAsync()
      {
         // Prefers transfer data still in the cache; if the cache was already cleared, keeps what
         // Prepare read.
         SaleVoucherPaymentDetailTransferData = NavigationStaticCache.CachedObject as SaleVoucherPaymentDetailTransferData ?? SaleVoucherPaymentDetailTransferData;

         var saleVoucherPaymentFactory = new SaleVoucherPaymentFactory();
         // The following statement prefills ReceivedAmount with the unpaid rest: a total of 1000
         // with existing payments of 600 in home currency gives 400, and it turns negative when
         // existing payments exceed the total.
         Data = saleVoucherPaymentFactory.Instantiate(SaleVoucherPaymentDetailTransferData.SaleVoucher.Guid);

         // zbývá uhradit
         Data.ReceivedAmount = SaleVoucherPaymentDetailTransferData.SaleVoucher.TotalPriceWithVAT -
            SaleVoucherPaymentDetailTransferData.SaleVoucher.SaleVoucherPayments.Sum( x => x.ReceivedAmountInHomeCurrency );

         if ( !PaymentTypes.IsNullOrEmpty() )
         {
            // Prefers the type with general code "cash", otherwise the first listed type;
            // assigning it writes Data.PaymentTypeGuid and so triggers the payment type branch of
            // _data_PropertyChanged.
            var paymentType = PaymentTypes.Find( x => x.GeneralPaymentTypeCode == "cash" );
            SelectedPaymentType = paymentType ?? PaymentTypes.FirstOrDefault();
         }

         if ( IsSelectedPaymentTypeTicket )
         {
            // For ticket types the received amount is recomputed by the calculation service
            // instead of keeping the unpaid rest.
            SaleVoucherCalculationService.CalculateReceivedAmountForSaleVoucherPaymentType( SaleVoucherPaymentDetailTransferData.SaleVoucher, Data );
         }

         return Task.CompletedTask;
      }

      protected override Task<bool> CheckCanExecuteMainFabAction()
      {
         return Task.FromResult( true );
      }

      /// <summary>
      /// Left empty, so parent object and parent data change messages have no effect on this view
      /// model.
      /// </summary>
      protected override void NotifyChildren( Messaging.AppMessages.ParentDataObjectChanged message )
      {
      }

      protected override void NotifyChildrenDataProperty( Messaging.AppMessages.ParentDataChanged message )
      {
      }

      /// <summary>
      /// The payment being edited together with its parent sale voucher; set in Prepare and
      /// possibly refreshed in CreateNewEntityAsync.
      /// </summary>
      private SaleVoucherPaymentDetailTransferData SaleVoucherPaymentDetailTransferData;

      public override bool IsInEditMode
      {
         get
         {
            return base.IsInEditMode;
         }
         set
         {
            base.IsInEditMode = value;
            // Raising the change here makes OnPropertyChanged refresh
            // IsSelectedPaymentTypeEnabled.
            RaisePropertyChanged();
         }
      }

      private bool isEditable;

      /// <summary>
      /// Fixed by the init parameters read in Prepare.
      /// </summary>
      public override bool IsEditable => isEditable;

      /// <summary>
      /// Outside edit mode only the final toggle runs and the view enters edit mode. In edit mode a
      /// changed or new payment is validated, published to the parent and the view closes. The
      /// early returns after the card checks skip the final toggle, so the view stays in edit mode.
      /// </summary>
      public override async Task MainFabActionAsync()
      {
         if ( IsInEditMode )
         {
            if ( WasChanged || Data.Guid == Guid.Empty )
            {
               Errors.Clear();

               #region Save

               // The picker selections are copied into Data so the saved payment matches what is
               // shown; empty guids are stored as null.
               Data.Name = SelectedPaymentType.Name;
               Data.PaymentTypeGuid = (SelectedPaymentType?.Guid).IsNullOrEmpty() == false ? SelectedPaymentType?.Guid : null;
               Data.BankAccountGuid = (SelectedBankAccount?.Guid).IsNullOrEmpty() == false ? SelectedBankAccount?.Guid : null;
               #endregion

               var results = new List<ValidationResult>();

               if ( await ValidateEntity( results ) )
               {
                  // Pokud je druh úhrady typu platební karta kontrolujeme její udaje. Platební karta nesmí mit prazdne pole
                  if ( await SaleVoucherViewModelService.IsCreditCardPaymentValid(Data, SaleVoucherPaymentDetailTransferData) == false)
                     return;            

                  // Zkontrolujeme pocet polozek, ktere jsou typu platebni karta a zaroven
                  // nemaji platebni status SuccessByTerminal, abychom nepridali vice polozek, ktere
                  // nejsou v terminalu uhrazene
                  
                  if ( Data.GetPaymentType().IsCreditCardType() &&
                     Data.HasSuccessTerminalStatus() == false &&
                     SaleVoucherPaymentDetailTransferData.SaleVoucher.SaleVoucherPayments
                        .Where( x => x.Guid != Data.Guid && x.PaymentTypeGuid == Data.PaymentTypeGuid
                           && x.HasSuccessTerminalStatus() == false
                        ).ToList().Count >= 1 )
                  {
                     // Reached for an unconfirmed card payment when another payment with the same
                     // type guid is also unconfirmed: with one unconfirmed card payment already on
                     // the voucher, a second one is refused here.
                     await UserInteractionService.ShowAlertAsync( SharedStrings.CannotEnterMoreSamePaymentsNotSuccessfullySentToTerminal );
                     return;
                  }

               

                  // A new payment (empty guid) is announced with its list position and cache flag,
                  // so the parent can place it; when it came through the cache, the saved payment
                  // is also put back there.
                  if ( Data.Guid == Guid.Empty )
                  {
                     IsInEditMode = !IsInEditMode;

                     if ( IsFromStaticCache )
                     {
                        NavigationStaticCache.CachedObject = Data;
                     }

                     MultiPickerMessage<SaleVoucherPayment> message = new MultiPickerMessage<SaleVoucherPayment>( this, new List<SaleVoucherPayment> { Data }, ParentGuid )
                     {
                        Position = ListPosition,
                        FromStaticCache = IsFromStaticCache
                     };
                     Messenger.Publish( message, false );

                     WasChanged = true;
                  }
                  else
                  {
                     // An existing payment is announced without a position.
                     WasChanged = true;
                     var messageData = new List<SaleVoucherPayment> { Data };
                     var message = new MultiPickerMessage<SaleVoucherPayment>( this, messageData, ParentGuid );
                     Messenger.Publish( message, false );
                  }

                  await RaisePropertyChanged( nameof( Errors ) );
                  // PaymentTypeViewModel close + notify parent
                  CloseSelf();
                  
               }
               else
               {
                  // On validation failure the errors are attached to the view and the error event
                  // is raised; nothing is published and the view is not closed.
                  AttachErrors( results );
                  await RaisePropertyChanged( nameof( Errors ) );

                  NotifyErrorEvent();
               }
            }
         }

         // We are switching to the edit mode.
         IsInEditMode = !IsInEditMode;
      }

      

      protected override void _data_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
      {
         // Any change to Data while editing marks the view model as changed, which
         // MainFabActionAsync requires before saving an existing payment.
         if ( IsInEditMode )
         {
            WasChanged = true;
         }

         if ( e.PropertyName.Equals( nameof( SaleVoucherPayment.ReceivedAmount ) ) )
         {
            if ( SelectedPaymentType != null && IsSelectedPaymentTypeTicket )
            {
               // For ticket types, home currency equals the ticket count times the ticket value: 3
               // × 100 gives 300. Since * binds tighter than ??, a null TicketValue yields 0.
               Data.ReceivedAmountInHomeCurrency = Data.ReceivedAmount * SelectedPaymentType.TicketValue ?? 0;
            }
            else
            {
               // For non-ticket types both amounts are the same.
               Data.ReceivedAmountInHomeCurrency = Data.ReceivedAmount;
            }

            RaisePropertyChanged( nameof( SaleVoucherPayment.ReceivedAmountInHomeCurrency ) );
         }

         if ( e.PropertyName.Equals( nameof( SaleVoucherPayment.PaymentTypeGuid ) ) )
         {
            // Not awaited: the terminal status update may finish after this handler returns.
            UpdatePaymentTerminalStatusByPaymentType( Data, Data.PaymentTypeGuid, SaleVoucherPaymentDetailTransferData?.SaleVoucher?.CentreGuid );

            // The rest runs only when the selected type actually changed.
            if ( SelectedPaymentType != PreviousSelectedPaymentType )
            {
               bool isChangeToCashAndNonCashPaymentType = Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>()
                  .IsSwitchingCashAndNonCashPaymentType( PreviousSelectedPaymentType?.GeneralPaymentTypeCode, SelectedPaymentType?.GeneralPaymentTypeCode );

               // The voucher recapitulation is recalculated with reason PaymentsChanged only when
               // the edited payment is the voucher's first payment and the switch crosses between
               // cash and non-cash types, as the general payment type service decides.
               if ( SaleVoucherPaymentDetailTransferData?.SaleVoucherPayment?.Guid == SaleVoucherPaymentDetailTransferData?.SaleVoucher?.SaleVoucherPayments.FirstOrDefault()?.Guid
                  && isChangeToCashAndNonCashPaymentType )
               {
                  var calculationService = Pohoda.Core.Services.Calculations.CalculationProviders.DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<Pohoda.Core.DataModels.Documents.SaleVoucher, SaleVoucherItem>( SaleVoucherPaymentDetailTransferData?.SaleVoucher );
                  calculationService.SetRoundingInfo( SaleVoucherPaymentDetailTransferData?.SaleVoucher );
                  calculationService.InitializeDocumentCalculationReason( DocumentCalculationReason.PaymentsChanged );
                  calculationService.RecalculateDocumentRecapitulation( SaleVoucherPaymentDetailTransferData?.SaleVoucher );
               }

               // Amounts are recomputed when the old or new type is a ticket type or the voucher
               // holds exactly one payment; otherwise, switching between different general codes
               // resets both amounts to 0, e.g. switching a second payment from card to cash.
               if ( SelectedPaymentType.GeneralPaymentTypeCode.In( GeneralPaymentTypeCodeEnum.TypesForTicket ) ||
                  PreviousSelectedPaymentType?.GeneralPaymentTypeCode.In( GeneralPaymentTypeCodeEnum.TypesForTicket ) == true ||
                  SaleVoucherPaymentDetailTransferData?.SaleVoucher?.SaleVoucherPayments.Count == 1 )
               {
                  SaleVoucherCalculationService.CalculateReceivedAmountForSaleVoucherPaymentType( SaleVoucherPaymentDetailTransferData?.SaleVoucher, Data );
               }
               else if ( PreviousSelectedPaymentType != null && SelectedPaymentType.GeneralPaymentTypeCode != PreviousSelectedPaymentType.GeneralPaymentTypeCode )
               {
                  Data.ReceivedAmount = 0;
                  Data.ReceivedAmountInHomeCurrency = 0;
               }

               RaisePropertyChanged( nameof( SaleVoucherPayment.ReceivedAmount ) );
               RaisePropertyChanged( nameof( SaleVoucherPayment.ReceivedAmountInHomeCurrency ) );
            }
         }

         // Keeps the picker in step with Data; writing from the picker comes back here, and the
         // equality check in the SelectedBankAccount setter ends that round trip.
         if ( e.PropertyName.Equals( nameof( SaleVoucherPayment.BankAccountGuid ) ) )
         {
            if ( Data.BankAccountGuid.HasValue )
            {
               SelectBankAccount( Data.BankAccountGuid );
            }
            else
            {
               SelectedBankAccount = NotSelectedBankAccount;
            }
         }
      }

      protected override void OnPropertyChanged( System.ComponentModel.PropertyChangedEventArgs args )
      {
         base.OnPropertyChanged( args );

         // IsSelectedPaymentTypeEnabled depends on IsInEditMode, so it is refreshed on every edit
         // mode change.
         if ( args.PropertyName.Equals( nameof( IsInEditMode ) ) )
         {
            RaisePropertyChanged( nameof( IsSelectedPaymentTypeEnabled ) );
         }
      }

      private void LoadPaymentTypes()
      {
         // Pokud je prodejka-dodak nebo hotovost není vyplněna, vypouští se hotovost
         if ( SaleVoucherPaymentDetailTransferData.SaleVoucher.SaleVoucherType == SaleVoucherType.SaleVoucher || Data.HasCashPaymentType())
            PaymentTypes = SaleVoucherViewModelService.LoadPaymentTypes( SaleVoucherPaymentDetailTransferData.SaleVoucher, Data );
         else
            PaymentTypes = SaleVoucherViewModelService.LoadPaymentTypes( SaleVoucherPaymentDetailTransferData.SaleVoucher );
      }

      private void SelectPaymentType( Guid? paymentTypeId )
      {
         // Does nothing for an empty list or a null id; for an id not found in the list, falls
         // back to the first type only if nothing is selected yet.
         if ( PaymentTypes.IsNullOrEmpty() || !paymentTypeId.HasValue )
            return;

         var paymentType = PaymentTypes.FirstOrDefault( x => x.Guid == paymentTypeId.Value );

         if ( paymentType != null )
         {
            SelectedPaymentType = paymentType;
         }

         if ( SelectedPaymentType == null )
         {
            if ( PaymentTypes?.Count > 0 )
            {
               SelectedPaymentType = PaymentTypes.First();
            }
         }
      }

      private void LoadBankAccounts()
      {
         // Without session bank accounts the list holds only the placeholder.
         if ( App.Session.BankAccounts == null || !App.Session.BankAccounts.Any() )
         {
            BankAccounts = new List<BankAccount> { NotSelectedBankAccount };
            return;
         }

         // Zobrazujeme pouze nabizene ucty, ktere nejsou zrusene k datu dokladu
         // a maji nastaveny typ platebniho terminalu
         var bankAccountsList = App.Session.BankAccounts.Where( x => x.IsOffered && ( x.CancelationDate == null || x.CancelationDate > SaleVoucherPaymentDetailTransferData.SaleVoucher.Date ) && ( x.PaymentTerminalType != null ) ).ToList();
         // The placeholder is always at index 0, which Prepare relies on when it takes First(); an
         // account cancelled on the voucher's own date is filtered out above because the
         // comparison is strict.
         bankAccountsList.Insert( 0, NotSelectedBankAccount );
         BankAccounts = bankAccountsList;
      }

      private void SelectBankAccount( Guid? bankAccountId )
      {
         // An null id or an id not found in the list leaves the current selection unchanged.
         if ( BankAccounts.IsNullOrEmpty() || !bankAccountId.HasValue )
            return;

         var bankAccount = BankAccounts.FirstOrDefault( x => x.Guid == bankAccountId.Value );

         if ( bankAccount != null )
         {
            SelectedBankAccount = bankAccount;
         }
      }

      private void ClearBankAccountAndVariableSymbol()
      {
         if ( Data == null )
            return;

         // Goes through the setter, which substitutes the placeholder and writes null into
         // Data.BankAccountGuid when the selection actually changes.
         SelectedBankAccount = null;
         Data.VariableSymbol = string.Empty;
      }

      protected override void LoadOldInfo()
      {
         if ( Data == null )
            return;

         // Snapshot is taken into a separate object, field by field, so later edits to Data do not
         // reach it and ResetOldData can restore them.
         OldData = new SaleVoucherPayment();

         OldData.BankAccountGuid = Data.BankAccountGuid;
         OldData.ExchangeRate = Data.ExchangeRate;
         OldData.ExchangeRateQuantity = Data.ExchangeRateQuantity;
         OldData.Guid = Data.Guid;
         OldData.Name = Data.Name;
         OldData.Note = Data.Note;
         OldData.Order = Data.Order;
         OldData.PaymentTerminalStatus = Data.PaymentTerminalStatus;
         OldData.PaymentTypeGuid = Data.PaymentTypeGuid;
         OldData.ReceivedAmount = Data.ReceivedAmount;
         OldData.ReceivedAmountInHomeCurrency = Data.ReceivedAmountInHomeCurrency;
         OldData.TicketValue = Data.TicketValue;
         OldData.SaleVoucherGuid = Data.SaleVoucherGuid;
         OldData.VariableSymbol = Data.VariableSymbol;
      }

      public override void ResetOldData()
      {
         if ( OldData == null )
            return;
         if ( Data == null )
            return;

         // Each field is copied back onto the current Data object before Data itself is replaced
         // by the snapshot instance.
         Data.BankAccountGuid = OldData.BankAccountGuid;
         Data.ExchangeRate = OldData.ExchangeRate;
         Data.ExchangeRateQuantity = OldData.ExchangeRateQuantity;
         Data.Guid = OldData.Guid;
         Data.Name = OldData.Name;
         Data.Note = OldData.Note;
         Data.Order = OldData.Order;
         Data.PaymentTerminalStatus = OldData.PaymentTerminalStatus;
         Data.PaymentTypeGuid = OldData.PaymentTypeGuid;
         Data.ReceivedAmount = OldData.ReceivedAmount;
         Data.ReceivedAmountInHomeCurrency = OldData.ReceivedAmountInHomeCurrency;
         Data.TicketValue = OldData.TicketValue;
         Data.SaleVoucherGuid = OldData.SaleVoucherGuid;
         Data.VariableSymbol = OldData.VariableSymbol;
         Data = OldData;
      }

      /// <summary>
      /// Being async void, the caller cannot await it or observe its completion, so
      /// _data_PropertyChanged continues before the status is updated.
      /// </summary>
      public async void UpdatePaymentTerminalStatusByPaymentType( SaleVoucherPayment saleVoucherPayment, Guid? paymentTypeId, Guid? centreId )
      {
         await PaymentTerminalService.UpdatePaymentTerminalStatusByPaymentTypeAsync( saleVoucherPayment, paymentTypeId, centreId );
      }      
   }
}
