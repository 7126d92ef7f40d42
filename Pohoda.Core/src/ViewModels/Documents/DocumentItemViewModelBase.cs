/*
 * Drives the edit screen for a single line item of a document. It loads the item from the item
 * service, or takes it from NavigationStaticCache when another screen hands it over, then resolves
 * its item template, registration number, VAT rates, activities and centres. Each selection the
 * user makes (activity, centre, VAT rate, price type, warranty, expiry, unit price) is written
 * straight back to Data. Edits to quantity, discount, unit price, VAT rate or price type clear any
 * manual VAT override and call Recalculate, which validates the inputs and then lets the
 * calculation service set the item's price and VAT. Saving validates the item, checks stock,
 * rounds the values, recalculates and publishes the item to the parent screen in a
 * MultiPickerMessage. Registration numbers are picked on a separate transfer screen, and the
 * chosen number comes back through a messenger subscription.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Caches;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.Providers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.DocumentItems;
using Pohoda.Core.Services.Calculations.ForeignCurrency;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Pohoda.Core.Services.Calculations.Rounding;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.ViewModels.Documents.InitParameters;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// TDocument and TDocumentFactory only shape behaviour through typeof lookups, the resolved
    /// document service and the item factory, which builds new items and fills in registration
    /// number data. TDocumentItem is the entity held in Data.
    /// </summary>
    public abstract class DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory> : EntityViewModelBase<TDocumentItem, DocumentItemViewModelInitParam>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
    {
        #region Fields
        /// <summary>
        /// Held so that UnsubscribeMessageHandlers can dispose the SessionChanged subscription. It
        /// is replaced on every SubscribeMessageHandlers call.
        /// </summary>
        protected MvxSubscriptionToken onSessionChangedSubscriptionToken;
        /// <summary>
        /// Assigned only while null, so repeated subscribe calls keep a single transfer handler
        /// alive until the token is disposed.
        /// </summary>
        private MvxSubscriptionToken onRegistrationNumberTransferredMvxSubscriptionToken;
        private ItemTemplate itemTemplate;
        private RegistrationNumber registrationNumber;
        /// <summary>
        /// The registration number the item carried when it was loaded. The stock check compares
        /// against it to decide whether the item's own earlier transfer must be subtracted, and the
        /// transfer screen receives it as the original item id.
        /// </summary>
        private Guid? originalRegistrationNumberGuid;
        private ItemTemplateTransferQuantityCalculationProvider itemTemplateTransferQuantityCalculationProvider;
        private List<WarrantyUnitEnum> warrantyUnitEnumList;
        /// <summary>
        /// Backing value for IsEditable. It is combined with IsInEditMode to gate every editable
        /// field.
        /// </summary>
        private bool _isEditable;
        private IDocumentService<TDocument> documentService;
        private IDocumentItemService<TDocumentItem> documentItemService;
        private IDocumentItemCalculationService<TDocument, TDocumentItem> calculationService;
        private IForeignCurrencyConverter foreignCurrencyConverter;
        private Activity selectedActivity;
        private List<Activity> activities;
        private Centre selectedCentre;
        private List<Centre> centres;
        private IRoundingService roundingService;
        private RoundingInfo unitPriceRoundingInfo;
        /// <summary>
        /// Holds the unit price the getter last produced. The setter compares incoming values
        /// against it, so setting the value currently shown does nothing.
        /// </summary>
        private decimal unitPrice;
        /// <summary>
        /// The item's index in the parent document's list. It is sent back in the publish message
        /// for newly created items.
        /// </summary>
        protected int ListPosition;
        private bool vatVisibility;
        private List<VatRateItem> _vatRates;
        /// <summary>
        /// True while Recalculate validates its inputs. The VatRate setter checks it and skips
        /// triggering another recalculation.
        /// </summary>
        protected bool _isRecalculating = false;
        #endregion Fields

        #region Properties
        public override string Title
        {
            get { return SharedStrings.DocumentItemTitle; }
        }

        #region RegistrationNumber

        public ItemTemplate ItemTemplate
        {
            get
            {
                return itemTemplate;
            }
            set
            {
                itemTemplate = value;
                RaisePropertyChanged("ItemTemplate");
            }
        }

        /// <summary>
        /// The setter uses reference equality, so assigning a freshly loaded instance of the same
        /// number still raises a change notification.
        /// </summary>
        public RegistrationNumber RegistrationNumber
        {
            get { return registrationNumber; }
            set
            {
                if (registrationNumber == value)
                    return;

                registrationNumber = value;
                RaisePropertyChanged(() => RegistrationNumber);
            }
        }

        /// <summary>
        /// False whenever the item type lacks registration-number-type support. Otherwise the
        /// template's number type must both carry a number and be one of the types the document
        /// service supports.
        /// </summary>
        public virtual bool IsRegistrationNumberVisible
        {
            get
            {
                if (Data is not IRegistrationNumberTypeSupport registrationNumberTypeSupport)
                {
                    return false;
                }

                return registrationNumberTypeSupport.ItemTemplateRegistrationNumberType.HasRegistrationNumber()
                       && registrationNumberTypeSupport.ItemTemplateRegistrationNumberType.In(DocumentService.SupportedRegistrationNumberTypes);
            }
        }

        protected ItemTemplateTransferQuantityCalculationProvider ItemTemplateTransferQuantityCalculationProvider
        {
            get
            {
                // Resolved once on first access and reused for every later stock check.
                return itemTemplateTransferQuantityCalculationProvider ?? (itemTemplateTransferQuantityCalculationProvider = Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>());
            }
        }

        /// <summary>
        /// A new command is built on each read. Its checks run in order: registration numbers
        /// enabled in the app, item linked to a template, template still usable for this document
        /// type, and number type allowed by the company. Only when all pass does it open the
        /// transfer screen.
        /// </summary>
        public IMvxAsyncCommand PickRegistrationNumberCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (!AppFeatureDetection.AreRegistrationNumbersSupported)
                    {
                        await UserInteractionService.ShowAlertAsync(SharedStrings.ProFunctionInfo);
                        return;
                    }

                    var documentItemGuid = Data.ItemTemplateGuid;
                    if (!documentItemGuid.HasValue)
                        return;

                    // A deleted or missing template, or one whose number type this document cannot
                    // transfer, stops the transfer agenda from opening.
                    if (ItemTemplate == null
                        || ItemTemplate.IsDeleted()
                        || ItemTemplate.RegistrationNumberType.NotIn(DocumentService.SupportedRegistrationNumberTypes))
                    {
                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Warning, SharedStrings.CannotOpenRegistrationNumberTransferAgendaDueToDeletedItemTemplate);
                        return;
                    }

                    if (ItemTemplate.RegistrationNumberType.NotIn(AppFeatureDetection.SupportedRegistrationNumbersByCompany))
                    {
                        await UserInteractionService.ShowAlertAsync(SharedStrings.SettingsNoSupportedRegistrationNumberInfo);
                        return;
                    }

                    // Guid.Empty stands in when no number is selected yet, so the filter list and
                    // the cache key below always get a value.
                    var selectedRegistrationNumberId = RegistrationNumber?.Guid ?? Guid.Empty;

                    var agendaType = Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>().GetRegistrationNumberTransferAgendaTypeByDocumentType(typeof(TDocument));

                    await Mvx.IoCProvider.Resolve<RegistrationNumberTransferAgendaFilterProvider>().CreateDefaultFilterWithItemTemplate(ItemTemplate,
                        new List<Guid>
                        {
                            selectedRegistrationNumberId
                        },
                        DocumentService.SupportedRegistrationNumberTypes,
                        isFilterOpenedFromItemTemplateTransferAgenda: false,
                        agendaType: agendaType,
                        showStockedRegistrationNumber: GetShowStockedRegistrationNumbers);

                    // Hands the current selection and the item quantity to the transfer screen
                    // through the static cache. The entry is keyed by the selected number's Guid
                    // and carries a blank grid row.
                    NavigationStaticCache.CachedObject = new Dictionary<Guid, TransferredRegistrationNumberInfo>
                    {
                        {
                            selectedRegistrationNumberId, new TransferredRegistrationNumberInfo(new RegistrationNumberTransferGridRow(), Data.Quantity ?? 0)
                        }
                    };

                    LogProvider.EventLog.LogEvent(LoggedEvent
                        .CreateWithIdentification("RegistrationNumberTransferGridOpened")
                        .WithEventProperty("Source", "FromDocumentItem")
                        .WithEventProperty("AgendaType", typeof(TDocument).Name));

                    // Quantity the transfer screen treats as already belonging to this item. With
                    // an empty MasterGuid it is the current quantity minus the originally
                    // transferred amount plus amounts in other unsaved items: Quantity 5, original
                    // 3, others 2 gives 5 - 3 + 2 = 4. Otherwise it is original plus others, 3 + 2
                    // = 5.
                    var originalQuantity = Data.MasterGuid.IsEmpty() ?
                        (Data.Quantity ?? 0) - InitParameters.OriginalTransferredRegistrationNumberQuantity + InitParameters.TransferredRegistrationNumberQuantityFromOtherUnsavedDocumentItems :
                        InitParameters.OriginalTransferredRegistrationNumberQuantity + InitParameters.TransferredRegistrationNumberQuantityFromOtherUnsavedDocumentItems;

                    // Single selection mode limits the pick to one number. The quantity check is
                    // switched on only for documents that move template stock.
                    await NavigationService.Navigate<ItemTemplateRegistrationNumberTransferViewModel, NavigationParentItemDetail>(
                        new NavigationParentItemDetail
                        {
                            ParentGuid = Data.ItemTemplateGuid.Value,
                            SingleItemSelectionMode = true,
                            IsItemTemplateQuantityCheckEnabled = DocumentService.IsDocumentAffectingItemTemplateQuantity,
                            OriginalItemQuantity = originalQuantity,
                            OriginalItemId = originalRegistrationNumberGuid ?? Guid.Empty,
                            DocumentTypeAssemblyQualifiedName = typeof(TDocument).AssemblyQualifiedName
                        });
                });
            }
        }
        #endregion RegistrationNumber

        #region Vat
        public IMvxAsyncCommand ClearVatCommand
        {
            get
            {
                // Drops the manual VAT override, swaps the editable box for the read-only label,
                // and recalculates without a warning so the VAT is derived again from price and
                // rate.
                return new MvxAsyncCommand(async () =>
                    {
                        if (Data is IVatModifiedByUserSupport vatModifiedByUserSupport)
                        {
                            vatModifiedByUserSupport.IsVatModifiedByUser = false;
                            RaisePropertyChanged(() => IsVatEditableTextBoxVisible);
                            RaisePropertyChanged(() => IsVatReadOnlyLabelVisible);

                            Recalculate(false);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Shown only while editing an item that supports manual VAT and currently has it
        /// overridden. It is hidden for exported documents and reverse-charge items.
        /// </summary>
        public virtual bool IsClearVatCommandVisible
        {
            get
            {
                return Data is IVatModifiedByUserSupport &&
                       IsInEditMode &&
                       ((IVatModifiedByUserSupport)Data).IsVatModifiedByUser &&
                       !InitParameters.DocumentExported && !Data.ReverseCharge;
            }
        }

        public IMvxAsyncCommand EditVatCommand
        {
            get
            {
                // Only raises the override flag and toggles visibility. No recalculation runs, so
                // the current VAT value stays in the box for the user to change.
                return new MvxAsyncCommand(async () =>
                    {
                        if (Data is IVatModifiedByUserSupport vatModifiedByUserSupport)
                        {
                            vatModifiedByUserSupport.IsVatModifiedByUser = true;
                            RaisePropertyChanged(() => IsVatEditableTextBoxVisible);
                            RaisePropertyChanged(() => IsVatReadOnlyLabelVisible);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Mirrors the clear command's conditions, but for the not-yet-overridden state. It is also
        /// hidden when the VAT rate is 0, because there is no VAT to adjust.
        /// </summary>
        public virtual bool IsEditVatCommandVisible
        {
            get
            {
                return Data is IVatModifiedByUserSupport &&
                       IsInEditMode &&
                       !((IVatModifiedByUserSupport)Data).IsVatModifiedByUser
                       && !InitParameters.DocumentExported && !Data.ReverseCharge && Data.RateVAT != 0;
            }
        }

        /// <summary>
        /// When VAT is visible, exactly one of the read-only label and the editable box is shown,
        /// chosen by the override flag. Both are hidden when VatVisibility is false.
        /// </summary>
        public bool IsVatReadOnlyLabelVisible
        {
            get
            {
                if (!VatVisibility)
                    return false;

                return !(Data is IVatModifiedByUserSupport vatModifiedByUserSupport && vatModifiedByUserSupport.IsVatModifiedByUser);
            }
        }

        public virtual bool IsVatEditableTextBoxVisible
        {
            get
            {
                if (!VatVisibility)
                    return false;

                return Data is IVatModifiedByUserSupport vatModifiedByUserSupport && vatModifiedByUserSupport.IsVatModifiedByUser;
            }
        }
        #endregion Vat

        #region CustomTitle
        /// <summary>
        /// Passed to the registration number filter. Subclasses override it to change whether
        /// stocked numbers are listed.
        /// </summary>
        protected virtual bool GetShowStockedRegistrationNumbers => true;
        #endregion CustomTitle

        #region Warranty
        /// <summary>
        /// Null when the item type does not implement IWarrantySupport. SelectedWarrantyUnit reads
        /// through it without a null check, so IsWarrantyVisible should gate any use.
        /// </summary>
        private IWarrantySupport WarrantySupport => Data as IWarrantySupport;

        /// <summary>
        /// Choosing the default or Void unit clears the length. Choosing a real unit while the
        /// length is empty sets it to 1, so a unit never sits without a length. For example,
        /// switching from Void with no length to a time unit gives length 1.
        /// </summary>
        public WarrantyUnitEnum SelectedWarrantyUnit
        {
            get => WarrantySupport.WarrantyUnit;
            set
            {
                WarrantySupport.WarrantyUnit = value;

                if(value.In(default, WarrantyUnitEnum.Void))
                {
                    WarrantySupport.WarrantyLength = null;
                }
                else if (!WarrantySupport.WarrantyLength.HasValue)
                {
                    WarrantySupport.WarrantyLength = 1;
                }

                RaisePropertyChanged(() => SelectedWarrantyUnit);
                RaisePropertyChanged(() => IsWarrantyLengthVisible);
            }
        }

        /// <summary>
        /// The full list of enum values, built once and cached.
        /// </summary>
        public List<WarrantyUnitEnum> WarrantyUnitEnumList => warrantyUnitEnumList ?? (warrantyUnitEnumList = EnumHelper.GetEnumValuesAsList<WarrantyUnitEnum>());

        /// <summary>
        /// Decided by the item's static type rather than by the current Data instance, so it does
        /// not change when Data is swapped.
        /// </summary>
        public bool IsWarrantyVisible => typeof(IWarrantySupport).IsAssignableFrom(typeof(TDocumentItem));

        public bool IsWarrantyLengthVisible => IsWarrantyVisible && SelectedWarrantyUnit.NotIn(default, WarrantyUnitEnum.Void);
        #endregion

        #region Expiration
        /// <summary>
        /// Null for item types without expiration support. Like WarrantySupport, the date property
        /// reads through it without a null check.
        /// </summary>
        private IRegistrationNumberWithExpirationSupport RegistrationNumberWithExpirationSupport => Data as IRegistrationNumberWithExpirationSupport;

        public DateTime? RegistrationNumberExpirationDate
        {
            get => RegistrationNumberWithExpirationSupport.ExpirationDate;
            // Also notifies CanClearExpirationDate, which depends on whether a date is set.
            set
            {
                RegistrationNumberWithExpirationSupport.ExpirationDate = value;
                RaisePropertyChanged(() => RegistrationNumberExpirationDate);
                RaisePropertyChanged(() => CanClearExpirationDate);
            }
        }

        /// <summary>
        /// Only batch-type registration numbers show an expiry date. It is false when the item has
        /// no expiration support.
        /// </summary>
        public bool IsExpirationVisible => RegistrationNumberWithExpirationSupport?.ItemTemplateRegistrationNumberType.IsBatch() ?? false;

        public bool CanClearExpirationDate => CanEditSignificantProperties && RegistrationNumberExpirationDate.HasValue;

        public MvxCommand ClearExpirationDateCommand
        {
            // Setting the date to null runs the normal setter, so the clear button disables itself
            // afterwards.
            get => new MvxCommand(() => RegistrationNumberExpirationDate = null);
        }
        #endregion

        // Global enable/disable switch for fields in front
        public bool IsEditable
        {
            get => _isEditable;

            set
            {
                _isEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

        /// <summary>
        /// The first link of the editability chain. CanEditSignificantProperties adds the init flag
        /// on top of it, and the RaisePropertyChanged override refreshes each dependent flag in
        /// turn.
        /// </summary>
        public virtual bool CanEditProperties =>
            IsInEditMode && IsEditable;

        public virtual bool CanEditSignificantProperties =>
            CanEditProperties && InitParameters.CanEditDocumentItemSignificantData;

        /// <summary>
        /// Checks run in order: significant edits blocked gives false; service items give true; no
        /// template gives true; otherwise editing is allowed only while the template has no
        /// PhSyncDate.
        /// </summary>
        public bool CanEditNameCodeUnit
        {
            get
            {
                if (!CanEditSignificantProperties)
                {
                    return false;
                }

                if (Data?.ItemTemplateType == (int)ItemTemplateTypeEnum.Service)
                {
                    return true;
                }

                var itemTemplate = ItemTemplate;
                if (itemTemplate == null)
                {
                    return true;
                }

                return !itemTemplate.PhSyncDate.HasValue;
            }
        }

        /// <summary>
        /// Subclasses override these visibility flags for document types that track delivered,
        /// transferred or refunded quantities.
        /// </summary>
        public virtual bool IsDeliveredQuantityVisible
        {
            get => false;
        }

        public virtual bool IsTransferredQuantityVisible
        {
            get => false;
        }

        public virtual bool IsRefundedQuantityVisible
        {
            get => false;
        }

        /// <summary>
        /// The quantity this item had already taken from template stock when the screen opened. The
        /// stock check subtracts it so the item is not counted twice.
        /// </summary>
        private decimal OriginalTransferredItemTemplateQuantity { get; set; }

        public decimal TransferredItemTemplateQuantityFromOtherUnsavedDocumentItems { get; set; }

        protected IDocumentService<TDocument> DocumentService
        {
            // The document service and item service are resolved once on first use and then
            // reused.
            get { return documentService ?? (documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>()); }
        }
        protected IDocumentItemService<TDocumentItem> DocumentItemService
        {
            get { return documentItemService ?? (documentItemService = Mvx.IoCProvider.Resolve<IDocumentItemService<TDocumentItem>>()); }
        }
        protected IDocumentItemCalculationService<TDocument, TDocumentItem> CalculationService
        {
            // Created on first use with the VAT calculation method and date from InitParameters,
            // so those parameters must be in place before any recalculation.
            get => calculationService ?? (calculationService = DocumentItemCalculationServiceProvider.Instance.CreateDocumentItemCalculationService<TDocument, TDocumentItem>(InitParameters.VatCalculationMethod, InitParameters.DocumentDateForDeterminingVatCalculationMethod));
        }

        public IForeignCurrencyConverter ForeignCurrencyCalculationService
        {
            get { return foreignCurrencyConverter ?? (foreignCurrencyConverter = Mvx.IoCProvider.Resolve<IForeignCurrencyConverter>()); }
        }

        #region Activity

        public bool IsActivityEditable
        {
            // Requires both the company's activity setting and general edit rights. The centre
            // flag below follows the same rule.
            get { return (App.Session.Company).IsActivityUsed && CanEditProperties; }
        }

        /// <summary>
        /// A placeholder put at the head of the activity list to stand for "none". Selecting it
        /// writes a null ActivityGuid.
        /// </summary>
        protected Activity NotSelectedActivity { get; }

        public Activity SelectedActivity
        {
            get { return selectedActivity; }

            set
            {
                // Null is mapped to the placeholder, so the selection is never null after a set
                // and the picker always shows an entry.
                if (value == null)
                {
                    value = NotSelectedActivity;
                }

                if (selectedActivity == value)
                    return;

                selectedActivity = value;
                if (Data != null)
                {
                    if (selectedActivity != NotSelectedActivity)
                    {
                        Data.ActivityGuid = selectedActivity.Guid;
                    }
                    else
                    {
                        Data.ActivityGuid = null;
                    }
                }

                RaisePropertyChanged(() => SelectedActivity);
            }
        }

        /// <summary>
        /// Replaced only with a different list instance. Mutating the current list in place raises
        /// no notification.
        /// </summary>
        public List<Activity> Activities
        {
            get
            {
                return activities;
            }

            set
            {
                if (activities == value)
                    return;

                activities = value;
                RaisePropertyChanged(() => Activities);
            }
        }
        #endregion Activity

        #region Centre

        public bool IsCentreEditable
        {
            get { return (App.Session.Company).IsCentreUsed && CanEditProperties; }
        }

        /// <summary>
        /// The centre counterpart of NotSelectedActivity. SelectedCentre maps it to a null
        /// CentreGuid.
        /// </summary>
        protected Centre NotSelectedCentre { get; }

        public Centre SelectedCentre
        {
            get { return selectedCentre; }

            set
            {
                // Same rules as SelectedActivity: null becomes the placeholder, and only a real
                // centre writes its Guid to Data.
                if (value == null)
                {
                    value = NotSelectedCentre;
                }

                if (selectedCentre == value)
                    return;

                selectedCentre = value;
                if (Data != null)
                {
                    if (selectedCentre != NotSelectedCentre)
                    {
                        Data.CentreGuid = selectedCentre.Guid;
                    }
                    else
                    {
                        Data.CentreGuid = null;
                    }
                }

                RaisePropertyChanged(() => SelectedCentre);
            }
        }

        public List<Centre> Centres
        {
            get
            {
                return centres;
            }

            set
            {
                if (centres == value)
                    return;

                centres = value;
                RaisePropertyChanged(() => Centres);
            }
        }
        #endregion Centre

        /// <summary>
        /// Null and not editable by default. Subclasses that support return types override these.
        /// </summary>
        public virtual List<EkasaReturnType> EkasaReturnTypeList => default;

        public virtual bool IsReturnTypeEditable => false;

        public virtual bool IsEkasaRefIdEditable => false;

        #region Prices

        public IRoundingService RoundingService
        {
            get => roundingService ?? (roundingService = Mvx.IoCProvider.Resolve<IRoundingService>());
        }

        /// <summary>
        /// Rounding settings for unit prices, fetched from the document rounding provider once and
        /// cached.
        /// </summary>
        public RoundingInfo UnitPriceRoundingInfo
        {
            get => unitPriceRoundingInfo ?? (unitPriceRoundingInfo = Mvx.IoCProvider.Resolve<IDocumentRoundingInfoProvider>().GetRoundingInfo().UnitPrice);
        }

        public decimal UnitPrice
        {
            // For foreign-currency items the price shown is the foreign-currency one. The getter
            // also stores what it returns in unitPrice, and that is the value the setter compares
            // against.
            get => unitPrice = Data is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem ? foreignCurrencyDocumentItem.UnitPriceInForeignCurrency : Data?.UnitPrice ?? 0.00m;
            set
            {
                // A single unit is converted, so the conversion yields a per-unit home-currency
                // price.
                var quantity = 1;

                if (unitPrice == value)
                {
                    return;
                }

                unitPrice = value;

                if (Data != null)
                {
                    if (Data is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem)
                    {
                        // The foreign price is rounded first and then converted with the
                        // document's currency and exchange rate. Data.UnitPrice always holds the
                        // home-currency value.
                        foreignCurrencyDocumentItem.UnitPriceInForeignCurrency = RoundingService.Round(unitPrice, UnitPriceRoundingInfo);

                        var convertInfo = new ForeignCurrencyUnitPriceConvertInfo(
                            foreignCurrencyDocumentItem.UnitPriceInForeignCurrency,
                            UnitPriceRoundingInfo,
                            InitParameters.CurrencyGuid, InitParameters.ExchangeRate, quantity);

                        Data.UnitPrice = ForeignCurrencyCalculationService.ConvertUnitPriceToHomeCurrency(convertInfo);
                    }
                    else
                    {
                        // Home-currency items store the rounded input directly.
                        Data.UnitPrice = RoundingService.Round(unitPrice, UnitPriceRoundingInfo);
                    }
                }

                RaisePropertyChanged(() => UnitPrice);
            }
        }
        #endregion Prices

        /// <summary>
        /// Starts as an empty VatRateItem rather than null, until LoadVatRates picks the entry
        /// matching the item's rate.
        /// </summary>
        private VatRateItem _vatRate = new VatRateItem();

        /// <summary>
        /// Builds the two "not selected" placeholders. Their codes carry the localized label shown
        /// in the pickers.
        /// </summary>
        protected DocumentItemViewModelBase()
        {
            NotSelectedActivity = new Activity
            {
                Code = SharedStrings.NotSelected
            };

            NotSelectedCentre = new Centre
            {
                Code = SharedStrings.NotSelected
            };
        }

        /// <summary>
        /// Spreads one change notification to everything derived from it. An IsEditable change
        /// raises CanEditProperties, which raises CanEditSignificantProperties, which in turn
        /// raises the six significant-field flags. Each step awaits the previous one, so the flags
        /// refresh in dependency order.
        /// </summary>
        public override async Task RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            await base.RaisePropertyChanged(e);

            if (e.PropertyName.In("IsInEditMode", "IsEditable"))
            {
                await RaisePropertyChanged(() => CanEditProperties);
            }

            if (e.PropertyName == nameof(CanEditSignificantProperties))
            {
                await RaisePropertyChanged(() => CanEditNameCodeUnit);
                await RaisePropertyChanged(() => CanEditQuantity);
                await RaisePropertyChanged(() => IsVatRateEditable);
                await RaisePropertyChanged(() => IsUnitPriceEditable);
                await RaisePropertyChanged(() => IsPriceTypeEditable);
                await RaisePropertyChanged(() => IsDiscountPercentageEditable);
            }

            if (e.PropertyName == nameof(CanEditProperties))
            {
                await RaisePropertyChanged(() => CanEditSignificantProperties);
                await RaisePropertyChanged(() => IsActivityEditable);
                await RaisePropertyChanged(() => IsCentreEditable);
            }

            // Replacing Data refreshes every property that reads from it.
            if (e.PropertyName.Equals(nameof(Data)))
            {
                await RaisePropertyChanged(() => CanEditNameCodeUnit);
                await RaisePropertyChanged(() => CanEditQuantity);

                await RaisePropertyChanged(() => PriceType);
                await RaisePropertyChanged(() => UnitPrice);

                await RaisePropertyChanged(() => IsRegistrationNumberVisible);

                await RaisePropertyChanged(() => WarrantySupport);
                await RaisePropertyChanged(() => SelectedWarrantyUnit);
                await RaisePropertyChanged(() => IsWarrantyLengthVisible);

                await RaisePropertyChanged(() => RegistrationNumberWithExpirationSupport);
                await RaisePropertyChanged(() => RegistrationNumberExpirationDate);
                await RaisePropertyChanged(() => IsExpirationVisible);
                await RaisePropertyChanged(() => CanClearExpirationDate);

                await RaisePropertyChanged(() => IsEditVatCommandVisible);
                await RaisePropertyChanged(() => IsClearVatCommandVisible);
                await RaisePropertyChanged(() => IsVatEditableTextBoxVisible);
                await RaisePropertyChanged(() => IsVatReadOnlyLabelVisible);

                // Re-selects the VAT rate entry matching the new item's rate. If nothing matches,
                // VatRate becomes null.
                if (Data != null && VatRates != null)
                {
                    VatRate = VatRates.FirstOrDefault(x => x.VatSort == Data.RateVAT);
                }
            }
        }

        /// <summary>
        /// Reacts to edits on the item itself. Any change made in edit mode marks the screen as
        /// changed.
        /// </summary>
        protected override void _data_PropertyChanged(object sender, PropertyChangedEventArgs eP)
        {
            base._data_PropertyChanged(sender, eP);
            if (IsInEditMode)
            {
                WasChanged = true;
            }

            // Reverse charge or VAT inclusion changes the VAT buttons and the price type entry
            // matching the new pair of flags.
            if (eP.PropertyName.Equals("ReverseCharge") || eP.PropertyName.Equals("PayVAT"))
            {
                RaisePropertyChanged(() => IsEditVatCommandVisible);
                RaisePropertyChanged(() => IsClearVatCommandVisible);

                if (PriceTypes != null)
                {
                    PriceType = PriceTypes.FirstOrDefault(x => x.IsReverseCharge == Data.ReverseCharge && x.IsVatIncluded == Data.PayVAT);
                }

                RaisePropertyChanged(() => IsVatRateEditable);
            }

            // When RateVAT changes elsewhere, the picker follows it. Because Data already holds
            // the new rate, the VatRate setter only notifies and does not recalculate again.
            if (eP.PropertyName.Equals("RateVAT"))
            {
                RaisePropertyChanged(() => IsEditVatCommandVisible);

                if (VatRates != null)
                {
                    VatRate = VatRates.FirstOrDefault(x => x.VatSort == Data.RateVAT);
                }
            }

            // The four price inputs drop any manual VAT and recalculate silently, but only in edit
            // mode, so loading or resetting data in view mode triggers nothing.
            if (eP.PropertyName.Equals("Quantity") || eP.PropertyName.Equals("DiscountPercentage") || eP.PropertyName.Equals("UnitPrice") || eP.PropertyName.Equals("UnitPriceInForeignCurrency"))
            {
                if (IsInEditMode)
                {
                    ResetItemVatModification();
                    Recalculate(false);
                }
            }

            // For foreign-currency items, editing the foreign VAT amount recomputes the
            // home-currency VAT rather than running the full recalculation.
            if (Data is IForeignCurrencyDocumentItem && eP.PropertyName.Equals("PriceVatInForeignCurrency") && IsInEditMode)
            {
                RecalculateItemVat();
            }

            if (eP.PropertyName == nameof(Data.ItemTemplateType))
            {
                RaisePropertyChanged(() => CanEditNameCodeUnit);
            }

            if (Data is IVatModifiedByUserSupport && eP.PropertyName.Equals(nameof(IVatModifiedByUserSupport.IsVatModifiedByUser)))
            {
                RaisePropertyChanged(() => IsEditVatCommandVisible);
                RaisePropertyChanged(() => IsClearVatCommandVisible);
            }
        }

        public bool IsFromStaticCache { get; set; }

        /// <summary>
        /// Copies navigation parameters into view-model state. Edit mode starts only when it was
        /// requested and the item is editable.
        /// </summary>
        protected override void PrepareProperties()
        {
            base.PrepareProperties();

            InitParameters = InitParameters;

            ParentGuid = InitParameters.ParentGuid;
            ListPosition = InitParameters.ItemPosition;
            IsFromStaticCache = InitParameters.IsFromStaticCache;
            IsEditable = InitParameters.IsEditable;
            OriginalTransferredItemTemplateQuantity = InitParameters.OriginalTransferredItemTemplateQuantity;
            TransferredItemTemplateQuantityFromOtherUnsavedDocumentItems = InitParameters.TransferredItemTemplateQuantityFromOtherUnsavedDocumentItems;

            if (InitParameters.IsInEditMode && IsEditable)
            {
                IsInEditMode = true;
            }
        }

        /// <summary>
        /// On the static-cache path the item comes from the cache, which is emptied at once so a
        /// later screen does not reuse it. Any load still running is cancelled before the related
        /// data is loaded. Other paths fall back to the base loading and then fill the lists.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            if (IsFromStaticCache)
            {
                var cachedData = NavigationStaticCache.CachedObject as TDocumentItem;
                NavigationStaticCache.CachedObject = null;
                if (cachedData != null)
                {
                    Data = cachedData;
                    LoadDataTokenSource?.Cancel();
                    LoadDataTokenSource = new CancellationTokenSource();
                    await LoadInfoAsync(LoadDataTokenSource.Token);
                    return;
                }
            }

            await base.InitializeAsync();
            await LoadLists();
        }

        /// <summary>
        /// Rebuilds state from a saved bundle. An empty item is created first so the saved Guid has
        /// somewhere to go. Only the fields written by BackupState are read back; each falls back
        /// to its current value when the key is missing.
        /// </summary>
        protected override void RestoreState(IMvxBundle bundle)
        {
            InitParameters ??= new DocumentItemViewModelInitParam();

            ParentGuid = bundle.ReadValue("ParentGuid", ParentGuid);

            if (Data == null)
            {
                Data = new TDocumentItem();
            }

            Data.Guid = bundle.ReadValue("Guid", Data.Guid);

            ListPosition = bundle.ReadValue("Position", ListPosition);
            IsFromStaticCache = bundle.ReadValue("IsFromCache", IsFromStaticCache);
            IsEditable = bundle.ReadValue("IsEditable", IsEditable);
            InitParameters.CanEditDocumentItemSignificantData = bundle.ReadValue("InitParameters.CanEditDocumentItemSignificantData", InitParameters.CanEditDocumentItemSignificantData);
            OriginalTransferredItemTemplateQuantity = bundle.ReadValue("OriginalTransferredItemTemplateQuantity", OriginalTransferredItemTemplateQuantity);
        }

        /// <summary>
        /// The bundle holds only keys and flags, so a cached item is put back into
        /// NavigationStaticCache for InitializeAsync to pick up again.
        /// </summary>
        protected override void BackupState(IMvxBundle bundle)
        {
            if (IsFromStaticCache)
            {
                NavigationStaticCache.CachedObject = Data;
            }

            bundle.WriteValue("Guid", Data.Guid);
            bundle.WriteValue("ParentGuid", ParentGuid);
            bundle.WriteValue("Position", ListPosition);
            bundle.WriteValue("IsFromCache", IsFromStaticCache);
            bundle.WriteValue("IsEditable", IsEditable);
            bundle.WriteValue("InitParameters.CanEditDocumentItemSignificantData", InitParameters.CanEditDocumentItemSignificantData);
            bundle.WriteValue("OriginalTransferredItemTemplateQuantity", OriginalTransferredItemTemplateQuantity);
        }

        #region Sessions
        /// <summary>
        /// Only a company change matters here. VAT visibility is then taken from the item's own
        /// VAT-payer state.
        /// </summary>
        private void OnSessionChanged(SessionChanged e)
        {
            if (!e.Property.Equals("Company"))
            {
                return;
            }

            if (Data == null)
            {
                return;
            }

            VatVisibility = Data.IsItemInVatPayerMode();
        }
        #endregion Sessions

        #region LoadMethods
        /// <summary>
        /// Shows a busy indicator while it loads the item template and the registration number,
        /// then fills the lists. The original number Guid is recorded before the lookup, so it
        /// reflects the stored value even if the lookup fails. Cancellation is ignored. Other
        /// errors are logged and reported in an alert, and the indicator is always cleared.
        /// </summary>
        private async Task LoadInfoAsync(CancellationToken token)
        {
            try
            {
                BusyActionActivatorService.StartBusyActionWithDelay();

                if (Data?.ItemTemplateGuid != null)
                {
                    ItemTemplate = await Mvx.IoCProvider.Resolve<ItemTemplateService>().GetEntityAsync(Data.ItemTemplateGuid.Value, token);
                }

                if (Data is IRegistrationNumberSupport registrationNumberSupport)
                {
                    originalRegistrationNumberGuid = registrationNumberSupport.RegistrationNumberGuid;

                    if (registrationNumberSupport.RegistrationNumberGuid.HasValue)
                    {
                        RegistrationNumber = await Mvx.IoCProvider.Resolve<RegistrationNumberService>().GetEntityAsync(registrationNumberSupport.RegistrationNumberGuid.Value, token);
                    }
                }

                await LoadLists();
                await RaisePropertyChanged(() => IsVatRateEditable);
            }
            catch (OperationCanceledException)
            {
                //ignore
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, GetType().FullName + ".LoadInfoAsync()"));
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorLoadingData);
            }
            finally
            {
                BusyActionActivatorService.FinishBusyAction();
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. VAT rates load first so VatRate can be
        /// matched, and each list is filled before its preselection runs.
        /// </summary>
        private Task LoadLists()
        {
            LoadVatRates();

            VatVisibility = InitParameters.IsDocumentInVatPayerMode;

            LoadActivityList();
            PreselectActivity();
            LoadCentreList();
            PreselectCentre();

            Data.CurrencySymbol = InitParameters.CurrencySymbol;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Skipped only when the company does not use activities and the item has none, so an item
        /// already tied to an activity still gets a list. Deleted activities are dropped and the
        /// placeholder goes first. If no live activity remains, Activities keeps its previous
        /// value.
        /// </summary>
        private void LoadActivityList()
        {
            if (!App.Session.Company.IsActivityUsed && Data?.ActivityGuid.IsNullOrEmpty() == true)
            {
                return;
            }

            var activityList = App.Session.Activities.Where(x => !x.IsDeleted()).ToList();
            if (activityList.Any())
            {
                activityList.Insert(0, NotSelectedActivity);
                Activities = activityList;
            }
        }

        private void PreselectActivity()
        {
            if (Data != null && Activities != null)
            {
                // When no entry matches the item's Guid, Find returns null and the setter turns
                // that into the placeholder.
                SelectedActivity = Activities.Find(x => x.Guid == Data.ActivityGuid);
            }
        }

        private void LoadCentreList()
        {
            // Follows the same rules as the activity list, using the company's centre setting and
            // the item's CentreGuid.
            if (!App.Session.Company.IsCentreUsed && Data?.CentreGuid.IsNullOrEmpty() == true)
            {
                return;
            }

            var centreList = App.Session.Centres.Where(x => !x.IsDeleted()).ToList();
            if (centreList.Any())
            {
                centreList.Insert(0, NotSelectedCentre);
                Centres = centreList;
            }
        }

        private void PreselectCentre()
        {
            if (Data != null && Centres != null)
            {
                SelectedCentre = Centres.Find(x => x.Guid == Data.CentreGuid);
            }
        }

        protected override async Task LoadDataAsync(CancellationToken token)
        {
            // Fetches the item by Guid, then loads its template, registration number and lists
            // with the same cancellation token.
            Data = await Mvx.IoCProvider.Resolve<IDocumentItemService<TDocumentItem>>().GetEntityAsync(GetEntityGuidToLoad(), token);
            await LoadInfoAsync(token);
        }
        #endregion LoadMethods

        private void LoadVatRates()
        {
            // Loads the rates valid on the document's VAT date. The item's rate is matched by
            // VatSort, and FirstOrDefault leaves VatRate null when no rate matches.
            VatRates = Mvx.IoCProvider.Resolve<IVatRateItemService>().GetVatRateItemsFromAppSession(InitParameters.DocumentVatRateValidityDate);
            if (Data != null)
            {
                VatRate = VatRates.FirstOrDefault(x => x.VatSort == Data.RateVAT);
            }
        }

        #region Vat
        /// <summary>
        /// Switches the VAT controls and the total-price label together. Setting the same value
        /// again does nothing.
        /// </summary>
        public bool VatVisibility
        {
            get => vatVisibility;

            set
            {
                if (vatVisibility == value) return;

                vatVisibility = value;

                RaisePropertyChanged(() => RecapitulationTotalPriceText);
                RaisePropertyChanged(() => IsVatEditableTextBoxVisible);
                RaisePropertyChanged(() => IsVatReadOnlyLabelVisible);
                RaisePropertyChanged(() => VatVisibility);
            }
        }

        public string RecapitulationTotalPriceText
        {
            get
            {
                return VatVisibility ? SharedStrings.ITTotalPrice : SharedStrings.TotalPrice;
            }
        }
        #endregion Vat

        #region Prices

        /// <summary>
        /// Defaults to every known price type. Subclasses can narrow the list.
        /// </summary>
        public virtual List<PriceType> PriceTypes => PriceType.Items;

        public VatRateItem VatRate
        {
            get
            {
                return _vatRate;
            }

            // Writing RateVAT fires the item's RateVAT handler, which assigns the same entry back
            // and returns at the equality check. The manual override is cleared and a silent
            // recalculation runs unless Recalculate is already in progress. A null value is stored
            // without touching Data.
            set
            {
                if (_vatRate == value)
                {
                    return;
                }

                _vatRate = value;

                if (_vatRate != null)
                {
                    if (Data.RateVAT != _vatRate.VatSort)
                    {
                        Data.RateVAT = _vatRate.VatSort;

                        if (!_isRecalculating)
                        {
                            ResetItemVatModification();
                            Recalculate(false);
                        }
                    }
                }

                RaisePropertyChanged(() => VatRate);
            }
        }

        /// <summary>
        /// Gets or sets list of <see cref="VatRate"/> for visualization in the application.
        /// </summary>
        public List<VatRateItem> VatRates
        {
            get
            {
                return _vatRates;
            }

            set
            {
                _vatRates = value;
                RaisePropertyChanged(() => VatRates);
            }
        }

        /// <summary>
        /// Each of these per-field flags defaults to CanEditSignificantProperties, and subclasses
        /// can restrict individual fields.
        /// </summary>
        public virtual bool IsVatRateEditable =>
            CanEditSignificantProperties;

        public virtual bool IsUnitPriceEditable =>
            CanEditSignificantProperties;

        public virtual bool IsPriceTypeEditable =>
            CanEditSignificantProperties;

        public virtual bool CanEditQuantity =>
            CanEditSignificantProperties;

        public virtual bool IsDiscountPercentageEditable =>
            CanEditSignificantProperties;

        /// <summary>
        /// Has no backing field: the value is whichever price type matches the item's
        /// reverse-charge and VAT-included flags. The setter writes both flags, adjusts the VAT
        /// rate for received documents, clears manual VAT and recalculates.
        /// </summary>
        public PriceType PriceType
        {
            get
            {
                return PriceTypes?.FirstOrDefault(x => x.IsReverseCharge == Data?.ReverseCharge && x.IsVatIncluded == Data?.PayVAT);
            }

            set
            {
                if (PriceType == value)
                {
                    return;
                }

                Data.ReverseCharge = value.IsReverseCharge;
                Data.PayVAT = value.IsVatIncluded;
                UpdateVatRateAfterPriceTypeChanged();

                ResetItemVatModification();
                Recalculate(false);

                RaisePropertyChanged(() => PriceType);
            }
        }
        #endregion Prices

        /// <summary>
        /// Validates Quantity, UnitPrice and DiscountPercentage against their data annotations,
        /// then asks the calculation service to set price and VAT. Failures from all three checks
        /// collect in one results list and are attached to Errors. It returns false on any
        /// validation failure, or when the calculation fails; the message is shown only when
        /// warning is true.
        /// </summary>
        protected bool Recalculate(bool warning)
        {
            _isRecalculating = true;
            var validationContext = new ValidationContext(Data) { MemberName = "Quantity" };

            var results = new List<ValidationResult>();

            var hasError = false;
            // Validate the Quantity
            if (!Validator.TryValidateProperty(Data.Quantity, validationContext, results))
            {
                hasError = true;
                AttachErrors(results);
            }

            validationContext = new ValidationContext(Data) { MemberName = "UnitPrice" };

            // Validate the UnitPrice
            if (!Validator.TryValidateProperty(Data.UnitPrice, validationContext, results))
            {
                hasError = true;
                AttachErrors(results);
            }
            else
            {
                foreach (var validationResult in results)
                {
                    foreach (var memberName in validationResult.MemberNames)
                    {
                        if (Errors.ContainsKey(memberName))
                        {
                            Errors.Remove(memberName);
                        }
                    }
                }
            }

            validationContext = new ValidationContext(Data) { MemberName = "DiscountPercentage" };

            // Validate the DiscountPercentage
            if (!Validator.TryValidateProperty(Data.DiscountPercentage, validationContext, results))
            {
                hasError = true;
                AttachErrors(results);
            }
            else
            {
                foreach (var validationResult in results)
                {
                    foreach (var memberName in validationResult.MemberNames)
                    {
                        if (Errors.ContainsKey(memberName))
                        {
                            Errors.Remove(memberName);
                        }
                    }
                }
            }

            // With any invalid input, the errors are published and the price is left uncalculated.
            if (hasError)
            {
                RaisePropertyChanged(() => Errors);
                _isRecalculating = false;
                return false;
            }

            foreach (var validationResult in results)
            {
                foreach (var memberName in validationResult.MemberNames)
                {
                    if (Errors.ContainsKey(memberName))
                    {
                        Errors.Remove(memberName);
                    }
                }
            }

            _isRecalculating = false;
            // A missing exchange rate counts as 1, so home-currency documents run through the same
            // call.
            if (!CalculationService.CalculateAndSetDocumentItemPriceAndVat(
                Data,
                VatRate,
                InitParameters.ExchangeRate ?? 1m,
                exchangeRateQuantity: 1)
                .IsOk)
            {
                if (warning)
                {
                    UserInteractionService.ShowMessageAsync(SharedStrings.ErrorCantCalculate);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike Recalculate, this always shows the error message when the calculation fails.
        /// </summary>
        private void RecalculateItemVat()
        {
            if (!CalculationService.CalculateAndSetDocumentItemPriceVatInHomeCurrency(
                Data,
                VatRate,
                InitParameters.ExchangeRate ?? 1m,
                exchangeRateQuantity: 1)
                .IsOk)
            {
                UserInteractionService.ShowMessageAsync(SharedStrings.ErrorCantCalculate);
            }
        }

        /// <summary>
        /// Does nothing unless the item supports manual VAT and currently has it overridden.
        /// Otherwise it clears the flag and refreshes the four VAT controls.
        /// </summary>
        private void ResetItemVatModification()
        {
            if (Data is not IVatModifiedByUserSupport vatModifiedByUserSupport || !vatModifiedByUserSupport.IsVatModifiedByUser)
            {
                return;
            }

            vatModifiedByUserSupport.IsVatModifiedByUser = false;
            RaisePropertyChanged(() => IsVatEditableTextBoxVisible);
            RaisePropertyChanged(() => IsVatReadOnlyLabelVisible);
            RaisePropertyChanged(() => IsEditVatCommandVisible);
            RaisePropertyChanged(() => IsClearVatCommandVisible);
        }

        #region SaveMethods

        /// <summary>
        /// One button with two roles. In view mode it switches to edit mode, except while a sync is
        /// running. In edit mode it saves: validate, check stock, round, recalculate, publish the
        /// item to the parent and close.
        /// </summary>
        public override async Task MainFabActionAsync()
        {
            if (IsInEditMode)
            {
                Errors.Clear();

                var results = new List<ValidationResult>();

                if (await ValidateEntity(results))
                {
                    if (!Data.Quantity.HasValue)
                    {
                        // Validation has passed at this point, so a missing quantity or unit price
                        // is treated as a broken state and throws.
                        throw new InvalidOperationException("Quantity je null!");
                    }

                    if (!Data.UnitPrice.HasValue)
                    {
                        throw new InvalidOperationException("UnitPrice je null!");
                    }

                    // Insufficient stock is reported as an error on the Quantity field and stops
                    // the save.
                    if (!IsSufficientQuantityOfItemTemplate())
                    {
                        results.Add(new ValidationResult(SharedStrings.ItemTemplateTransferInsufficientStockQuantity, new[] { "Quantity" }));
                        AttachErrors(results);
                        RaisePropertyChanged(() => Errors);
                        NotifyErrorEvent();
                        return;
                    }

                    // Math.Round uses banker's rounding here: a discount of 12.345 becomes 12.34
                    // and a quantity of 1.23456 becomes 1.2346. The rounding happens before
                    // Recalculate so prices are computed from the stored values.
                    Data.DiscountPercentage = Math.Round(Data.DiscountPercentage, 2);
                    Data.Quantity = Math.Round(Data.Quantity.Value, 4);

                    if (!Recalculate(true))
                    {
                        return;
                    }

                    // An empty Guid marks an item not yet saved. It leaves edit mode, goes back
                    // into the static cache when it came from there, and is published with its
                    // list position so the parent can place it. Existing items are published
                    // without a position.
                    if (Data.Guid == Guid.Empty)
                    {
                        IsInEditMode = !IsInEditMode;

                        if (IsFromStaticCache)
                        {
                            NavigationStaticCache.CachedObject = Data;
                        }

                        var publishMessage = new MultiPickerMessage<TDocumentItem>(this, new List<TDocumentItem> { Data }, ParentGuid)
                        {
                            Position = ListPosition,
                            FromStaticCache = IsFromStaticCache
                        };

                        Messenger.Publish<MultiPickerMessage<TDocumentItem>>(publishMessage);
                        WasChanged = true;
                    }
                    else
                    {
                        WasChanged = true;

                        var publishMessage = new MultiPickerMessage<TDocumentItem>(this, new List<TDocumentItem> { Data }, ParentGuid);
                        Messenger.Publish<MultiPickerMessage<TDocumentItem>>(publishMessage);
                    }

                    RaisePropertyChanged(() => Errors);

                    CloseSelf();
                }
                else
                {
                    AttachErrors(results);
                    NotifyErrorEvent();
                }
            }
            else
            {
                // Switching to edit mode is blocked during a sync.
                if (SyncManager.IsBusy)
                {
                    await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                    return;
                }

                RaisePropertyChanged(() => Errors);
                IsInEditMode = !IsInEditMode;
            }
        }
        #endregion SaveMethods

        /// <summary>
        /// Takes a snapshot of the item for cancelling edits. Only the listed fields are copied,
        /// plus the foreign-currency, registration number, expiry and warranty fields when both
        /// objects support them. Anything else is not restored by ResetOldData.
        /// </summary>
        protected override void LoadOldInfo()
        {
            if (Data == null)
            {
                return;
            }

            OldData = new TDocumentItem
            {
                Code = Data.Code,
                DiscountPercentage = Data.DiscountPercentage,
                Guid = Data.Guid,
                ItemTemplateGuid = Data.ItemTemplateGuid,
                ItemTemplateType = Data.ItemTemplateType,
                PayVAT = Data.PayVAT,
                Price = Data.Price,
                PriceVAT = Data.PriceVAT,
                Quantity = Data.Quantity,
                RateVAT = Data.RateVAT,
                ReverseCharge = Data.ReverseCharge,
                Text = Data.Text,
                Unit = Data.Unit,
                UnitPrice = Data.UnitPrice
            };

            if (OldData is IForeignCurrencyDocumentItem oldForeignDocItem &&
                Data is IForeignCurrencyDocumentItem currentForeignDocItem)
            {
                oldForeignDocItem.UnitPriceInForeignCurrency = currentForeignDocItem.UnitPriceInForeignCurrency;
                oldForeignDocItem.PriceInForeignCurrency = currentForeignDocItem.PriceInForeignCurrency;
                oldForeignDocItem.PriceVatInForeignCurrency = currentForeignDocItem.PriceVatInForeignCurrency;
            }

            if (OldData is IRegistrationNumberSupport oldRegistrationNumberDocItem &&
                Data is IRegistrationNumberSupport currentRegistrationNumberDocItem)
            {
                oldRegistrationNumberDocItem.RegistrationNumberGuid = currentRegistrationNumberDocItem.RegistrationNumberGuid;
                oldRegistrationNumberDocItem.RegistrationNumberName = currentRegistrationNumberDocItem.RegistrationNumberName;
            }

            if (OldData is IRegistrationNumberWithExpirationSupport oldRegistrationNumberWithExpirationSupport &&
                Data is IRegistrationNumberWithExpirationSupport currentRegistrationNumberWithExpirationSupport)
            {
                oldRegistrationNumberWithExpirationSupport.ExpirationDate = currentRegistrationNumberWithExpirationSupport.ExpirationDate;
            }

            if (OldData is IWarrantySupport oldWarrantySupport &&
               Data is IWarrantySupport currentWarrantySupport)
            {
                oldWarrantySupport.CopyWarrantyFrom(currentWarrantySupport);
            }
        }

        /// <summary>
        /// Writes the snapshot back field by field into the same Data instance, mirroring
        /// LoadOldInfo. Nothing happens if no snapshot was taken.
        /// </summary>
        public override void ResetOldData()
        {
            if (OldData == null)
            {
                return;
            }

            Data.Code = OldData.Code;
            Data.DiscountPercentage = OldData.DiscountPercentage;
            Data.Guid = OldData.Guid;
            Data.ItemTemplateGuid = OldData.ItemTemplateGuid;
            Data.ItemTemplateType = OldData.ItemTemplateType;
            Data.PayVAT = OldData.PayVAT;
            Data.Price = OldData.Price;
            Data.PriceVAT = OldData.PriceVAT;
            Data.Quantity = OldData.Quantity;
            Data.RateVAT = OldData.RateVAT;
            Data.ReverseCharge = OldData.ReverseCharge;
            Data.Text = OldData.Text;
            Data.Unit = OldData.Unit;
            Data.UnitPrice = OldData.UnitPrice;

            if (OldData is IForeignCurrencyDocumentItem oldForeignDocItem &&
                 Data is IForeignCurrencyDocumentItem currentForeignDocItem)
            {
                currentForeignDocItem.UnitPriceInForeignCurrency = oldForeignDocItem.UnitPriceInForeignCurrency;
                currentForeignDocItem.PriceInForeignCurrency = oldForeignDocItem.PriceInForeignCurrency;
                currentForeignDocItem.PriceVatInForeignCurrency = oldForeignDocItem.PriceVatInForeignCurrency;
            }

            if (OldData is IRegistrationNumberSupport oldRegistrationNumberDocItem &&
                Data is IRegistrationNumberSupport currentRegistrationNumberDocItem)
            {
                currentRegistrationNumberDocItem.RegistrationNumberGuid = oldRegistrationNumberDocItem.RegistrationNumberGuid;
                currentRegistrationNumberDocItem.RegistrationNumberName = oldRegistrationNumberDocItem.RegistrationNumberName;
            }

            if (OldData is IRegistrationNumberWithExpirationSupport oldRegistrationNumberWithExpirationSupport &&
                Data is IRegistrationNumberWithExpirationSupport currentRegistrationNumberWithExpirationSupport)
            {
                currentRegistrationNumberWithExpirationSupport.ExpirationDate = oldRegistrationNumberWithExpirationSupport.ExpirationDate;
            }

            if (OldData is IWarrantySupport oldWarrantySupport &&
                Data is IWarrantySupport currentWarrantySupport)
            {
                currentWarrantySupport.CopyWarrantyFrom(oldWarrantySupport);
            }
        }

        /// <summary>
        /// New items come from the document factory's item factory with the parent Guid. Under
        /// document-level reverse charge the item starts as reverse charge with VAT not included,
        /// and on received documents also with rate 0.
        /// </summary>
        protected override async Task CreateNewEntityAsync()
        {
            var itemFactory = new TDocumentFactory().GetItemFactory();
            Data = itemFactory.Instantiate(ParentGuid);

            if (InitParameters.IsReverseChargeSetForDocument)
            {
                Data.ReverseCharge = true;
                Data.PayVAT = false;

                if (DocumentService.IsReceivedDocument)
                {
                    Data.RateVAT = 0;
                }

                await RaisePropertyChanged(() => PriceType);
            }
        }

        /// <summary>
        /// Item screens have no child view models, so parent-change notifications are ignored.
        /// </summary>
        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
        }

        /// <summary>
        /// Returns true early whenever stock does not apply: no template, a document or item that
        /// does not move stock, a template type without a quantity check, or no quantity. Otherwise
        /// both the template amount and, if a number is chosen, the registration number amount must
        /// be valid.
        /// </summary>
        private bool IsSufficientQuantityOfItemTemplate()
        {
            if (ItemTemplate == null)
            {
                return true;
            }

            if (!DocumentService.IsDocumentAffectingItemTemplateQuantity)
            {
                return true;
            }

            if (!DocumentItemService.IsDocumentItemAffectingItemTemplateQuantity(Data))
            {
                return true;
            }

            var itemTemplateCalculationService = Mvx.IoCProvider.Resolve<DetailContextItemTemplateCalculationService>();

            if (!itemTemplateCalculationService.IsItemTemplateTypeWithQuantityCheck(ItemTemplate.Type))
            {
                return true;
            }

            if (!Data.Quantity.HasValue)
            {
                return true;
            }
            
            // Net stock this item would take now. Quantity 10, originally taken 4, and 3 in other
            // unsaved items gives 10 - 4 + 3 = 9.
            var transferredQuantity = Data.Quantity.Value - OriginalTransferredItemTemplateQuantity + TransferredItemTemplateQuantityFromOtherUnsavedDocumentItems;

            bool isItemTemplateAmountAvailable = itemTemplateCalculationService.CanTransferItemTemplate(
                ItemTemplate,
                new ItemTemplateTransferredQuantityHolder(transferredQuantity, ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(typeof(TDocument))),
                null);

            bool isRegistrationNumberTransferAmountValid = true;

            if (RegistrationNumber != null)
            {
                var registrationNumberTransferredQuantity = CalculateRegistrationNumberTransferredQuantity();

                isRegistrationNumberTransferAmountValid = Mvx.IoCProvider.Resolve<RegistrationNumberCalculationService>().DetermineIfDesiredQuantityIsValid(
                    RegistrationNumber.ComplaintQuantity,
                    RegistrationNumber.AvailableQuantity,
                    new ItemTemplateTransferredQuantityHolder(registrationNumberTransferredQuantity, ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(typeof(TDocument))),
                    itemTemplate.RootWarehouseDivisionGuid);
            }

            return isItemTemplateAmountAvailable && isRegistrationNumberTransferAmountValid;
        }

        /// <summary>
        /// If the number is the one the item was loaded with, the same net formula from
        /// InitParameters applies: 2 + 1 - 2 = 1 for quantity 2, others 1, original 2. For a
        /// different number, the full quantity is added to what the transfer cache already holds
        /// for it: 2 + 5 = 7. With no number and no original, both sides are Guid.Empty and count
        /// as the same number.
        /// </summary>
        private decimal CalculateRegistrationNumberTransferredQuantity()
        {
            var currentRegistrationNumberGuid = RegistrationNumber?.Guid ?? Guid.Empty;

            if (currentRegistrationNumberGuid == originalRegistrationNumberGuid.GetValueOrDefault())
            {
                return Data.Quantity.GetValueOrDefault() + InitParameters.TransferredRegistrationNumberQuantityFromOtherUnsavedDocumentItems - InitParameters.OriginalTransferredRegistrationNumberQuantity;
            }

            return Data.Quantity.GetValueOrDefault() + GetRegistrationNumberTransferredQuantityFor(currentRegistrationNumberGuid);
        }

        /// <summary>
        /// Looks up the quantity already transferred for this template and number. A missing key
        /// throws KeyNotFoundException and a null cache or entry gives null; both end as 0.
        /// </summary>
        private decimal GetRegistrationNumberTransferredQuantityFor(Guid registrationNumberGuid)
        {
            decimal? registrationNumberQuantity = null;

            try
            {
                var itemTemplateGuid = ItemTemplate?.Guid ?? Guid.Empty;
                registrationNumberQuantity = Mvx.IoCProvider.Resolve<RegistrationNumberTransferredItemQuantityCache>().Cache?[itemTemplateGuid]?[registrationNumberGuid];
            }
            catch (KeyNotFoundException)
            {
            }

            return registrationNumberQuantity ?? 0m;
        }

        /// <summary>
        /// The session subscription is recreated on each call, while the transfer subscription is
        /// created only if none exists.
        /// </summary>
        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            onSessionChangedSubscriptionToken =
                Messenger.Subscribe<SessionChanged>(OnSessionChanged);

            onRegistrationNumberTransferredMvxSubscriptionToken ??= Messenger.Subscribe<RegistrationNumberTransferMessage>(async message => await OnRegistrationNumberTransferred(message));
        }

        /// <summary>
        /// Both tokens are disposed and nulled, so a later subscribe call creates fresh ones.
        /// </summary>
        protected override void UnsubscribeMessageHandlers()
        {
            base.UnsubscribeMessageHandlers();

            onSessionChangedSubscriptionToken?.Dispose();
            onSessionChangedSubscriptionToken = null;

            onRegistrationNumberTransferredMvxSubscriptionToken?.Dispose();
            onRegistrationNumberTransferredMvxSubscriptionToken = null;
        }

        /// <summary>
        /// Handles the transfer screen's result. An empty list is ignored. More than one number
        /// cannot fit a single item, so an alert is queued to show after the view appears. A single
        /// number is loaded by id, and the factory fills the number type before copying the
        /// number's details into the item.
        /// </summary>
        private async Task OnRegistrationNumberTransferred(RegistrationNumberTransferMessage message)
        {
            var transferredRegistrationNumberInfo = message.Items.FirstOrDefault();

            if (transferredRegistrationNumberInfo == null)
            {
                return;
            }

            if (message.Items.Count > 1)
            {
                await RegisterEventForProcessingAfterViewAppeared(async () =>
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.RegistrationNumberWasNotTransferred);
                });

                return;
            }

            RegistrationNumber = await Mvx.IoCProvider.Resolve<RegistrationNumberService>().GetEntityAsync(transferredRegistrationNumberInfo.Id, default);

            var itemFactory = new TDocumentFactory().GetItemFactory();
            itemFactory.FillRegistrationNumberType(transferredRegistrationNumberInfo.Entity.RegistrationNumberType, Data);
            itemFactory.FillDocumentItemFromRegistrationNumberInfo(transferredRegistrationNumberInfo, Data);
        }

        /// <summary>
        /// Applies only to received documents. Reverse charge selects the 0 rate, and otherwise the
        /// company's default rate for received documents is used. The VatRate setter can itself
        /// recalculate, before the PriceType setter recalculates again.
        /// </summary>
        private void UpdateVatRateAfterPriceTypeChanged()
        {
            if (!DocumentService.IsReceivedDocument)
            {
                return;
            }

            RaisePropertyChanged(() => IsVatRateEditable);
            VatRate = Data.ReverseCharge ?
                VatRates.FirstOrDefault(x => x.VatSort == 0m) :
                VatRates.FirstOrDefault(x => x.VatSort == (int)App.Session.Company.VatRateForReceivedDocuments);
        }
    }
    #endregion Methods
}
