/*
 * Runs the header section of a document editor as a child of the document view model. It exposes
 * visibility and editability flags, mostly derived from the parent's edit mode and from the
 * interfaces the document type implements. It keeps the currency, exchange rate, delivery address
 * and payment type selections in step with the parent's Data. Parent notifications arrive through
 * HandleParentChange, HandleDataChange and OnParentViewModelPropertyChanged; these reload address
 * and payment lists, re-raise bound properties and start recalculations. A currency change goes
 * through SetSelectedCurrency, then LoadCurrencyExchangeRateAndQuantity, which caches exchange
 * rate items per set date, then a document recalculation. Services are resolved lazily from the
 * MvvmCross IoC container.
 */
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.DataModels.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;
using System.ComponentModel;
using Velsara.Common.Util;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.Util;
using Pohoda.Core.Extensions;
using System.Windows.Input;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.EntityService.Services.GeneralLists;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Velsara.Calculations.VatCalculation.Constants;

namespace Pohoda.Core.ViewModels.Documents
{
    public abstract class DocumentHeaderChildViewModelBase<
            TDocument,
            TDocumentItem,
            TParentDocumentViewModel,
            TNumericalSeries,
            TDocumentFactory,
            TDocumentItemViewModel
        > : ChildViewModelBase<TParentDocumentViewModel>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TParentDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DataFactory.DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        // Used only on iOS.
        // Number of milliseconds to wait for reloading foreign currency
        // exchange rate and prices.
        private const int AfterComboChangedRecalculationTimeout = 500;

        /// <summary>
        /// These four service fields start null and are filled on first access by the matching
        /// properties below, which resolve them from the MvvmCross IoC container. Code in this
        /// class reads them only through those properties, so the resolution always happens before
        /// use.
        /// </summary>
        private Services.DocumentExchangeRateServices.IDocumentExchangeRateService<TDocument> exchangeRateService = null;
        private DataFactory.DocumentAddressFactory documentAddressFactory = null;
        private IDocumentService<TDocument> documentService = null;
        private Services.ViewModelServices.IDocumentViewModelService<TDocument> documentViewModelService = null;

        // Optimization against loading exchange rate batch when picking currency
        // in combo box.
        //
        // As we no longer reload exchange rate batch when switching currencies,
        // if this is still there, we would reload it only when changing document date or
        // refreshing exchange rate (since we do not save validity dates - they must be always
        // newly determined).
        private Dictionary<DateTime, System.Collections.Generic.IEnumerable<CurrencyExchangeRateItem>> exchangeRateItemsByDateDictionary = null;

        // Backing property for property Currencies.
        // List of all currencies (including home currency).
        private System.Collections.Generic.List<Currency> currencies = null;

        // Backing property for SelectedCurrency.
        // Currently selected currency.
        private Currency selectedCurrency = null;

        // Allows distinguishing between when currency is loaded and changed.
        // This is a workaround just for iOS where we cannot use
        // event OnSelectedItemChanged in similar fashion as on Android.
        private bool isSelectedCurrencyAlreadySet = false;

        #region Visibility of controls

        /// <summary>
        /// Derived view models override these flags; the base versions return constants or values
        /// taken from the parent's edit state and document type.
        /// </summary>
        public virtual bool IsBusinessPartnerVisible { get { return true; } }

        public virtual bool IsDateTaxEditable => Parent.IsInEditMode;

        public virtual bool IsDatePaymentEditable => Parent.IsInEditMode;

        /// <summary>
        /// Needs both the parent's editable state and edit mode. It is re-raised when
        /// HasLiquidation changes on the data and when the parent's IsInEditMode changes.
        /// </summary>
        public virtual bool IsPaymentTypeEditable => Parent.IsEditable && Parent.IsInEditMode;

        /// <summary>
        /// Depends on the runtime type of Parent.Data rather than on TDocument, so
        /// HandleParentChange re-raises it whenever the parent's data object is replaced.
        /// </summary>
        public virtual bool IsForeignCurrencyAvailable => Parent.Data is IForeignCurrencyDocument;

        public virtual bool ShowSaleVoucherType => false;
        public virtual bool ShowTransactionType => false;

        public virtual bool ShowVatPayer
        {
            get
            {
                // A VAT payer company always sees the VAT section. For any other company it is
                // shown only if at least one item has a non-zero rate: items with rates 0 and 21
                // give true, and all-zero rates or no items at all give false.
                if (App.Session.Company.PayerType != PayerTypeEnum.VatPayer)
                {
                    return Parent.Data.Items.Any(i => i.RateVAT != 0);
                }
                else
                {
                    return true;
                }
            }
        }

        public virtual bool ShowInvoiceType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Label title for visible <see cref="IsBusinessPartnerVisible"/>.
        /// </summary>
        public virtual string BusinessPartnerTitleText { get { return SharedStrings.DocHeaderBP; } }
        #endregion

        #region Fields
        /// <summary>
        /// Used for foreign currency documents only - <see cref="Core.DataModels.Documents.IForeignCurrencyDocument"/>.
        /// When Business Partner is chosen, then we can set up the CurrencyGuid in foreign currency document.
        /// This value is then for the private property 'selectedCurrency'.
        /// </summary>
        public Guid? BusinessPartnerCurrencyGuid { get; set; }
        #endregion Fields


        #region FCDocuments Services and properties
        /// <summary>
        /// Resolved once and reused for all exchange rate work.
        /// LoadCurrencyExchangeRateAndQuantity, RefreshExchangeRate and the failure path of
        /// StartCurrencyChangeAsync all go through this property.
        /// </summary>
        private Services.DocumentExchangeRateServices.IDocumentExchangeRateService<TDocument> ExchangeRateService
        {
            get { return exchangeRateService ?? (exchangeRateService = MvvmCross.Mvx.IoCProvider.Resolve<Services.DocumentExchangeRateServices.IDocumentExchangeRateService<TDocument>>()); }
        }

        private DataFactory.DocumentAddressFactory DocumentAddressFactory
        {
            get { return documentAddressFactory ?? (documentAddressFactory = MvvmCross.Mvx.IoCProvider.Resolve<DataFactory.DocumentAddressFactory>()); }
        }

        /// <summary>
        /// Strategy for document handling.
        /// </summary>
        protected IDocumentService<TDocument> DocumentService
        {
            get { return documentService ?? (documentService = MvvmCross.Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>()); }
        }

        /// <summary>
        /// View model service for document handling.
        /// </summary>
        protected Services.ViewModelServices.IDocumentViewModelService<TDocument> DocumentViewModelService
        {
            get { return documentViewModelService ?? (documentViewModelService = MvvmCross.Mvx.IoCProvider.Resolve<Services.ViewModelServices.IDocumentViewModelService<TDocument>>()); }
        }
        #endregion FCDocuments Services and properties


        /// <summary>
        /// Whether currency combo box is visible or hidden.
        /// </summary>
        public bool IsExchangeRateVisible
        {
            get
            {
                // Returns false when no currency is selected or the document is not a foreign
                // currency document; for a non-foreign document the null-conditional yields null,
                // and the comparison with true turns that into false.
                return SelectedCurrency != null && (Parent.Data as IForeignCurrencyDocument)?.IsDocumentInForeignCurrency == true;
            }
        }

        /// <summary>
        /// In-memory dictionary used to optimize loading exchange rate batch.
        ///
        /// As we no longer reload exchange rate batch when switching currencies,
        /// if this is still there, we would reload it only when changing document date or
        /// refreshing exchange rate (since we do not save validity dates - they must be always
        /// newly determined).
        /// </summary>
        private Dictionary<DateTime, System.Collections.Generic.IEnumerable<CurrencyExchangeRateItem>> ExchangeRateItemsByDateDictionary
        {
            // Keyed by exchange rate set date, created on first use and kept for the life of this
            // view model. The only write is in LoadCurrencyExchangeRateAndQuantity, and it stores
            // only non-empty item lists.
            get { return exchangeRateItemsByDateDictionary ?? (exchangeRateItemsByDateDictionary = new Dictionary<DateTime, System.Collections.Generic.IEnumerable<CurrencyExchangeRateItem>>()); }
        }

        /// <summary>
        /// All currencies to be potentionally used in the document.
        /// </summary>
        public List<Currency> Currencies
        {
            // The getter never returns null: the first read creates an empty list without raising
            // a change. The setter compares references, so assigning a new list with equal
            // contents still notifies the view.
            get { return currencies ?? (currencies = new List<Currency>()); }
            set
            {
                if (currencies == value)
                {
                    return;
                }
                currencies = value;
                RaisePropertyChanged(() => Currencies);
            }
        }

        /// <summary>
        /// Selected currency to e used within the document if document is to be document in foreign currency.
        /// </summary>
        public Currency SelectedCurrency
        {
            get { return selectedCurrency; }
            // The backing field is not written here; SetSelectedCurrency writes it only after any
            // confirmation, so a cancelled change leaves the old currency selected. Equal values
            // and a missing parent document are ignored.
            set
            {
                if (selectedCurrency == value)
                {
                    return;
                }

                if (Parent?.Data == null)
                {
                    return;
                }

                // isSelectedCurrencyAlreadySet becomes true once SetSelectedCurrency has written a
                // currency to a foreign currency document. This means the first assignment on iOS,
                // made while loading, runs at once, and only later user picks are delayed by 500
                // ms through the debouncing service.
                if (Pohoda.Core.Util.AppFeatureDetection.IsIosPlatform && isSelectedCurrencyAlreadySet)
                {
                    DebouncingDelayService.DoWithDelay(AfterComboChangedRecalculationTimeout, () =>
                    {
                        return StartCurrencyChangeAsync(value);
                    });
                    return;
                }
                // StartCurrencyChange is async void, so the setter returns before the confirmation
                // dialog, the exchange rate load and the recalculation have finished.
                StartCurrencyChange(value);
            }
        }
        #region Specific Visibility/Editable of controls

