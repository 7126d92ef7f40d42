/*
 * Drives the edit screen for one ItemTemplate held in Data, with six child view models that it
 * creates, notifies and disposes. Picker selections for VAT rate, purchase VAT rate, price type
 * and purchase price type are kept in step with the entity's rate codes and flags in both
 * directions. Edits on Data arrive through _data_PropertyChanged, which updates the pickers and
 * triggers Recalculate. Picker setters write back into Data under the _fromInternal flag, so the
 * write does not bounce back as a user edit. VAT rates load asynchronously whenever data loading
 * finishes or a new entity is created, and are then matched to Data. MainFabActionAsync toggles
 * edit mode, and when it leaves edit mode with changes or a new entity it validates, rounds,
 * recalculates, stores the entity and passes it to SyncManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.ItemTemplates
{
    public class ItemTemplateViewModel : TabbedParentViewModel<ItemTemplate, Messaging.NavigationParentItemDetail>
    {
        /// <summary>
        /// Recreated each time a VAT rate load starts. Its token goes to LoadVatRates, which
        /// swallows the resulting OperationCanceledException.
        /// </summary>
        private CancellationTokenSource _loadVatRatesCancellationTokenSource;

        public override string Title => SharedStrings.ItemTemplateActivityTitle;
        
        /// <summary>
        /// Guard flag set while the view model itself writes to Data or reselects a picker item.
        /// While it is true, _data_PropertyChanged ignores Data changes and the VatRate, PriceType
        /// and PurchasePriceType setters skip writing back to Data. This breaks the loop picker →
        /// Data → PropertyChanged → picker.
        /// </summary>
        private bool _fromInternal;
        public ItemTemplateDetailChildViewModel DetailViewModel { get; private set; }
        public ItemTemplateSellingPriceListChildViewModel SellingPriceViewModel { get; private set; }
        public ItemTemplateToItemTemplateListChildViewModel ViewModel { get; private set; }
        public ItemTemplateNoteChildViewModel NoteViewModel { get; private set; }
        public ItemTemplateRegistrationNumberListChildViewModel RegistrationNumberListChildViewModel { get; private set; }
        public ItemTemplateBriefAndDetailedDescriptionChildViewModel ItemTemplateBriefAndDetailedDescriptionChildViewModel { get; private set; }
        /// <summary>
        /// Constant false, so registration number type selection is not enabled through this view
        /// model.
        /// </summary>
        public bool IsRegistrationNumberTypeSelectionEnabled => false;

        /// <summary>
        /// Holds the SessionChanged subscription made in the constructor. OnDisposed disposes the
        /// token and clears it, which ends the subscription.
        /// </summary>
        protected MvxSubscriptionToken onSessionChangedSubscriptionToken;
        public ItemTemplateViewModel()
        {
            // A change of the session company can switch the payer type, which OnSessionChanged
            // reflects in VatVisibility.
            onSessionChangedSubscriptionToken = Messenger.Subscribe<SessionChanged>(OnSessionChanged);
        }

        private bool isRegistrationNumberTabVisible;
        public bool IsRegistrationNumberTabVisible
        {
            get => isRegistrationNumberTabVisible;
            set
            {
                if (isRegistrationNumberTabVisible == value)
                {
                    return;
                }

                isRegistrationNumberTabVisible = value;
                RaisePropertyChanged(() => IsRegistrationNumberTabVisible);
            }
        }

        private List<RegistrationNumberType> registrationNumberTypeList;
        /// <summary>
        /// Built from the enum values on the first read and reused afterwards.
        /// </summary>
        public List<RegistrationNumberType> RegistrationNumberTypeList => registrationNumberTypeList ?? (registrationNumberTypeList = EnumHelper.GetEnumValuesAsList<RegistrationNumberType>());
        /// <summary>
        /// True only in edit mode while Data.PhSyncDate has no value. It is re-raised when
        /// IsInEditMode changes and when Type or PhSyncDate change on Data.
        /// </summary>
        public bool CanEditAllProperties => IsInEditMode && !Data.PhSyncDate.HasValue;

        /// <summary>
        /// Same expression as CanEditAllProperties under a second name, raised at the same points.
        /// </summary>
        public bool IsInEditModeAndPhSyncDateIsNull => IsInEditMode && !Data.PhSyncDate.HasValue;

        /// <summary>
        /// Creates all six children. OnDisposed, NotifyChildren, NotifyChildrenDataProperty and
        /// OnPropertyChanged call into these instances afterwards.
        /// </summary>
        protected override void LoadChildrenViewModels()
        {
            DetailViewModel = new ItemTemplateDetailChildViewModel();
            SellingPriceViewModel = new ItemTemplateSellingPriceListChildViewModel();
            ViewModel = new ItemTemplateToItemTemplateListChildViewModel();
            NoteViewModel = new ItemTemplateNoteChildViewModel();
            RegistrationNumberListChildViewModel = new ItemTemplateRegistrationNumberListChildViewModel();
            ItemTemplateBriefAndDetailedDescriptionChildViewModel = new ItemTemplateBriefAndDetailedDescriptionChildViewModel();
        }

        protected override void OnDisposed()
        {
            DetailViewModel.Dispose();
            SellingPriceViewModel.Dispose();
            ViewModel.Dispose();
            NoteViewModel.Dispose();
            // The last two children and the token are checked for null before disposal.
            RegistrationNumberListChildViewModel?.Dispose();
            ItemTemplateBriefAndDetailedDescriptionChildViewModel?.Dispose();
            if (onSessionChangedSubscriptionToken != null)
            {
                onSessionChangedSubscriptionToken.Dispose();
                onSessionChangedSubscriptionToken = null;
            }
            base.OnDisposed();
        }

        /// <summary>
        /// Adds dependent notifications. A change of IsInEditMode also raises the two edit flags
        /// derived from it. Replacing Data raises both price-type selections and reselects VatRate
        /// from the new entity's RateVAT.
        /// </summary>
        public override async Task RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            await base.RaisePropertyChanged(e);
            if (e.PropertyName == nameof(IsInEditMode))
            {
                await RaisePropertyChanged(() => CanEditAllProperties);
                await RaisePropertyChanged(() => IsInEditModeAndPhSyncDateIsNull);
            }

            if (!e.PropertyName.Equals(nameof(Data)))
            {
                return;
            }

            await RaisePropertyChanged(() => PriceType);
            await RaisePropertyChanged(() => PurchasePriceType);
            if (Data != null && VatRates != null)
            {
                // The selection is made under _fromInternal, so the VatRate setter neither writes
                // RateVAT back nor recalculates the new entity. When VatRates is still null,
                // LoadVatRates makes this selection later.
                _fromInternal = true;
                VatRate = VatRates.FirstOrDefault(x => x.VatSort == Data.RateVAT);
                _fromInternal = false;
            }
        }

        private void OnSessionChanged(SessionChanged e)
        {
            // Only a change of the session's company matters here, because VatVisibility depends
            // only on the company's payer type.
            if (!e.Property.Equals(nameof(CurrentSession.Company)))
            {
                return;
            }

            if (Data != null)
            {
                VatVisibility = IsItemTemplateInVatPayerMode();
            }
        }

        /// <summary>
        /// True when the current session company's PayerType is VatPayer. It is read after loading,
        /// on a company change, and in the same form for a new entity.
        /// </summary>
        private bool IsItemTemplateInVatPayerMode()
        {
            return App.Session.Company.PayerType == PayerTypeEnum.VatPayer;
        }

        /// <summary>
        /// Set in LoadDataAsync: visible only when the loaded entity has a non-blank PriceGroup.
        /// </summary>
        private bool _priceGroupVisible;
        public bool PriceGroupVisible
        {
            get => _priceGroupVisible;
            set
            {
                if (_priceGroupVisible == value)
                {
                    return;
                }
                _priceGroupVisible = value;
                RaisePropertyChanged(() => PriceGroupVisible);
            }
        }

        /// <summary>
        /// Main button handler. In edit mode with unsaved changes, or with a new entity
        /// (Guid.Empty), it validates, rounds, recalculates and stores the entity, then leaves edit
        /// mode. A validation or calculation failure returns early and keeps edit mode on. In every
        /// other case a busy SyncManager shows a message and returns without toggling; if sync is
        /// not busy, the handler only flips IsInEditMode.
        /// </summary>
        public override async Task MainFabActionAsync()
        {
            if (IsInEditMode && (WasChanged || Data.Guid == Guid.Empty)) //non-Clean entity => saving
            {
                Errors.Clear();
                List<ValidationResult> outputValidationErrors = new List<ValidationResult>();
                if (Data == null)
                {
                    return;
                }

                // Errors from validation collect in outputValidationErrors. On failure they are
                // attached to Errors, bound views are notified, and edit mode stays on.
                if (await ValidateEntity(outputValidationErrors))
                {
                    //attach command tokens
                    MainFabCommandTokenSource?.Cancel();

                    // Any save still running from an earlier press is cancelled before a new token
                    // source is created for this save.
                    MainFabCommandTokenSource = new CancellationTokenSource();
                    //remove floating point digits after ideal amount
                    Data.UnitPrice = Math.Round(Data.UnitPrice.Value, 4);
                    // UnitPrice and Quantity keep four decimals and DiscountPercentage keeps two.
                    // For example, a unit price of 12.345678 is stored as 12.3457 and a discount
                    // of 10.5549 as 10.55. UnitPrice and Quantity are nullable and are read
                    // through .Value.
                    Data.DiscountPercentage = Math.Round(Data.DiscountPercentage, 2);
                    Data.Quantity = Math.Round(Data.Quantity.Value, 4);

                    //recalculate
                    if (Recalculate(true))
                    {
                        // Reaching here means Recalculate(true) computed totals from the rounded
                        // values. On a calculation failure it already showed a message, and the
                        // else branch returns.
                        NotifyHideKeyboard();

                        try
                        {
                            // A Guid.Empty entity has never been stored, so it is inserted. A
                            // stored entity is marked changed and updated. In both cases the
                            // entity then goes to SyncManager.AsyncSendItem.
                            if (Data.Guid == Guid.Empty) await Mvx.IoCProvider.Resolve<ItemTemplateService>().InsertEntityAsync(Data, MainFabCommandTokenSource.Token);
                            else
                            {
                                Data.Changed();
                                await Mvx.IoCProvider.Resolve<ItemTemplateService>().UpdateEntityAsync(Data, MainFabCommandTokenSource.Token);
                            }
                            SyncManager.AsyncSendItem(Data);
                        }

                        catch (OperationCanceledException)
                        {
                        }

                        // Also reached after a cancelled save, because OperationCanceledException
                        // is swallowed above. The flags are cleared either way, and edit mode is
                        // toggled off below.
                        WasChanged = false;
                        IsConcept = false;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    AttachErrors(outputValidationErrors);
                    RaisePropertyChanged(() => Errors);
                    NotifyErrorEvent();
                    return;
                }
            }
            else if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                return;
            }

            if (!IsInEditMode)
            {
                // When entering edit mode, the handler is removed before it is added, so repeated
                // toggles leave a single Data_PropertyChanged subscription on this Data instance.
                Data.PropertyChanged -= Data_PropertyChanged;
                Data.PropertyChanged += Data_PropertyChanged;
            }
            IsInEditMode = !IsInEditMode;
        }

        /// <summary>
        /// Reacts to edits on Data unless _fromInternal marks them as the view model's own writes.
        /// In edit mode any change sets WasChanged, which MainFabActionAsync uses to decide whether
        /// to save.
        /// </summary>
        protected override void _data_PropertyChanged(object sender, PropertyChangedEventArgs eP)
        {
            if (_fromInternal)
            {
                return;
            }

            if (IsInEditMode)
            {
                WasChanged = true;
            }

            if (eP.PropertyName.Equals(nameof(ItemTemplate.ReverseCharge)) ||
                eP.PropertyName.Equals(nameof(ItemTemplate.PayVAT)))
            {
                if (PriceTypes != null)
                {
                    // The match is assigned through the PriceType setter while _fromInternal is
                    // false. The flags are therefore written back unchanged under the guard, and
                    // Recalculate runs unless one is already in progress.
                    PriceType = PriceTypes.FirstOrDefault(x =>
                        x.IsReverseCharge == Data.ReverseCharge && x.IsVatIncluded == Data.PayVAT);
                }
            }

            if (eP.PropertyName.Equals(nameof(ItemTemplate.RateVAT)))
            {
                if (VatRates != null)
                {
                    // Same pattern for the rate. If RateVAT changes to a sort that matches a
                    // loaded entry, the VatRate setter writes that VatSort back under the guard
                    // and recalculates. With no match, VatRate becomes null and nothing is written
                    // or recalculated.
                    VatRate = VatRates.FirstOrDefault(x => x.VatSort == Data.RateVAT);
                }
            }

            if (eP.PropertyName.Equals(nameof(ItemTemplate.Quantity)) || eP.PropertyName.Equals(nameof(ItemTemplate.DiscountPercentage)) || eP.PropertyName.Equals(nameof(ItemTemplate.UnitPrice)))
            {
                if (IsInEditMode)
                {
                    // Quantity, discount and unit price edits recalculate only in edit mode, and
                    // show no warning on failure.
                    Recalculate(false);
                }
            }

            if (eP.PropertyName.Equals(nameof(ItemTemplate.PurchaseRateVat)))
            {
                if (VatRates != null)
                {
                    // PurchaseRateVat is an enum, cast to int for comparison with VatSort. The
                    // PurchaseVatRate setter writes it back but does not recalculate.
                    PurchaseVatRate = VatRates.FirstOrDefault(x => x.VatSort == (int)Data.PurchaseRateVat);
                }
            }

            if (eP.PropertyName.In(nameof(ItemTemplate.PurchasePayVat), nameof(ItemTemplate.PurchaseReverseCharge)) && PurchasePriceTypes != null)
            {
                // Assigned through the PurchasePriceType setter, which writes both purchase flags
                // back under the guard. Changes to purchase values never trigger Recalculate.
                PurchasePriceType = PurchasePriceTypes.FirstOrDefault(x =>
                    x.IsVatIncluded == Data.PurchasePayVat && x.IsReverseCharge == Data.PurchaseReverseCharge);
            }

            if (eP.PropertyName.In( nameof(ItemTemplate.Type), nameof(ItemTemplate.PhSyncDate)))
            {
                // Both edit flags are refreshed when Type or PhSyncDate change on Data.
                RaisePropertyChanged(() => CanEditAllProperties);
                RaisePropertyChanged(() => IsInEditModeAndPhSyncDateIsNull);
            }

            if (eP.PropertyName.Equals(nameof(ItemTemplate.PhSyncDate)))
            {
                RaisePropertyChanged(() => IsBriefAndDetailedDescriptionEditableTextViewAllowed);
            }

            base._data_PropertyChanged(sender, eP);
        }

        /// <summary>
        /// True while Data is null or has no PhSyncDate. It is re-raised from _data_PropertyChanged
        /// when PhSyncDate changes.
        /// </summary>
        public bool IsBriefAndDetailedDescriptionEditableTextViewAllowed => Data?.PhSyncDate == null;

        /// <summary>
        /// Forwards every property change to three of the children: detail, note and description.
        /// When IsLoadDataAsyncInProgress turns false, a new token source is created and the VAT
        /// rate load is started without awaiting it.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            DetailViewModel.OnParentViewModelPropertyChanged(args);
            NoteViewModel.OnParentViewModelPropertyChanged(args);
            ItemTemplateBriefAndDetailedDescriptionChildViewModel.OnParentViewModelPropertyChanged(args);

            if (args.PropertyName.Equals(nameof(IsLoadDataAsyncInProgress)))
            {
                if (!IsLoadDataAsyncInProgress)
                {
                    _loadVatRatesCancellationTokenSource = new CancellationTokenSource();
                    LoadVatRates(_loadVatRatesCancellationTokenSource.Token);
                }
            }
        }

        /// <summary>
        /// Creates a new ItemTemplate from the factory with _fromInternal set, so the assignment is
        /// not treated as a user edit. VatVisibility is then set from the company payer type. The
        /// VAT rate load starts here unless data loading is still running; in that case
        /// OnPropertyChanged starts it when loading finishes.
        /// </summary>
        protected override async Task CreateNewEntityAsync()
        {
            _fromInternal = true;
            Data = await ItemTemplateFactory.GetInstance().Instantiate();
            _fromInternal = false;
            VatVisibility = App.Session.Company.PayerType == PayerTypeEnum.VatPayer;
            if (!IsLoadDataAsyncInProgress)
            {
                _loadVatRatesCancellationTokenSource = new CancellationTokenSource();
                LoadVatRates(_loadVatRatesCancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Runs in order. First it checks whether any registration number exists, which sets tab
        /// visibility. Then the base load runs. When Data.IsCompleteOrSuite() is true, the result's
        /// PositiveAvailableQuantity from ItemTemplateService is stored on Data. VatVisibility is
        /// set even when Data is null.
        /// </summary>
        protected override async Task LoadDataAsync(CancellationToken token)
        {
            IsRegistrationNumberTabVisible = await Mvx.IoCProvider.Resolve<RegistrationNumberService>().ExistAnyEntityAsync(token);
            await base.LoadDataAsync(token);
            if (Data != null)
            {
                if (Data.IsCompleteOrSuite())
                {
                    ItemTemplateAvailableQuantityResult itemTemplateAvailableQuantityForCompletOrSuiteResult = await Mvx
                        .IoCProvider.Resolve<ItemTemplateService>()
                        .GetAvailableQuantityForCompletOrSuiteAsync(Data.Guid, token);
                    Data.AvailableQuantityOnDevice =
                        itemTemplateAvailableQuantityForCompletOrSuiteResult.PositiveAvailableQuantity;
                }

                PriceGroupVisible = Data.PriceGroup.IsNullOrWhiteSpace() == false;
            }

            VatVisibility = IsItemTemplateInVatPayerMode();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it, and VatRates and the selections appear
        /// later. VatRates starts as an empty list, so readers have a list while the fetch runs.
        /// The fetched list then replaces it.
        /// </summary>
        private async void LoadVatRates(CancellationToken token)
        {
            if (_vatRates == null)
            {
                _vatRates = new List<VatRateItem>();
            }

            try
            {
                VatRates = await Mvx.IoCProvider.Resolve<IVatRateItemService>().GetVatRateItemsAsync(token);
                if (Data != null)
                {
                    // For Complet and Suite items whose RateVAT is 6, an entry is put first in the
                    // list: VatSort 6, empty Value, zero tariff and coefficient. This lets the
                    // lookup below find a matching VatRate.
                    if (Data.Type.In(ItemTemplateTypeEnum.Complet, ItemTemplateTypeEnum.Suite))
                        if (Data.RateVAT == 6)
                        {
                            VatRateItem vatRateItem = new VatRateItem()
                                { VatSort = 6, Value = string.Empty, VatTariff = 0, Coefficient = 0 };
                            VatRates.Insert(0, vatRateItem);
                        }

                    // Both selections are made under _fromInternal, so VatRate neither writes back
                    // nor recalculates. PurchaseVatRate ignores the flag and writes the same sort
                    // back to Data.PurchaseRateVat, a change that _data_PropertyChanged skips
                    // while the flag is set.
                    _fromInternal = true;
                    VatRate = VatRates.FirstOrDefault(x => x.VatSort == Data.RateVAT);
                    PurchaseVatRate = VatRates.FirstOrDefault(x => x.VatSort == (int)Data.PurchaseRateVat);

                    _fromInternal = false;
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private bool vatVisibility;
        /// <summary>
        /// Changing it also raises RecapitulationTotalPriceText, which returns
        /// SharedStrings.TotalPrice when the flag is false and SharedStrings.ITTotalPrice when it
        /// is true.
        /// </summary>
        public bool VatVisibility
        {
            get => vatVisibility;
            set
            {
                if (vatVisibility == value)
                {
                    return;
                }

                vatVisibility = value;
                RaisePropertyChanged(() => RecapitulationTotalPriceText);
                RaisePropertyChanged(() => VatVisibility);
            }
        }

        public string RecapitulationTotalPriceText
        {
            get
            {
                if (VatVisibility == false)
                {
                    return SharedStrings.TotalPrice;
                }

                return SharedStrings.ITTotalPrice;
            }
        }

        /// <summary>
        /// PriceTypes and PurchasePriceTypes both return PriceType.Items, so the sale and purchase
        /// pickers offer the same entries.
        /// </summary>
        public List<PriceType> PriceTypes => PriceType.Items;

        public List<PriceType> PurchasePriceTypes => PriceType.Items;

        /// <summary>
        /// Starts as an empty item rather than null, until VatRates are loaded and a match is
        /// selected.
        /// </summary>
        private VatRateItem _vatRate = new();

        /// <summary>
        /// The setter has no equality check and always raises VatRate. A non-null value set from
        /// outside is written to Data.RateVAT under _fromInternal, then triggers Recalculate(false)
        /// unless one is running. Internal selections and null values only update the field.
        /// </summary>
        public VatRateItem VatRate
        {
            get => _vatRate;
            set
            {
                _vatRate = value;
                if (_vatRate != null && !_fromInternal)
                {
                    _fromInternal = true;
                    Data.RateVAT = _vatRate.VatSort;
                    _fromInternal = false;
                    if (!_isRecalculating)
                        Recalculate(false);
                }
                RaisePropertyChanged(() => VatRate);
            }
        }

        private List<VatRateItem> _vatRates;
        /// <summary>
        /// Setting it raises VatRates but does not reselect VatRate; LoadVatRates makes that
        /// selection after assigning.
        /// </summary>
        public List<VatRateItem> VatRates
        {
            get => _vatRates;
            set
            {
                _vatRates = value;
                RaisePropertyChanged(() => VatRates);
            }
        }

        private VatRateItem purchaseVatRate = new ();
        /// <summary>
        /// Compared by reference, so assigning the same item does nothing. Otherwise a non-null
        /// item's VatSort is cast to VatSortType and stored in Data.PurchaseRateVat. Unlike
        /// VatRate, this setter neither checks _fromInternal nor recalculates.
        /// </summary>
        public VatRateItem PurchaseVatRate
        {
            get => purchaseVatRate;
            set
            {
                if (purchaseVatRate == value)
                {
                    return;
                }

                purchaseVatRate = value;
                if (purchaseVatRate != null)
                    Data.PurchaseRateVat = (VatSortType)purchaseVatRate.VatSort;
                RaisePropertyChanged(() => PurchaseVatRate);
            }
        }

        /// <summary>
        /// Derived, not stored: the getter returns the first entry whose flags equal Data's
        /// ReverseCharge and PayVAT. For example, ReverseCharge false with PayVAT true selects the
        /// entry with IsReverseCharge false and IsVatIncluded true. The setter copies the chosen
        /// entry's two flags into Data under _fromInternal, then recalculates unless a
        /// recalculation is already running.
        /// </summary>
        public PriceType PriceType
        {
            get
            {
                return PriceTypes.FirstOrDefault(x =>
                    x.IsReverseCharge == Data?.ReverseCharge && x.IsVatIncluded == Data?.PayVAT);
            }
            set
            {
                if (!_fromInternal)
                {
                    _fromInternal = true;
                    Data.ReverseCharge = value.IsReverseCharge;
                    Data.PayVAT = value.IsVatIncluded;
                    _fromInternal = false;
                    if (!_isRecalculating)
                        Recalculate(false);
                }
                RaisePropertyChanged(() => PriceType);
            }
        }

        /// <summary>
        /// Purchase counterpart, derived from PurchaseReverseCharge and PurchasePayVat. Its setter
        /// copies the flags under _fromInternal and does not recalculate.
        /// </summary>
        public PriceType PurchasePriceType
        {
            get
            {
                return PurchasePriceTypes.FirstOrDefault(x =>
                    x.IsReverseCharge == Data?.PurchaseReverseCharge && x.IsVatIncluded == Data?.PurchasePayVat);
            }
            set
            {
                if (!_fromInternal)
                {
                    _fromInternal = true;
                    Data.PurchaseReverseCharge = value.IsReverseCharge;
                    Data.PurchasePayVat = value.IsVatIncluded;
                    _fromInternal = false;
                }

                RaisePropertyChanged(() => PurchasePriceType);
            }
        }

        /// <summary>
        /// Set for the whole of Recalculate and cleared on every return path. The VatRate and
        /// PriceType setters check it, so they start no second Recalculate while one runs.
        /// </summary>
        private bool _isRecalculating;
        /// <summary>
        /// Validates Quantity, UnitPrice and DiscountPercentage one at a time with DataAnnotations.
        /// A failure attaches the results to Errors; a pass removes the Errors keys named in
        /// validationResults. If any of the three fails, Errors is raised and false is returned
        /// without calculating; a valid quantity with an invalid unit price returns false even when
        /// the discount is valid. Otherwise the calculation service computes price and VAT from
        /// Data, VatRate and today's date. A failed result returns false and, when warning is true,
        /// shows a message without awaiting it.
        /// </summary>
        private bool Recalculate(bool warning)
        {
            _isRecalculating = true;
            // MemberName tells the validator which property's attributes to apply to the value
            // passed with it. A new context is built for each of the three properties.
            ValidationContext context = new ValidationContext(Data);
            context.MemberName = nameof(ItemTemplate.Quantity);
            List<ValidationResult> validationResults = new List<ValidationResult>();
            bool validationFailed = false;
            if (Validator.TryValidateProperty(Data.Quantity, context, validationResults) == false)
            {
                validationFailed = true;
                AttachErrors(validationResults);
            }
            else
            {
                foreach (var memberName in validationResults.SelectMany(result => result.MemberNames))
                {
                    if (Errors.ContainsKey(memberName))
                    {
                        Errors.Remove(memberName);
                    }
                }
            }

            context = new ValidationContext(Data);
            context.MemberName = nameof(ItemTemplate.UnitPrice);
            if (Validator.TryValidateProperty(Data.UnitPrice, context, validationResults) == false)
            {
                validationFailed = true;
                AttachErrors(validationResults);
            }
            else
            {
                foreach (var memberName in validationResults.SelectMany(result => result.MemberNames))
                {
                    if (Errors.ContainsKey(memberName))
                    {
                        Errors.Remove(memberName);
                    }
                }
            }

            context = new ValidationContext(Data);
            context.MemberName = nameof(ItemTemplate.DiscountPercentage);
            if (Validator.TryValidateProperty(Data.DiscountPercentage, context, validationResults) == false)
            {
                validationFailed = true;
                AttachErrors(validationResults);
            }
            else
            {
                foreach (var memberName in validationResults.SelectMany(result => result.MemberNames))
                {
                    if (Errors.ContainsKey(memberName))
                    {
                        Errors.Remove(memberName);
                    }
                }
            }
            
            if (validationFailed)
            {
                RaisePropertyChanged(() => Errors);
                _isRecalculating = false;
                return false;
            }
            
            var result = Mvx.IoCProvider.Resolve<IItemTemplateCalculationService>()
                .CalculatePriceAndVat(Data, VatRate, Mvx.IoCProvider.Resolve<IDateTimeService>().Today);
            if (result.IsOk)
            {
                _isRecalculating = false;
                return true;
            }
            _isRecalculating = false;
            if (warning)
            {
                UserInteractionService.ShowMessageAsync(SharedStrings.ErrorCantCalculate);
            }
            return false;
        }

        /// <summary>
        /// Forwards a replaced parent object to all six children. The last two are called only when
        /// they are not null.
        /// </summary>
        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            DetailViewModel.HandleParentChange(message);
            SellingPriceViewModel.HandleParentChange(message);
            ViewModel.HandleParentChange(message);
            NoteViewModel.HandleParentChange(message);
            RegistrationNumberListChildViewModel?.HandleParentChange(message);
            ItemTemplateBriefAndDetailedDescriptionChildViewModel?.HandleParentChange(message);
        }

        /// <summary>
        /// Forwards a change in the parent's data to the same six children, in the same order and
        /// with the same null checks.
        /// </summary>
        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            DetailViewModel.HandleDataChange(message);
            SellingPriceViewModel.HandleDataChange(message);
            ViewModel.HandleDataChange(message);
            NoteViewModel.HandleDataChange(message);
            RegistrationNumberListChildViewModel?.HandleDataChange(message);
            ItemTemplateBriefAndDetailedDescriptionChildViewModel?.HandleDataChange(message);
        }
    }
}
