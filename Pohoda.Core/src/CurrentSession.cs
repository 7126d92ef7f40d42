/*
 * Holds the data of the currently loaded company: user and company identifiers, user details,
 * authorization, device settings, and lists such as bank accounts, cash registers, countries,
 * payment types, VAT rates, centres, activities, currencies and storages. Most setters raise
 * PropertyChanged, which App relays as SessionChanged messages while this object is its current
 * session. The setters for UserAuthInfo, DeviceSettings, Centres, Activities, Currencies,
 * AccountingFormOfPayments, HomeCurrency and the storage list skip notification when the same
 * reference is assigned, while the others notify on every assignment. Most list getters create and
 * keep an empty list when the field is null, so callers get null only from Currencies,
 * HomeCurrency and the plain object properties.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Services.Settings.Models;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Pohoda.Core
{
    /// <summary>
    /// Current session is used to keep information about currently loaded company
    /// </summary>
    public class CurrentSession : MvxNotifyPropertyChanged
    {
        #region Private fields

        private Company _company;
        private Guid _userGuid;
        private Guid _companyGuid;
        private UserInfo _userInfo;
        private UserAuthInfo userAuthInfo;
        private CompanyDeviceSettings _deviceSettings;
        private ObservableCollection<BankAccount> _bankAccounts;
        private ObservableCollection<CashRegister> _cashRegisters;

        private List<CountryComboItem> _countries;
        private List<PaymentType> _paymentTypes;
        private List<VatRateItem> _vatRateItems;
        private List<Centre> centres;
        private List<Activity> activities;

        private List<Currency> currencies;

        private List<AccountingFormOfPayment> accountingFormOfPayments;

        private Currency homeCurrency;

        private List<StorageNegativeStockQuantityAllowed> storageWithAllowedNegativeStockQuantityList;

        #endregion

        #region Public properties

        public Company Company
        {
            get => _company;
            set
            {
                _company = value;
                // Raised even when the same company is assigned again.
                RaisePropertyChanged(nameof(Company));
            }
        }

        public Guid UserGuid
        {
            get => _userGuid;
            set
            {
                _userGuid = value;
                RaisePropertyChanged(nameof(UserGuid));
            }
        }

        public Guid CompanyGuid
        {
            get => _companyGuid;
            set
            {
                _companyGuid = value;
                RaisePropertyChanged(nameof(CompanyGuid));
            }
        }

        public UserInfo UserInfo
        {
            get => _userInfo;
            set
            {
                _userInfo = value;
                RaisePropertyChanged(nameof(UserInfo));
            }
        }

        public UserAuthInfo UserAuthInfo
        {
            get => userAuthInfo;
            set
            {
                // Equality is checked with ==, so assigning the current object again raises
                // nothing.
                if (userAuthInfo == value)
                {
                    return;
                }

                userAuthInfo = value;
                RaisePropertyChanged(nameof(UserAuthInfo));
            }
        }

        public CompanyDeviceSettings DeviceSettings
        {
            get => _deviceSettings;
            set
            {
                if (_deviceSettings == value)
                {
                    return;
                }

                _deviceSettings = value;
                RaisePropertyChanged(nameof(DeviceSettings));
            }
        }

        public ObservableCollection<BankAccount> BankAccounts
        {
            get
            {
                // An empty collection is created and kept on first read; after BankAccounts is set
                // to null, the next read returns a new empty collection without raising
                // PropertyChanged.
                _bankAccounts = _bankAccounts ?? new ObservableCollection<BankAccount>();
                return _bankAccounts;
            }
            set
            {
                _bankAccounts = value;
                RaisePropertyChanged(nameof(BankAccounts));
            }
        }

        public ObservableCollection<CashRegister> CashRegisters
        {
            get
            {
                _cashRegisters = _cashRegisters ?? new ObservableCollection<CashRegister>();
                return _cashRegisters;
            }
            set
            {
                _cashRegisters = value;
                RaisePropertyChanged(nameof(CashRegisters));
            }
        }

        public List<CountryComboItem> Countries
        {
            get
            {
                _countries = _countries ?? new List<CountryComboItem>();
                return _countries;
            }
            set
            {
                _countries = value;
                RaisePropertyChanged(nameof(Countries));
            }
        }

        public List<PaymentType> PaymentTypes
        {
            get
            {
                _paymentTypes = _paymentTypes ?? new List<PaymentType>();
                return _paymentTypes;
            }
            set
            {
                _paymentTypes = value;
                RaisePropertyChanged(nameof(PaymentTypes));
            }
        }

        public List<VatRateItem> VatRateItems
        {
            get
            {
                _vatRateItems = _vatRateItems ?? new List<VatRateItem>();
                return _vatRateItems;
            }
            set
            {
                _vatRateItems = value;
                RaisePropertyChanged(nameof(VatRateItems));
            }
        }

        public List<Centre> Centres
        {
            get
            {
                // Same lazy default as the other lists, created silently without notification.
                centres ??= new List<Centre>();

                return centres;
            }
            set
            {
                if (centres == value)
                {
                    return;
                }

                centres = value;
                RaisePropertyChanged(nameof(Centres));
            }
        }

        public List<Activity> Activities
        {
            get
            {
                activities ??= new List<Activity>();

                return activities;
            }
            set
            {
                if (activities == value)
                {
                    return;
                }

                activities = value;
                RaisePropertyChanged(nameof(Activities));
            }
        }

        public List<Currency> Currencies
        {
            // Has no lazy default, so it returns null until a list is assigned.
            get => currencies;
            set
            {
                if (currencies == value)
                {
                    return;
                }

                currencies = value;
                RaisePropertyChanged(nameof(Currencies));
            }
        }

        public List<AccountingFormOfPayment> AccountingFormOfPayments
        {
            // Returns the stored list, or creates, stores and returns an empty one when the field
            // is null.
            get => accountingFormOfPayments ?? (accountingFormOfPayments = accountingFormOfPayments ?? new List<AccountingFormOfPayment>());
            set
            {
                if (accountingFormOfPayments == value)
                {
                    return;
                }

                accountingFormOfPayments = value;
                RaisePropertyChanged(nameof(AccountingFormOfPayments));
            }
        }

        public Currency HomeCurrency
        {
            // May be null until a currency is assigned.
            get => homeCurrency;
            set
            {
                if (homeCurrency == value)
                {
                    return;
                }

                homeCurrency = value;
                RaisePropertyChanged(nameof(HomeCurrency));
            }
        }

        /// <summary>
        /// These auto-properties raise no PropertyChanged, so changes to them produce no
        /// SessionChanged message.
        /// </summary>
        public SellingPrice BasicSellingPrice { get; set; }

        public bool IsUsingLegacyPaymentTypes { get; set; }

        public LicenceInfo LicenceInfo { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Writes the field directly and raises nothing, unlike the UserInfo setter, so listeners
        /// are not told about the new user details.
        /// </summary>
        public void SetUserInfo(UserInfo userInfo) => _userInfo = userInfo;

        public List<StorageNegativeStockQuantityAllowed> StorageWithAllowedNegativeStockQuantityList
        {
            // Creates and keeps an empty list on first read when none is set.
            get => storageWithAllowedNegativeStockQuantityList ?? (storageWithAllowedNegativeStockQuantityList = new List<StorageNegativeStockQuantityAllowed>());
            set
            {
                if (storageWithAllowedNegativeStockQuantityList == value)
                {
                    return;
                }

                storageWithAllowedNegativeStockQuantityList = value;
                RaisePropertyChanged(nameof(StorageWithAllowedNegativeStockQuantityList));
            }
        }

        #endregion
    }
}