        /// <summary>
        /// Whether or not Deliver Adress is Enabled
        /// </summary>
        protected virtual bool IsDeliveryAddressVisible
        {
            get { return true; }
        }

        /// <summary>
        /// text for <see cref="DateLabelTitle"/>.
        /// </summary>
        public virtual string DateLabelTitle
        {
            get { return SharedStrings.DocHeaderDate; }
        }

        /// <summary>
        /// text for <see cref="DateTaxLabelTitle"/>.
        /// </summary>
        public virtual string DateTaxLabelTitle
        {
            get { return SharedStrings.DocHeaderVATDate; }
        }

        /// <summary>
        /// Whether or not BP section is editable.
        /// </summary>
        public virtual bool IsBusinessPartnerEditable
        {
            // When a free document address without a partner link is filled, partner editing is
            // disabled and edits go through IsDocumentAddressEditable instead. In edit mode with
            // such an address this gives false, and with a linked partner it gives true.
            get { return Parent.IsInEditMode && !IsDocumentAddressEditable; }
        }

        /// <summary>
        /// Whether or not Deliver Addtess is enabled.
        /// </summary>
        public virtual bool IsDeliveryAddressEnabled
        {
            // The delivery address section stays enabled in either edit path, whether the document
            // uses a linked partner or a free document address.
            get { return IsBusinessPartnerEditable || IsDocumentAddressEditable; }
        }

        /// <summary>
        /// Whether or not for documents from bp address we can edit this.
        /// </summary>
        public virtual bool IsDocumentAddressEditable
        {
            get { return Parent.IsInEditMode && IsDocumentAddressFilled; }
        }

        /// <summary>
        /// whether or not this document contain any fill document address
        /// </summary>
        public bool IsDocumentAddressFilled
        {
            // True only for a document that has a name but no partner link. BusinessPartnerGuid
            // null with CompanyNameOrName set gives true; any partner Guid gives false whatever
            // the name.
            get { return !Parent.Data.BusinessPartnerGuid.HasValue && !string.IsNullOrEmpty(Parent.Data.CompanyNameOrName); }
        }

        /// <summary>
        /// Whether or not for document from bp picker, we can delete bp from document.
        /// </summary>
        public virtual bool IsBusinessPartnerDeleteable
        {
            // A partner can be removed only while partner editing is allowed and a partner Guid is
            // actually on the document.
            get { return IsBusinessPartnerEditable ? Parent.Data.BusinessPartnerGuid.HasValue : false; }
        }

        /// <summary>
        /// Whether or not for document with from document address, we can delete addres from document.
        /// </summary>
        public virtual bool IsDocumentAddressDeleteable
        {
            get { return IsDocumentAddressEditable; }
        }

        /// <summary>
        /// whether or not document date is editable
        /// </summary>
        public virtual bool IsDocumentDateEditable
        {
            get { return true; }
        }

        /// <summary>
        /// whether or not document date is editable
        /// </summary>
        public virtual bool IsDocumentTextEditable
        {
            get { return Parent.IsInEditMode; }
        }
        #endregion

        #region Date
        public DateTime Date
        {
            get
            {
                // Falls back to today when the parent has no data. The setter forwards to SetDate,
                // which is async void, so the numbering series check and VAT method check finish
                // after the setter returns.
                return Parent.Data?.Date ?? DateTime.Today;
            }
            set
            {
                SetDate(value);
            }
        }
        #endregion

        #region Dates visibility
        public virtual bool ShowDueDate
        {
            // Decided from the compile-time document type through the IDocumentWithLiquidations
            // alias at the top, so the value is fixed for each closed generic type.
            get { return typeof(IDocumentWithLiquidations).IsAssignableFrom(typeof(TDocument)); }
        }

        /// <summary>
        /// Whether or not to show started (<see cref="Pohoda.Core.DataModels.Interfaces.IDatePayment.DatePayment"/>) date.
        /// </summary>
        public virtual bool ShowPayDate
        {
            get { return false; }
        }
        #endregion


        #region Payments visibility
        /// <summary>
        /// Whether or not to show payment type combo-box input.
        /// </summary>
        public virtual bool ShowPaymentType
        {
            get { return true; }
        }
        #endregion

        #region Accounts visibility
        /// <summary>
        /// whether or not to show bank account combo box input
        /// </summary>
        public virtual bool IsBankAccountVisible
        {
            // Like IsCashRegisterVisible below, this depends only on which interface TDocument
            // implements, not on the current data.
            get { return typeof(IBankAccountSupport).IsAssignableFrom(typeof(TDocument)); }
        }

        /// <summary>
        /// whether or not to cash register combo box input
        /// </summary>
        public virtual bool IsCashRegisterVisible
        {
            get { return typeof(IAccountableDocument).IsAssignableFrom(typeof(TDocument)); }
        }

        /// <summary>
        /// Whether <see cref="IsBankAccountVisible"/> and <see cref="IsCashRegisterVisible"/> is shown in document`s header when their selection enabled in Company settings.
        /// </summary>
        public virtual bool IsBankAccountAndCashRegisterInHeaderAllowed
        {
            get { return false; }
        }
        #endregion


        #region Customer and supplier visibility
        /// <summary>
        /// Whether or not to show Customer - nicknaame and company name.
        /// </summary>
        public virtual bool ShowCustomer
        {
            // TransactionType falls back to Receipt, so documents without ITransactionTypeSupport
            // always show the customer fields and never the supplier fields.
            get { return TransactionType == TransactionTypeEnum.Receipt; }
        }

        /// <summary>
        /// Whether or not to show Supplier - nicknaame and company name.
        /// </summary>
        public virtual bool ShowSupplier
        {
            get { return TransactionType == TransactionTypeEnum.Issue; }
        }

        /// <summary>
        /// Current <see cref="TransactionTypeEnum"/> for <see cref="ShowCustomer"/> and <see cref="ShowSupplier"/>.
        /// </summary>
        public TransactionTypeEnum TransactionType
        {
            // Also used to tell the partner picker in PickBPCommand which side to offer.
            get { return (Parent.Data as ITransactionTypeSupport)?.TransactionType ?? TransactionTypeEnum.Receipt; }
        }
        #endregion Customer and supplier visibility

        #region Delivery Address
        /// <summary>
        /// whether or not to show Delivery adress infomartions
        /// </summary>
        public virtual bool ShowDeliveryAddress
        {
            // In edit mode the section is always shown; outside edit mode it is shown only when
            // the document carries a non-empty name.
            get { return Parent.IsInEditMode || (!Parent.IsInEditMode && Parent.Data != null && !string.IsNullOrEmpty(Parent.Data.CompanyNameOrName)); }
        }

        /// <summary>
        /// when no delivery adress is selected, then it is selected this value 
        /// </summary>
        private DeliveryAddress NotSelectedDeliveryAddress { get; set; }

        /// <summary>
        /// selected item in delivery adress combobox
        /// </summary>
        public DeliveryAddress SelectedDeliveryAddress
        {
            get { return selectedDeliveryAddress; }
            // Null is mapped to the not-selected sentinel so the combo box always has an entry.
            // The sentinel clears every delivery field on the document, while a real address is
            // copied through DocumentService.SetDeliveryAddress. changedFromSelf is raised around
            // these writes so HandleDataChange ignores the DeliveryAddressGuid notification they
            // cause.
            set
            {
                // behaviour for not selecteting delivery adress
                if (value == null)
                {
                    value = NotSelectedDeliveryAddress;
                }

                // nothing change, if it is same value like when document is opening
                if (selectedDeliveryAddress == value)
                {
                    return;
                }

                // The field is stored before the data check, so without parent data the choice is
                // remembered but not applied to the document and no change is raised.
                selectedDeliveryAddress = value;

                if (Parent?.Data == null)
                {
                    return;
                }

                selectedDeliveryAddress = value;
                changedFromSelf = true;
                // The sentinel is a single instance created in the constructor and is compared by
                // reference here and in EditDocumentAddressCommand.
                if (selectedDeliveryAddress == NotSelectedDeliveryAddress)
                {
                    Parent.Data.DeliveryCity = null;
                    Parent.Data.DeliveryCompanyName = null;
                    Parent.Data.DeliveryCountry = null;
                    Parent.Data.DeliveryDivision = null;
                    Parent.Data.DeliveryEmail = null;
                    Parent.Data.DeliveryName = null;
                    Parent.Data.DeliveryPhone = null;
                    Parent.Data.DeliveryStreet = null;
                    Parent.Data.DeliveryZIP = null;
                    Parent.Data.DeliveryAddressGuid = null;
                }
                else
                {
                    DocumentService.SetDeliveryAddress(Parent.Data, value);
                }
                // Reset before raising so any later outside change to DeliveryAddressGuid is
                // picked up again by HandleDataChange.
                changedFromSelf = false;
                RaisePropertyChanged(() => SelectedDeliveryAddress);
            }
        }

        /// <summary>
        /// all available delivery adresses
        /// </summary>
        public List<DeliveryAddress> DeliveryAddresses
        {
            get { return deliveryAddresses; }
            // Also raises SelectedDeliveryAddress so the combo box re-matches its selection
            // against the new list. Only the loading code in this class replaces the list.
            private set
            {
                if (deliveryAddresses == value)
                {
                    return;
                }
                deliveryAddresses = value;
                RaisePropertyChanged(() => DeliveryAddresses);
                RaisePropertyChanged(() => SelectedDeliveryAddress);
            }
        }
        #endregion

        #region Payment type
        /// <summary>
        /// empty payment type if no payment is selected
        /// </summary>
        protected PaymentType NotSelectedPaymentType { get; }

        /// <summary>
        /// payment types in combobox
        /// </summary>
        public virtual PaymentType SelectedPaymentType
        {
            get { return selectedPaymentType; }
            // If the service supports a not-selected entry, null becomes the sentinel; otherwise
            // null is ignored. Equal values and documents without IPaymentTypeSupport are ignored
            // too. The old selection moves to previousPaymentType, the new one is written to
            // PaymentTypeGuid (the sentinel writes null) and to the legacy code, and then the
            // cash/non-cash rounding check runs.
            set
            {
                var paymentTypeSupport = Parent?.Data as IPaymentTypeSupport;

                if (DocumentViewModelService.IsNotSelectedPaymentTypeSupported && value == null)
                {
                    value = NotSelectedPaymentType;
                }

                if (value == null || selectedPaymentType == value || paymentTypeSupport == null)
                {
                    return;
                }

                // previousPaymentType is null only before the first accepted assignment, which
                // normally comes from preselection while loading. That first assignment therefore
                // does not mark the document changed, and every later switch does.
                var wasPreviousPaymentTypeUndefined = previousPaymentType == null;
                previousPaymentType = selectedPaymentType;

                selectedPaymentType = value;

                if (selectedPaymentType != NotSelectedPaymentType)
                {
                    // A payment type with an empty Guid leaves the document's existing
                    // PaymentTypeGuid untouched.
                    if (!selectedPaymentType.Guid.IsEmpty())
                    {
                        paymentTypeSupport.PaymentTypeGuid = selectedPaymentType.Guid;
                    }
                }
                else
                {
                    paymentTypeSupport.PaymentTypeGuid = null;
                }

#pragma warning disable CS0618                                    // disable compiler warning for ILegacyPaymentTypeSupport usage
                // Documents that still carry the older code-based payment type receive the general
                // code of the chosen value, including the sentinel's code.
                if (Parent.Data is ILegacyPaymentTypeSupport legacyPaymentTypeSupport)
                {
                    legacyPaymentTypeSupport.PaymentType = value.GeneralPaymentTypeCode;
                }
#pragma warning restore CS0618                                    // enable compiler warning for ILegacyPaymentTypeSupport usage

                // Mark document as changed when switching payment type.
                if (wasPreviousPaymentTypeUndefined == false)
                {
                    Parent.WasChanged = true;
                }
                // Runs after selectedPaymentType is updated, so the cash/non-cash test compares
                // previousPaymentType with the new selection.
                RecalculateAfterPaymentTypeChanged();
                RaisePropertyChanged(() => SelectedPaymentType);
            }
        }

        /// <summary>
        /// all payment types in combobox
        /// </summary>
        public List<PaymentType> PaymentTypes
        {
            get { return paymentTypes; }
            set
            {
                if (paymentTypes == value)
                {
                    return;
                }
                paymentTypes = value;
                RaisePropertyChanged(() => PaymentTypes);
            }
        }
        #endregion      

        /// <summary>
        /// Starts as an empty PaymentType rather than null, so after the first accepted assignment
        /// previousPaymentType is non-null and later switches mark the document changed.
        /// </summary>
        protected PaymentType selectedPaymentType = new PaymentType();
        protected DocumentHeaderChildViewModelBase()
        {
            // The subscription token is kept so OnDisposed can release it; without that the
            // messenger would keep calling OnSessionChanged on a disposed view model.
            OnSessionChangedSubscriptionToken = Messenger.Subscribe<SessionChanged>(OnSessionChanged);

            // Both sentinels are created once per instance. The rest of the class finds them by
            // reference identity, so they must not be replaced.
            NotSelectedDeliveryAddress = new DeliveryAddress
            {
                CompanyNameOrName = SharedStrings.DocDeliverySame
            };

            NotSelectedPaymentType = new PaymentType
            {
                Name = SharedStrings.NotSelected
            };

            RaisePropertyChanged(() => IsExchangeRateVisible);
        }

        #region Commands

        /// <summary>
        /// Command to show info about downloading daily currency exchange rate set.
        /// </summary>
        public IMvxAsyncCommand ForeignCurrencyExchangeRateInfoIconCommand =>
                new MvxAsyncCommand(async () =>
                {
                    // The commands in this region are expression-bodied, so each read of a command
                    // property builds a new command object.
                    await UserInteractionService.ShowAlertDialogAsync(
                        SharedStrings.Info,
                        SharedStrings.ExchangeRateDailyDownloadInformation);
                });

        /// <summary>
        /// Command to refresh exchange rate according to the current set selected in combo box.
        /// </summary>
        public IMvxAsyncCommand ForeignCurrencyExchangeRateRefreshIconCommand =>
                new MvxAsyncCommand(async () =>
                {
                    // RefreshExchangeRate needs an internet connection and asks for a fresh set,
                    // bypassing the per-date cache used by LoadCurrencyExchangeRateAndQuantity.
                    await RefreshExchangeRate();
                });

        public IMvxAsyncCommand DeliveryEmailCommand => new MvxAsyncCommand(async () =>
        {
            // The phone service is resolved on each execution, and the document's current delivery
            // email is passed as it is.
            await MvvmCross.Mvx.IoCProvider.Resolve<Services.IPhoneService>().SendEmail(Parent.Data.DeliveryEmail);
        });

        public IMvxAsyncCommand DeliveryPhoneCommand => new MvxAsyncCommand(async () =>
        {
            await MvvmCross.Mvx.IoCProvider.Resolve<Services.IPhoneService>().Call(Parent.Data.DeliveryPhone);
        });

        /// <summary>
        /// The lambda is async but wrapped in a synchronous MvxCommand, so execution returns to the
        /// caller at the first await and the result is applied later.
        /// </summary>
        public ICommand PickBPCommand => new MvxCommand(async () =>
        {
            DocumentAddress documentAddress;
            // With no free address filled, the picker starts from an empty address with an empty
            // delivery part; otherwise it starts from the document's current address built by
            // DocumentAddressFactory.
            if (!IsDocumentAddressFilled)
            {
                documentAddress = new DocumentAddress
                {
                    DeliveryAddress = new DocumentDeliveryAddress()
                };
            }
            else
            {
                documentAddress = DocumentAddressFactory.CreateDocumentAddress(Parent.Data);
            }
            // We add possibility to choose a combined document address.
            var documentAddressPickerResult = await NavigationService.Navigate<BusinessPartnerPickerViewModel, DocumentAddressInitParameters, DocumentAddressPickerResult>(new DocumentAddressInitParameters
            {
                DocumentAddress = documentAddress,
                IsDeliveryAddressTabVisible = IsDeliveryAddressVisible,
                ShowCustomer = ShowCustomer,
                ShowSupplier = ShowSupplier,
            });
            // A null result means the picker closed without a choice, and the document stays
            // untouched.
            if (documentAddressPickerResult == null)
            {
                return;
            }
            // A returned business partner takes precedence; a document address is applied only
            // when no partner came back.
            if (documentAddressPickerResult.BusinessPartner != null)
            {
                await SetUpBusinessPartnerToParent(documentAddressPickerResult.BusinessPartner);
            }
            else if (documentAddressPickerResult.DocumentAddress != null)
            {
                await SetUpDocumentAddressToParent(documentAddressPickerResult.DocumentAddress);
            }
        });

        /// <summary>
        /// edit document address from document or bp addres book
        /// </summary>
        public IMvxAsyncCommand EditDocumentAddressCommand => new MvxAsyncCommand(async () =>
        {
            // Before the editor opens, the first non-sentinel entry of DeliveryAddresses (sorted
            // by name) is copied onto the document, so the address built below includes delivery
            // data.
            if (DeliveryAddresses?.Count > 0)
            {
                var realDelivery = DeliveryAddresses.FirstOrDefault(x => x != NotSelectedDeliveryAddress);
                if (realDelivery != null)
                {
                    DocumentService.SetDeliveryAddress(Parent.Data, realDelivery);
                }
            }
            var documentAddress = DocumentAddressFactory.CreateDocumentAddress(Parent.Data);
            // We add possibility to edit a combined document address.
            var result = await NavigationService.Navigate<DocumentAddresses.DocumentAddressViewModel, DocumentAddressInitParameters, CommonOperationResult<DocumentAddress>>(
                new DocumentAddressInitParameters
                {
                    DocumentAddress = documentAddress,
                    IsDeliveryAddressTabVisible = IsDeliveryAddressVisible
                });

            // Only a result marked OK that also carries a value is applied to the document.
            if (result?.IsOk != true)
            {
                return;
            }

            if (result.Value != null)
            {
                await SetUpDocumentAddressToParent(result.Value);
            }
        });

        private async Task SetUpBusinessPartnerToParent(BusinessPartner businessPartner)
        {
            // The second argument is passed as true to the parent's partner setup; what it
            // controls is decided in the parent view model.
            await Parent.SetUpBusinessPartner(businessPartner, true);
        }

        private async Task SetUpDocumentAddressToParent(DocumentAddress documentAddresses)
        {
            // After the parent applies the address, IsDocumentAddressFilled may change, so the
            // three flags that depend on it are raised again.
            await Parent.SetUpDocumentAddress(documentAddresses);

            await RaisePropertyChanged(() => IsDocumentAddressEditable);
            await RaisePropertyChanged(() => IsDocumentAddressDeleteable);
            await RaisePropertyChanged(() => IsBusinessPartnerEditable);
        }
        /// <summary>
        /// clear bp info
        /// </summary>
        public IMvxAsyncCommand ClearBusinessPartnerInfoCommand => new MvxAsyncCommand(async () =>
        {
            // Restores the parent's defaults and reduces the address list to the sentinel. The
            // toast appears only when the parent reports that the defaults changed data, and the
            // flag is reset so the next clear starts fresh.
            await Parent.SetDefaultValues();
            DeliveryAddresses = new List<DeliveryAddress> { NotSelectedDeliveryAddress };
            if (Parent.DidDocumentDataChange)
            {
                Parent.DidDocumentDataChange = false;
                UserInteractionService.ShowToast(SharedStrings.DocDefaultValues);
            }
            // The items view model is told last, after the header data has been reset.
            Parent.ItemsViewModel?.OnBusinessPartnerCleared();
        });
        /// <summary>
        /// clear document address infromations from document and bp picker
        /// </summary>
        public IMvxAsyncCommand ClearDocumentAddressInfoCommand => new MvxAsyncCommand(async () =>
        {
            // Clears the partner info on the parent and then re-raises the flags derived from
            // IsDocumentAddressFilled before the address list is reduced to the sentinel.
            Parent.ClearBusinessPartnerInfo();
            await RaisePropertyChanged(() => IsDocumentAddressEditable);
            await RaisePropertyChanged(() => IsDocumentAddressDeleteable);
            await RaisePropertyChanged(() => IsBusinessPartnerEditable);
            DeliveryAddresses = new List<DeliveryAddress> { NotSelectedDeliveryAddress };
        });

        /// <summary>
        /// Command to send email to the BP email.
        /// </summary>
        public IMvxAsyncCommand EmailCommand => new MvxAsyncCommand(async () =>
        {
            // Sends to the document's main email, unlike DeliveryEmailCommand, which uses the
            // delivery email.
            await MvvmCross.Mvx.IoCProvider.Resolve<Services.IPhoneService>().SendEmail(Parent.Data.Email);
        });

        #endregion

        #region ViewModel Lifecycle

        /// <summary>
        /// True only while the SelectedDeliveryAddress setter writes delivery fields, so
        /// HandleDataChange can skip the DeliveryAddressGuid echo of its own write.
        /// </summary>
        private bool changedFromSelf;

        /// <summary>
        /// Each reload cancels the previous source and creates a new one, so only the latest
        /// delivery address load completes; LoadDeliveryAddress swallows the cancellation.
        /// </summary>
        public CancellationTokenSource DeliveryAddressTokenSource;

        /// <summary>
        /// The partner's stored addresses, plus at most one entry built from the document's own
        /// delivery fields; CreateDeliveryAddressList sorts these behind the sentinel.
        /// </summary>
        private List<DeliveryAddress> realAddresses;

        private DeliveryAddress selectedDeliveryAddress;
        private List<DeliveryAddress> deliveryAddresses;

        /// <summary>
        /// Holds the selection used for the cash/non-cash comparison; the setter and
        /// RecalculateAfterPaymentTypeChanged both advance it.
        /// </summary>
        protected PaymentType previousPaymentType;

        private List<PaymentType> paymentTypes;

        protected MvvmCross.Plugin.Messenger.MvxSubscriptionToken OnSessionChangedSubscriptionToken;

        /// <summary>
        /// after appearing, currency of the business partner is applied to the foreign currency document
        /// </summary>
        protected override async Task ViewAppearedAsync()
        {
            // Applies a partner's remembered currency when the view reappears, for example after
            // the partner picker. The target is the partner currency from Currencies, or the home
            // currency when none is remembered. A real change needs an earlier currency selection
            // and a different Guid, then confirmation, which shows a dialog only when items exist.
            // Otherwise BusinessPartnerCurrencyGuid is set back to the document's currency, so a
            // USD partner on a EUR document with cancelled confirmation reverts to the EUR Guid.
            await base.ViewAppearedAsync();

            if (!(Parent?.Data is IForeignCurrencyDocument foreignCurrencyDocument))
            {
                return;
            }

            var currency = BusinessPartnerCurrencyGuid.HasValue
                ? Currencies.Find(x => x.Guid == BusinessPartnerCurrencyGuid.Value)
                : App.Session.HomeCurrency;

            // Stops when the currency is not in the list, either Guid is empty, or the parent no
            // longer allows the currency to be edited.
            if (currency == null
                || currency.Guid.IsEmpty()
                || foreignCurrencyDocument.CurrencyGuid.IsEmpty()
                || !Parent.IsForeignCurrencyEditable)
            {
                return;
            }

            var isCurrencyChangeConfirmed = isSelectedCurrencyAlreadySet && foreignCurrencyDocument.CurrencyGuid != currency.Guid;
            if (isCurrencyChangeConfirmed)
            {
                isCurrencyChangeConfirmed = await ConfirmCurrencyChangeWithDialogWhenNeeded();
            }

            if (isCurrencyChangeConfirmed)
            {
                await SetSelectedCurrency(currency);
                await LoadCurrencyExchangeRateAndQuantity();
            }
            else
            {
                BusinessPartnerCurrencyGuid = foreignCurrencyDocument.CurrencyGuid;
            }
        }

        /// <summary>
        /// load all neccessaty data
        /// </summary>
        public override async Task LoadAdditionalData()
        {
            // On the first load the remembered partner currency is seeded from the document. The
            // currency list must be filled before PreselectCurrencyAsync, because that method
            // searches Currencies for the document's currency.
            await base.LoadAdditionalData();

            if (Parent.Data is IForeignCurrencyDocument foreignCurrencyDocument)
            {
                if (isSelectedCurrencyAlreadySet == false && Parent.Data != null)
                {
                    BusinessPartnerCurrencyGuid = foreignCurrencyDocument.CurrencyGuid;
                }

                LoadCurrencyList();
                await PreselectCurrencyAsync();
            }
        }

        /// <summary>
        /// when delivery adress is picked, then all informations must be dependly change (cuurency, payment type)
        /// </summary>
        public virtual Task<bool> SetCashRegisterDependentProperties(Guid? currencyGuid) { return Task.FromResult(true); }

        /// <summary>
        /// when loading concept go over this
        /// </summary>
        public virtual Task LoadEntitySpecificData(CashRegister cashRegister)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// when loading concept go over this for icon with payment
        /// </summary>
        public virtual Task SetDueDateOnPaymentTypeChangeAsync() { return Task.CompletedTask; }

        private void LoadCurrencyList()
        {
            // A new list is built from the session's currencies, so changing Currencies later does
            // not alter the session collection itself.
            Currencies = new List<Currency>(App.Session.Currencies);
        }

        /// <summary>
        /// An async void wrapper used by the SelectedCurrency setter; the caller cannot await it or
        /// observe its failures.
        /// </summary>
        private async void StartCurrencyChange(Currency value)
        {
            await StartCurrencyChangeAsync(value);
        }

        /// <summary>
        /// Clears IsExchangeRateFixed first, because LoadCurrencyExchangeRateAndQuantity returns
        /// early while it is set. It then confirms when needed, stores the currency, loads the rate
        /// and recalculates. Any exception sets the rate back to defaults.
        /// </summary>
        private async Task StartCurrencyChangeAsync(Currency value)
        {
            try
            {
                Parent.IsExchangeRateFixed = false;

                // Asks for confirmation on a new document (empty Guid) or on a saved document
                // after a currency has already been set. A saved document that has not yet had a
                // currency set skips the dialog, as happens when it is first loaded.
                if (Parent.Data.Guid.IsEmpty()
                    || (isSelectedCurrencyAlreadySet && Parent.Data.Guid.IsEmpty() == false))
                {
                    if (!await ConfirmCurrencyChangeWithDialogWhenNeeded())
                    {
                        return;
                    }
                }

                await SetSelectedCurrency(value);

                // The rate is loaded before the recalculation so prices are computed with the new
                // currency's rate.
                await LoadCurrencyExchangeRateAndQuantity();

                RecalculateAfterCurrencyChange();
            }
            catch (Exception)
            {
                // Non-foreign documents have no rate to reset; for foreign ones the service writes
                // its default rate and quantity.
                var foreignCurrencyDocument = Parent.Data as IForeignCurrencyDocument;
                if (foreignCurrencyDocument == null)
                {
                    return;
                }
                ExchangeRateService.SetDefaultExchangeRateAndExchangeRateQuantityValues(foreignCurrencyDocument);
            }
        }

        public async Task<bool> ConfirmCurrencyChangeWithDialogWhenNeeded()
        {
            // A document without items changes currency silently, with no dialog and no item
            // removal.
            if(Parent.Data.Items.Count == 0)
            {
                return true;
            }
            // Both button actions are empty because the choice is read from the returned object,
            // compared by reference with these two instances.
            DialogChoice cancelChoice = new DialogChoice
            {
                ButtonText = SharedStrings.DialogCancelCurrencyChange,
                ButtonAction = () => { }
            };
            DialogChoice confirmChoice = new DialogChoice
            {
                ButtonText = SharedStrings.DialogConfirmCurrencyChange,
                ButtonAction = () => { }
            };
            var userChoice = await UserInteractionService.ShowDecisionDialogAsync(
                SharedStrings.DialogTitleCurrencyChange,
                SharedStrings.DialogMessageCurrencyChange,
                confirmChoice,
                cancelChoice);
            // A dismissed dialog counts as cancel. Raising SelectedCurrency makes the combo box
            // read back the unchanged field and show the old currency again.
            if (userChoice == null || userChoice == cancelChoice)
            {
                // Currency change cancelled - raise events to restore original currency in UI.
                await RaisePropertyChanged(() => SelectedCurrency);
                await RaisePropertyChanged(() => IsExchangeRateVisible);

                return false;
            }
            else
            {
                // Confirming removes every item, because their prices were entered in the old
                // currency, and the caller then receives true.
                RemoveItemsAndRecalculate();
                return true;
            }
        }
        /// <summary>
        /// remove items and recalculate
        /// </summary>
        protected virtual void RemoveItemsAndRecalculate()
        {
            // Replaces the collection with a new empty list rather than clearing it, then
            // recalculates the recapitulation so totals drop to the empty state.
            Parent.Data.Items = new List<TDocumentItem>();
            Parent.RecalculateDocumentRecapitulation(DocumentCalculationReason.Unspecified);
        }

        /// <summary>
        /// set currency for picked value in combobox in foreign currency document
        /// </summary>
        public async Task SetSelectedCurrency(Currency value)
        {
            // The field is stored even for null or for non-foreign documents. For a foreign
            // document the currency Guid and symbol are written and remembered as the partner
            // currency, and the already-set flag turns on. A non-foreign document returns before
            // any change is raised.
            selectedCurrency = value;

            if (Parent?.Data != null && selectedCurrency != null)
            {
                if (!(Parent.Data is IForeignCurrencyDocument foreignCurrencyDocument))
                {
                    return;
                }

                foreignCurrencyDocument.CurrencyGuid = selectedCurrency.Guid;
                foreignCurrencyDocument.CurrencySymbol = selectedCurrency.GetSymbolOrCode();
                BusinessPartnerCurrencyGuid = selectedCurrency.Guid;
                isSelectedCurrencyAlreadySet = true;
            }

            await RaisePropertyChanged(() => SelectedCurrency);
            await RaisePropertyChanged(() => IsExchangeRateVisible);
        }

        /// <summary>
        /// Selects the document's stored currency, or the home currency when the document has none.
        /// If that currency is not in the list, Find returns null and the selection is cleared.
        /// </summary>
        private async Task PreselectCurrencyAsync()
        {
            if(Parent?.Data == null || Currencies == null)
            {   
                return;
            }
            var data = Parent.Data;
            if (!(data is IForeignCurrencyDocument foreignCurrencyDocument))
            {
                return;
            }
            var currency = foreignCurrencyDocument.CurrencyGuid.IsEmpty() == false
                ? Currencies.Find(x => x.Guid == foreignCurrencyDocument.CurrencyGuid)
                : App.Session.HomeCurrency;
            
            await SetSelectedCurrency(currency);

            // New documents always load a rate. Saved documents load one only if they were changed
            // and have no rate, so a stored rate on an unchanged saved document is kept.
            if ((!foreignCurrencyDocument.ExchangeRate.HasValue && Parent.WasChanged) || Parent.Data.Guid.IsEmpty())
            {
                await LoadCurrencyExchangeRateAndQuantity();
            }
        }

        /// <summary>
        /// An async void entry point called from HandleDataChange; it does nothing when the parent
        /// does not allow the exchange rate to be edited.
        /// </summary>
        private async void ReloadCurrencyExchangeRateAndRecalculatePricesAfterDateChanged()
        {
            if (Parent.IsExchangeRateEditable == false)
            {
                return;
            }

            // iOS-specific algoritm - for Android we reload immediately, for iOS we
            // must first let the document date properly settle.
            if (Pohoda.Core.Util.AppFeatureDetection.IsIosPlatform)
            {
                // On iOS the reload is debounced by 500 ms so rapid date edits produce one reload
                // after the date settles.
                DebouncingDelayService.DoWithDelay(AfterComboChangedRecalculationTimeout, ReloadCurrencyExchangeRateAndRecalculatePricesAsync);
            }
            else
            {
                await ReloadCurrencyExchangeRateAndRecalculatePricesAsync();
            }
        }

        private async Task ReloadCurrencyExchangeRateAndRecalculatePricesAsync()
        {
            var data = Parent.Data;
            if (!(data is IForeignCurrencyDocument foreignCurrencyDocument))
            {
                return;
            } 

            // The old rate and quantity are captured so a recalculation happens only when the
            // reload actually changed them.
            var originalExchangeRate = foreignCurrencyDocument.ExchangeRate;
            var originalExchangeRateQuantity = foreignCurrencyDocument.ExchangeRateQuantity;

            // Reload currency exchange rate and quantity.
            await LoadCurrencyExchangeRateAndQuantity();

            // Recalculate prices and document only when there is a change in
            // exchange rate and/or exchange rate exchangee quantity.
            if (originalExchangeRate != foreignCurrencyDocument.ExchangeRate ||
                originalExchangeRateQuantity != foreignCurrencyDocument.ExchangeRateQuantity)
            {
                // For example, a rate of 25.0 per 1 reloaded as 25.2 per 1 recalculates all items
                // and the recapitulation, while an identical reload leaves the document untouched.
                Parent.RecalculateDocumentItemsAndRecapitulation(null, DocumentCalculationReason.Unspecified);
            }
        }

        /// <summary>
        ///   Loads currency exchange rate and quantity.
        /// </summary>
        /// <returns>The currency exchange rate and quantity.</returns>
        public async Task LoadCurrencyExchangeRateAndQuantity()
        {
            // The home currency, or no currency, clears the rate to null. Otherwise the load date
            // is derived from the document's VAT payer date, and the cache is consulted first. On
            // a miss, the set is loaded or downloaded, re-keyed to its own date if that differs,
            // and its items are cached when non-empty. A fixed rate is never touched.
            var data = Parent.Data;
            if (!(data is IForeignCurrencyDocument foreignCurrencyDocument) || Parent.IsExchangeRateFixed)
            {
                return;
            }

            if (SelectedCurrency == null || SelectedCurrency.Guid == App.Session.HomeCurrency.Guid)
            {
                foreignCurrencyDocument.SetExchangeRateAndExchangeRateQuantity(null, null);
                await RaisePropertyChanged(() => IsExchangeRateVisible);
            }
            else
            {
                // The second argument tells the service whether the document is still unsaved.
                var vatPayerDate = ExchangeRateService.DetermineVatPayerDate(foreignCurrencyDocument, foreignCurrencyDocument.Guid.IsEmpty());
                (var exchangeRateSetLoadDate, var exchangeRateSetLoadedDateNotExpected) = ExchangeRateService.DetermineExchangeRateSetLoadDate(vatPayerDate);

                // A cache hit skips the repository and download entirely;
                // SetExchangeRateAndQuantity reads the items from the dictionary.
                if (ExchangeRateItemsByDateDictionary.ContainsKey(exchangeRateSetLoadDate))
                {
                    await SetExchangeRateAndQuantity(exchangeRateSetLoadDate, exchangeRateSetLoadedDateNotExpected, null);
                    return;
                }

                ExchangeRateSet exchangeRateSet;
                // The scope returned by DoWithViewModel is disposed as soon as the load or
                // download returns, even if it throws.
                using (ExchangeRateService.DoWithViewModel(Parent))
                {
                    exchangeRateSet = await ExchangeRateService.LoadOrDownloadExchangeRateSet(exchangeRateSetLoadDate);
                }
                // No set for the date means default values and a toast telling the user no
                // exchange rate set is available.
                if (exchangeRateSet == null)
                {
                    await SetDefaultExchangeRateAndExchangeRateQuantity(foreignCurrencyDocument);
                    return;
                }

                // If the expected date was D and the returned set is dated D minus one day, the
                // flag is set and D minus one day becomes the cache key and the date shown in the
                // toast.
                if (exchangeRateSetLoadDate != exchangeRateSet.Date)
                {
                    exchangeRateSetLoadedDateNotExpected = true;
                    // Only the date part is used, so keys from sets carrying a time component
                    // still match later lookups.
                    exchangeRateSetLoadDate = exchangeRateSet.Date.Date;
                }

                // After re-keying, the substituted date may already be cached, in which case the
                // repository is not queried again.
                if (!ExchangeRateItemsByDateDictionary.ContainsKey(exchangeRateSetLoadDate))
                {
                    List<CurrencyExchangeRateItem> currencyExchangeRateItemList = MvvmCross.Mvx.IoCProvider.Resolve<CurrencyExchangeRateItemRepository>().GetCurrencyExchangeRateItemListByExchangeRateSetGuid(exchangeRateSet.Guid);
                    // Empty lists are not cached, so a later call queries the repository again for
                    // that set.
                    if (currencyExchangeRateItemList.Count > 0)
                    {
                        ExchangeRateItemsByDateDictionary[exchangeRateSetLoadDate] = currencyExchangeRateItemList;
                        await SetExchangeRateAndQuantity(exchangeRateSetLoadDate, exchangeRateSetLoadedDateNotExpected, currencyExchangeRateItemList);
                        return;
                    }
                }

                // Reached when the items were already cached under the substituted date or the
                // repository returned none; SetExchangeRateAndQuantity then reads the cache or
                // falls back to defaults.
                await SetExchangeRateAndQuantity(exchangeRateSetLoadDate, exchangeRateSetLoadedDateNotExpected, null);
            }
        }

        /// <summary>
        /// Sets Exchangerate and exchangerate quantity according to given parameters.
        /// </summary>
        private async Task SetExchangeRateAndQuantity(DateTime exchangeRateSetLoadDate, bool exchangeRateSetLoadedDateNotExpected, List<CurrencyExchangeRateItem> currencyExchangeRateItemList = null)
        {
            // An explicitly passed list takes priority over the cache. Items are matched on
            // SelectedCurrency's Guid, which the caller has already checked is a non-home
            // currency. A match sets the rate and quantity and shows the substituted date when it
            // differs, while a missing item falls back to defaults.
            if(!(Parent.Data is IForeignCurrencyDocument foreignCurrencyDocument))
            {
                return;
            }
            
            CurrencyExchangeRateItem currencyExchangeRateItem = null;
            if(currencyExchangeRateItemList != null)
            {
                currencyExchangeRateItem = currencyExchangeRateItemList.Find(x => x.CurrencyGuid == SelectedCurrency.Guid);
            }
            else if (ExchangeRateItemsByDateDictionary.TryGetValue(exchangeRateSetLoadDate, out var exchangeRateItems))
            {
                currencyExchangeRateItem = exchangeRateItems?.FirstOrDefault(x => x.CurrencyGuid == SelectedCurrency.Guid);
            }
            if (currencyExchangeRateItem != null)
            {
                ExchangeRateService.SetExchangeRateAndExchangeRateQuantity(foreignCurrencyDocument, currencyExchangeRateItem);
                await RaisePropertyChanged(() => IsExchangeRateVisible);
                if (exchangeRateSetLoadedDateNotExpected)
                {
                    UserInteractionService.ShowToast(string.Format(SharedStrings.ExchangeRateSetLoaded, exchangeRateSetLoadDate.ToShortDateString()));
                }
            }
            else
            {
                await SetDefaultExchangeRateAndExchangeRateQuantity(foreignCurrencyDocument);
            }
        }

        /// <summary>
        /// Sets default values for exchange rate and exchange rate quantity and shows toast.
        /// </summary>
        private async Task SetDefaultExchangeRateAndExchangeRateQuantity(IForeignCurrencyDocument foreignCurrencyDocument)
        {
            // Used whenever no matching rate exists; the toast tells the user that defaults were
            // applied.
            ExchangeRateService.SetDefaultExchangeRateAndExchangeRateQuantityValues(foreignCurrencyDocument);
            await RaisePropertyChanged(() => IsExchangeRateVisible);
            UserInteractionService.ShowToast(string.Format(SharedStrings.NoExchangeRateSetAvailable));
        }

        /// <summary>
        /// refresh echange rate icon action with Exchange Rate validity date chcek
        /// </summary>
        private async Task RefreshExchangeRate()
        {
            // Unlike the load path, this ignores the cache and IsExchangeRateFixed. It reads the
            // single item for the selected currency directly from the service and applies it only
            // when it differs from the current rate. The cache dictionary is not updated here.
            var data = Parent.Data;
            if (!(data is IForeignCurrencyDocument foreignCurrencyDocument))
            {
                return;
            }

            // Offline, the user gets an alert and the document keeps its current rate.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.InternetConnectionRequiredToEditDocument);
                return;
            }

            var originalExchangeRate = foreignCurrencyDocument.ExchangeRate;
            var originalExchangeRateQuantity = foreignCurrencyDocument.ExchangeRateQuantity;

            var vatPayerDate = ExchangeRateService.DetermineVatPayerDate(foreignCurrencyDocument, foreignCurrencyDocument.Guid.IsEmpty());
            var exchangeRateSetLoadDate = ExchangeRateService.DetermineExchangeRateSetLoadDate(vatPayerDate).Item1;

            ExchangeRateSet exchangeRateSet;
            // The busy scope is tied to this header view model, whereas the load path ties it to
            // Parent.
            using (ExchangeRateService.DoWithViewModel(this))
            {
                exchangeRateSet = await ExchangeRateService.LoadOrDownloadExchangeRateSet(exchangeRateSetLoadDate);
            }
            if (exchangeRateSet == null)
            {
                UserInteractionService.ShowToast(SharedStrings.NoExchangeRateSetAvailable);
                return;
            }

            var newExchangeRateItem = await MvvmCross.Mvx.IoCProvider.Resolve<CurrencyExchangeRateItemService>().GetCurrencyExchangeRateItemByExchangeRateSetGuidAndCurrencyGuidAsync(
                exchangeRateSet.Guid, SelectedCurrency.Guid);

            if (newExchangeRateItem == null)
            {
                UserInteractionService.ShowToast(SharedStrings.NoExchangeRateSetAvailable);
                return;
            }

            // Both the rate and the quantity must match for the refresh to count as unchanged, and
            // in that case no recalculation runs.
            if (originalExchangeRate == newExchangeRateItem.ExchangeRate && originalExchangeRateQuantity == newExchangeRateItem.Quantity)
            {
                UserInteractionService.ShowToast(SharedStrings.NewExchangeRateEqualsOriginalExchangeRate);
                return;
            }

            UserInteractionService.ShowToast(string.Format(SharedStrings.ExchangeRateSetLoaded, exchangeRateSet.Date.ToShortDateString()));

            ExchangeRateService.SetExchangeRateAndExchangeRateQuantity(foreignCurrencyDocument, newExchangeRateItem);

            await RaisePropertyChanged(() => IsExchangeRateVisible);

            // Passing null lets the parent choose its own calculation service for the
            // recalculation.
            Parent.RecalculateDocumentItemsAndRecapitulation(null, DocumentCalculationReason.Unspecified);
        }

        /// <summary>
        /// An async void wrapper for the handlers, always treating the load as not changed by the
        /// user.
        /// </summary>
        private async void LoadDeliveryAddress(CancellationToken token)
        {
            await LoadDeliveryAddress(token, false);
        }

        /// <summary>
        /// load all delivery adress from BP
        /// works also for strorno
        /// <see cref="Parent"/> data must have <see cref="Document{TDocumentItem}.BusinessPartnerGuid"/> property to be set.
        /// </summary>
        /// <param name="token"></param>
        public async Task LoadDeliveryAddress(CancellationToken token, bool isChangedByUser)
        {
            // Without a partner link, a document that still has a name shows an entry built from
            // its own delivery fields; otherwise only the sentinel is shown. With a partner, the
            // partner's addresses are fetched, the document's stored delivery data may be added as
            // an extra entry, and the list is rebuilt and preselected. Cancellation exits
            // silently.
            try
            {
                if (Parent?.Data?.BusinessPartnerGuid == null)
                {
                    if (!string.IsNullOrWhiteSpace(Parent?.Data?.CompanyNameOrName))
                    {
                        //existuje zpetny link bp (ale uz neexistuje spravny), ale je tam nazev, je treba zobrazit adresu z vystavene faktury 
                        SetDocumentDeliveryAddress(true);
                    }
                    else
                    {
                        DeliveryAddresses = new List<DeliveryAddress>(){
                        NotSelectedDeliveryAddress
                        };
                        SelectedDeliveryAddress = NotSelectedDeliveryAddress;
                    }
                    return;
                }
                var deliveryAddressService = MvvmCross.Mvx.IoCProvider.Resolve<DeliveryAddressService>();
                realAddresses = await deliveryAddressService.GetDeliveryAddressesAsync(Parent.Data.BusinessPartnerGuid.Value, token);

                // The non-short-circuit | evaluates both operands. A saved document loaded without
                // a user change, or any document with a stored delivery Guid, checks its stored
                // address. A new document picked by the user with no stored Guid skips the check.
                if ((Parent.Data.Guid == Guid.Empty | isChangedByUser) == false || Parent.Data.DeliveryAddressGuid != null)
                {
                    //choosed delivery address
                    var realDeliveryAddress = realAddresses.FirstOrDefault(x => x.Guid == Parent.Data.DeliveryAddressGuid);
                    DetermineFakeDeliveryAddressAddition(realDeliveryAddress);
                }

                DeliveryAddresses = CreateDeliveryAddressList();

                if (Parent?.Data == null)
                {
                    return;
                }

                PreselectDeliveryAddress(isChangedByUser);


            }
            catch (TaskCanceledException) { }   // do nothing when task was cancelled
            catch (OperationCanceledException) { }   // do nothing when task was cancelled
        }

        /// <summary>
        /// true replaces realAddresses with a single entry built from the document's delivery
        /// fields and selects it; false leaves only the sentinel, selected.
        /// </summary>
        public void SetDocumentDeliveryAddress(bool existDocumentAddressWithoutLink)
        {
            if (existDocumentAddressWithoutLink)
            {
                //bp address with value
                var fakeDeliveryAddress = CreateFakeDeliveryAddress();
                realAddresses = new List<DeliveryAddress>();
                realAddresses.Add(fakeDeliveryAddress);
                DeliveryAddresses = CreateDeliveryAddressList();
                SelectedDeliveryAddress = fakeDeliveryAddress;
            }
            else
            {
                //no business partner or document address
                DeliveryAddresses = new List<DeliveryAddress>(){
                        NotSelectedDeliveryAddress
                        };
                SelectedDeliveryAddress = NotSelectedDeliveryAddress;
            }
        }

        private void DetermineFakeDeliveryAddressAddition(DeliveryAddress deliveryAddress)
        {
            // The entry is added when the referenced address has disappeared from the partner but
            // the document still holds its Guid and a company name that is not an empty string. It
            // is also added when the address exists but its fields differ from those stored on the
            // document. The list can then hold two entries with the same Guid.
            var fakeDeliveryAddress = CreateFakeDeliveryAddress();
            // original market delivery address is not anymore - > add it as "not exists address" - based on document 
            if ((deliveryAddress == null && Parent.Data.DeliveryAddressGuid != null && Parent.Data.DeliveryCompanyName != string.Empty) ||
                // if some delivery adress is created, but marked in docuemnt -> add it to the list
                (deliveryAddress != null && !deliveryAddress.AreDeliveryAddressPropertiesEqual(fakeDeliveryAddress)))
            {
                realAddresses.Add(fakeDeliveryAddress);
            }
        }
        /// <summary>
        /// fake delivery address is based on some BP according to document 
        /// </summary>
        private DeliveryAddress CreateFakeDeliveryAddress()
        {
            // Copies the document's delivery fields. The Guid is copied when present, so the entry
            // can be matched by Guid like the stored address it came from.
            var fakeDeliveryAddress = new DeliveryAddress
            {
                CompanyName = Parent.Data.DeliveryCompanyName,
                Name = Parent.Data.DeliveryName,
                ZIP = Parent.Data.DeliveryZIP,
                Division = Parent.Data.DeliveryDivision,
                Street = Parent.Data.DeliveryStreet,
                City = Parent.Data.DeliveryCity,
                Country = Parent.Data.DeliveryCountry,
                Phone = Parent.Data.DeliveryPhone,
                Email = Parent.Data.DeliveryEmail
            };

            if (Parent.Data.DeliveryAddressGuid != null)
            {
                fakeDeliveryAddress.Guid = Parent.Data.DeliveryAddressGuid.Value;
            }
            return fakeDeliveryAddress;
        }
        private List<DeliveryAddress> CreateDeliveryAddressList()
        {
            // Sorted by normalized name; the sentinel is inserted first regardless of the sort, so
            // FirstOrDefault on the result is the sentinel.
            var sortedAddresses = realAddresses.OrderBy(x => x.CompanyNameOrNameNormalized);

            var result = new List<DeliveryAddress>
            {
                NotSelectedDeliveryAddress
            };
            result.AddRange(sortedAddresses);
            return result;
        }

        //preselect delivery addres
        private void PreselectDeliveryAddress(bool isChangedByUser)
        {
            // New documents and user-driven reloads without a stored delivery Guid get the
            // partner's default address; every other case matches the stored Guid.
            if (Parent.Data.Guid == Guid.Empty | isChangedByUser)
            {
                if (Parent.Data.DeliveryAddressGuid == null)
                {
                    SelectDefaultDeliveryAddress();
                    return;
                }
            }

            SelectDeliveryAddressForExistingDocument();
        }

        private void SelectDefaultDeliveryAddress()
        {
            // The default address is looked up again by Guid in DeliveryAddresses so the selection
            // is an instance from the displayed list; without a default, the first entry, which is
            // the sentinel, is chosen.
            var defaultAddress = realAddresses.FirstOrDefault(x => x.IsDefault);
            if (defaultAddress != null)
            {
                SelectedDeliveryAddress = DeliveryAddresses.FirstOrDefault(x => x.Guid == defaultAddress.Guid);
            }
            else
            {
                SelectedDeliveryAddress = DeliveryAddresses.FirstOrDefault();//choose not selected address
            }
        }

        private void SelectDeliveryAddressForExistingDocument()
        {
            var realAddressesList = DeliveryAddresses.Where(x => x.Guid == Parent.Data.DeliveryAddressGuid)?.ToList();
            DeliveryAddress selectedAddress = null;
            // Two entries with the stored Guid means the document's own copy was added beside the
            // partner's address. The one whose fields equal the document's stored values wins, so
            // the document keeps what was saved.
            if (realAddressesList.Count > 1)
            {
                var fakeAddress = CreateFakeDeliveryAddress();
                selectedAddress = realAddressesList.FirstOrDefault(x => x.AreDeliveryAddressPropertiesEqual(fakeAddress));
            }
            else
            {
                selectedAddress = realAddressesList.FirstOrDefault();
            }

            // No match falls back to the first entry, the sentinel, which clears the document's
            // delivery fields through the setter.
            if (selectedAddress == null)
            {
                SelectedDeliveryAddress = DeliveryAddresses.FirstOrDefault();
            }
            else
            {
                SelectedDeliveryAddress = selectedAddress;
            }
        }

        /// <summary>
        /// set date and check for the validity of current date and current selected number series
        /// </summary>
        public async void SetDate(DateTime date)
        {
            // An async void wrapper for the Date setter; the series lookup and VAT check finish
            // after it returns.
            await SetDateAsync(date);
        }

        /// <summary>
        /// An unchanged date is ignored. Otherwise the date is written first. If the actual
        /// numbering series no longer covers the date, the default series and number are restored
        /// when they cover it; failing that, a series is loaded for the new date. If that load
        /// fails, the old date is restored, and the VAT calculation method is checked last.
        /// </summary>
        public virtual async Task SetDateAsync(DateTime date)
        {
            if (Parent == null)
            {
                return;
            }

            // nothing change, if the date is the same value like when document was opened
            if (Parent.Data.Date == date)
            {
                return;
            }

            var prevDate = Parent.Data.Date;
            Parent.Data.Date = date;

            // recalculate number
            if (Parent.ActualNumericalSerie != null && Parent.ActualNumericalSerie.ValidFrom <= date &&
                Parent.ActualNumericalSerie.ValidTo >= date)
            {
                // do nothing
            }
            else
            {
                if (Parent.DefaultNumericalSerie != null &&
                    Parent.DefaultNumericalSerie.ValidFrom <= date && Parent.DefaultNumericalSerie.ValidTo >= date)
                {
                    Parent.Data.DocumentNumber = Parent.DefaultDocumentNumber;
                    Parent.ActualNumericalSerie = Parent.DefaultNumericalSerie;
                }
                else
                {
                    // Any pending series load is cancelled so only the load for the latest date
                    // can apply its result.
                    Parent.NumericalSerieTokenSource?.Cancel();
                    Parent.NumericalSerieTokenSource = new CancellationTokenSource();

                    var numericalSerieResult = await Parent.LoadNumericalSerie(Parent.NumericalSerieTokenSource.Token);
                    // Without a series valid for the new date the document cannot be numbered, so
                    // the earlier date is put back.
                    if (!numericalSerieResult.IsOk)
                    {
                        //Retain previous date since it could not be changed
                        Parent.Data.Date = prevDate;
                    }
                }
            }
            // Passes Date so the VAT method is reconsidered only if Date is the document's VAT
            // calculation date.
            CheckAndSetVatCalculationMethodOnDateChange(nameof(Document<TDocumentItem>.Date));
        }

        /// <summary>
        /// if changed date is same as document date used for VAT calculations, set it.
        /// when data changed, show measure to user.
        /// </summary>
        protected void CheckAndSetVatCalculationMethodOnDateChange(string changedDatePropertyName)
        {
            // The document names its VAT calculation date through an expression, and
            // ReflectionHelper turns it into a property name. Changes to other dates are ignored.
            if (ReflectionHelper.GetProperty<IDocument, object>(Parent.Data.DetermineDocumentDatePropertyForVatCalculation()).Name != changedDatePropertyName)
            {
                return;
            }

            var documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(Parent.Data);
            var previousCalculationMethod = Parent.Data.VatCalculationMethod;
            documentCalculationService.SetVatCalculationMethodForDocument(Parent.Data);
            // Only an actual method change triggers a full item and recapitulation recalculation
            // with the same service instance, followed by a toast naming the method now in use.
            if (previousCalculationMethod != Parent.Data.VatCalculationMethod)
            {
                Parent.RecalculateDocumentItemsAndRecapitulation(documentCalculationService, DocumentCalculationReason.Unspecified);
                var toastText = Parent.Data.VatCalculationMethod == VatCalculationMethodEnum.ExactCoefficient ?
                                    SharedStrings.DocumentAmountsWereRecalculatedUsingExactCoefficientVatCalculationMethod :
                                    SharedStrings.DocumentAmountsWereRecalculatedUsingRoundedCoefficientVatCalculationMethod;
                UserInteractionService.ShowToast(toastText);
            }
        }

        /// <summary>
        /// set payment type of business partner to the document, when it is allowed
        /// </summary>
        protected virtual void UpdatePaymentTypeByBusinessPartner(BusinessPartner businessPartner)
        {
            if (!(Parent.Data is IPaymentTypeSupport paymentTypeSupport))
            {
                return;
            }

            // The partner's payment type is written only when it exists in the session list and
            // the service allows it for this document.
            if (FindPaymentTypeByBusinessPartner(businessPartner) != null)
            {
                paymentTypeSupport.PaymentTypeGuid = businessPartner.PaymentTypeGuid;
            }
        }

        /// <summary>
        /// find allowed payment type of business partner
        /// </summary>
        protected PaymentType FindPaymentTypeByBusinessPartner(BusinessPartner businessPartner)
        {
            if (!businessPartner.PaymentTypeGuid.HasValue)
            {
                return null;
            }

            // Returns null when the partner has no payment type, when the type is absent from the
            // session, or when the document service rejects it.
            return App.Session.PaymentTypes.FirstOrDefault(pt => pt.Guid == businessPartner.PaymentTypeGuid.Value && DocumentViewModelService.IsPaymentTypeAllowed(pt));
        }

        /// <summary>
        /// for document without items, home currency is selected
        /// </summary>
        public virtual void ClearBusinessPartnerCurrencyGuid(bool isDocumentWithoutItems)
        {
            if (isDocumentWithoutItems)
            {
                // Goes through the SelectedCurrency setter, so the iOS delay and the confirmation
                // rules apply as they do for a user pick.
                SelectedCurrency = App.Session.HomeCurrency;
            }
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            // Called when the parent's data object is replaced; without data nothing can be
            // refreshed.
            if (Parent?.Data == null)
            {
                return;
            }

            RaisePropertyChanged(() => IsForeignCurrencyAvailable);
            RaisePropertyChanged(() => IsPaymentTypeEditable);
            RaisePropertyChanged(() => ShowDeliveryAddress);
            RaisePropertyChanged(() => ShowVatPayer);
            RaisePropertyChanged(() => Date);

            // Any load still running for the previous data is cancelled before a new load starts
            // with a fresh token.
            DeliveryAddressTokenSource?.Cancel();
            DeliveryAddressTokenSource = new CancellationTokenSource();
            LoadDeliveryAddress(DeliveryAddressTokenSource.Token);
            // The list must be loaded before preselection, because GetPaymentType chooses from
            // PaymentTypes.
            LoadPaymentTypeList();
            PreselectDefaultPaymentType();
        }

        public override void HandleDataChange(ParentDataChanged e)
        {
            // Dispatches on the changed property name. The first matching branch runs, and the
            // date checks after the chain run independently.
            if (e.Property.Equals("BusinessPartnerGuid"))
            {
                DeliveryAddressTokenSource?.Cancel();
                DeliveryAddressTokenSource = new CancellationTokenSource();
                // Clearing the stored delivery Guid means the reload picks the partner's default
                // address for a new document. A saved document instead falls back to the sentinel,
                // because no entry matches a null Guid.
                Parent.Data.DeliveryAddressGuid = null;
                LoadDeliveryAddress(DeliveryAddressTokenSource.Token);
                RaisePropertyChanged(() => IsBusinessPartnerDeleteable);
            }
            else if (e.Property.Equals("DeliveryAddressGuid"))
            {
                // Skips the echo of the setter's own write, so the selection is not overwritten
                // while delivery fields are being set.
                if (changedFromSelf)
                {
                    return;
                }
                // Writes the field directly without raising a change, keeping the selection in
                // step with an outside change to the document's delivery Guid.
                selectedDeliveryAddress = DeliveryAddresses.FirstOrDefault(x => x.Guid == Parent.Data.DeliveryAddressGuid);
            }
            else if (e.Property.Equals("CompanyNameOrName"))
            {
                RaisePropertyChanged(() => ShowDeliveryAddress);
            }
            else if (e.Property == "Date")
            {
                RaisePropertyChanged(() => Date);
            }
            else if (e.Property == "ExchangeRate")
            {
                // A changed rate reprices every item and the recapitulation.
                Parent.RecalculateDocumentItemsAndRecapitulation(null, DocumentCalculationReason.Unspecified);
            }
            else if (e.Property.Equals("PaymentType") || (Parent.Data is IPaymentTypeSupport && e.Property == "PaymentTypeGuid"))
            {
                // A change to either payment type property re-reads the document's payment type
                // into the combo box selection.
                PreselectDefaultPaymentType();
            }
            else if (e.Property.Equals("HasLiquidation"))
            {
                RaisePropertyChanged(() => IsPaymentTypeEditable);
            }

            // Both document date and tax date can affect which VAT rates apply, so items are
            // checked and recalculated.
            if (e.Property.In(new[] { "Date", "DateTax" }))
            {
                ChangeVatRateIfNeededAndRecalculateDocumentItemsAndRecapitulation();
            }

            if (e.Property.In(new[] { "Date", "DateTax", "DatePayment" }) && Parent.Data is IForeignCurrencyDocument)
            {
                // Resolves which date property decides the exchange rate for this document and
                // mode. For example, if it resolves to DateTax, a change to Date alone does not
                // reload the rate.
                var vatPayerDatePropertyName = ReflectionHelper.GetProperty<TDocument, object>(ExchangeRateService.DetermineVatPayerDateProperty(Parent.Data, Parent.IsConcept)).Name;
                if (e.Property == vatPayerDatePropertyName)
                {
                    ReloadCurrencyExchangeRateAndRecalculatePricesAfterDateChanged();
                }
            }
        }

        private void ChangeVatRateIfNeededAndRecalculateDocumentItemsAndRecapitulation()
        {
            // Uses a new calculation service for this document, with its calculation reason set
            // before the rate check.
            var documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(Parent.Data);
            documentCalculationService.InitializeDocumentCalculationReason(DocumentCalculationReason.Unspecified);
            documentCalculationService.ChangeVatRateIfNeededAndRecalculateDocumentItemsAndRecapitulation(Parent.Data);
        }

        protected virtual void OnSessionChanged(SessionChanged message)
        {
            // Only a PaymentTypes session change is handled, and it re-raises the binding without
            // rebuilding the list here.
            if (message.Property.Equals("PaymentTypes"))
            {
                RaisePropertyChanged(() => PaymentTypes);
            }
        }

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            // Toggling edit mode changes every flag below, because each one reads
            // Parent.IsInEditMode directly or through another flag.
            if (args.PropertyName == "IsInEditMode")
            {
                RaisePropertyChanged(() => IsDocumentAddressEditable);
                RaisePropertyChanged(() => IsDocumentAddressDeleteable);
                RaisePropertyChanged(() => IsBusinessPartnerEditable);
                RaisePropertyChanged(() => IsDocumentTextEditable);
                RaisePropertyChanged(() => IsBusinessPartnerDeleteable);
                RaisePropertyChanged(() => IsPaymentTypeEditable);
                RaisePropertyChanged(() => IsDatePaymentEditable);
            }
        }

        /// <summary>
        /// when choosing new BP, currency of the BP is remembered for foreign currency documents
        /// </summary>
        public virtual Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            // For foreign currency documents using BP currency GUID.
            BusinessPartnerCurrencyGuid = businessPartner.CurrencyGuid;
            // Only the Guid is stored. ViewAppearedAsync or
            // SetCurrencyFromAddressBookByBusinessPartner applies it later, and a partner without
            // a currency leads them to use the home currency.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Based on business partner, set currency from addres book.
        /// </summary>
        public virtual async Task SetCurrencyFromAddressBookByBusinessPartner(bool isFromStaticCache)
        {
            // when loading from static cache - Do not reload business partner or corrency, or payment, or delivery adress
            if (isFromStaticCache)
            {
                // Data restored from the static cache keeps its currency, payment type and
                // delivery address as they are.
                return;
            }

            // For foreign currency documents using BP currency GUID.
            // Reason for foreign currency documents reloading document when
            // changes currency.
            var currency = BusinessPartnerCurrencyGuid.HasValue
                ? Currencies.Find(x => x.Guid == BusinessPartnerCurrencyGuid.Value)
                : App.Session.HomeCurrency;
            // A partner currency missing from Currencies leaves the document's currency unchanged.
            if (currency != null)
            {
                await SetSelectedCurrency(currency);
                await LoadCurrencyExchangeRateAndQuantity();
            }
        }

        /// <summary>
        /// pick BP default payment type 
        /// </summary>
        protected virtual void PreselectDefaultPaymentType()
        {
            if (Parent?.Data == null)
            {
                return;
            }

            if (!(Parent.Data is IPaymentTypeSupport paymentTypeSupport))
            {
                return;
            }

            // The recalculation below also runs when the setter returned early because the chosen
            // value equals the current one.
            SelectedPaymentType = paymentTypeSupport.GetPaymentType(PaymentTypes);

            RecalculateAfterPaymentTypeChanged();
        }

        /// <summary>
        /// when Payment type is changed, it is sutable to recalculate process beacause of different payment method 
        /// (cash or bank account)
        /// </summary>
        protected virtual void RecalculateAfterPaymentTypeChanged()
        {
            // Only a changed document that is in edit mode and not suppressing recapitulation is
            // checked. previousPaymentType then catches up, so the next comparison starts from the
            // current selection.
            if (Parent.WasChanged && Parent.IsInEditMode && !Parent.IsRecapitulationCalculationSuppressed)
            {
                if (IsSelectedPaymentTypeNeedToBeRecalculated())
                {
                    SetRoundingAndRecalculateDocument();
                }

                previousPaymentType = selectedPaymentType;
            }
        }
        #endregion

        private bool IsSelectedPaymentTypeNeedToBeRecalculated()
        {
            // No recalculation while the parent skips rounding updates, or when the previous type
            // has no general code, as with the initial empty PaymentType. Otherwise the service
            // decides whether the switch crosses between cash and non-cash types.
            if (Parent.SkipDocumentAndVatRoundingUpdate)
            {
                return false;
            }
            if (previousPaymentType?.GeneralPaymentTypeCode == null)
            {
                return false;
            }

            var needsRecalculationInternal = MvvmCross.Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>().IsSwitchingCashAndNonCashPaymentType(
                previousPaymentType?.GeneralPaymentTypeCode,
                SelectedPaymentType?.GeneralPaymentTypeCode
                );

            return needsRecalculationInternal;
        }

        /// <summary>
        /// recalculate document for different currency
        /// </summary>
        protected void RecalculateAfterCurrencyChange()
        {
            // Only foreign currency documents need rounding and totals rebuilt after a currency
            // change.
            if (!(Parent.Data is IForeignCurrencyDocument))
            {
                return;
            }

            SetRoundingAndRecalculateDocument();
        }

        private void SetRoundingAndRecalculateDocument()
        {
            // Rounding info is reset for the document first, and the recapitulation is
            // recalculated only when the parent is not suppressing it.
            DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(Parent.Data).SetRoundingInfo(Parent.Data, null);
            if (!Parent.IsRecapitulationCalculationSuppressed)
            {
                Parent.RecalculateDocumentRecapitulation(DocumentCalculationReason.Unspecified);
            }
        }

        /// <summary>
        /// load available payment types with prefill default payment
        /// </summary>
        protected virtual void LoadPaymentTypeList()
        {
            if (!(Parent.Data is IPaymentTypeSupport paymentTypeSupport))
            {
                return;
            }

            // The service builds the list from the document's current payment type Guid and the
            // not-selected sentinel.
            PaymentTypes = DocumentViewModelService.GetPaymentTypes(paymentTypeSupport.PaymentTypeGuid, NotSelectedPaymentType);
        }

        /// <summary>
        /// load numerical serie
        /// </summary>
        protected async Task NumericalSeriesLoader()
        {
            // Uses the parent's current token source without replacing it, unlike SetDateAsync,
            // which cancels and recreates it.
            await Parent.LoadNumericalSerie(Parent.NumericalSerieTokenSource.Token);
        }

        protected override void OnDisposed()
        {
            // The session subscription is released once and the token cleared before the base
            // class disposes the rest.
            if (OnSessionChangedSubscriptionToken != null)
            {
                OnSessionChangedSubscriptionToken.Dispose();
                OnSessionChangedSubscriptionToken = null;
            }

            base.OnDisposed();
        }
    }
}
