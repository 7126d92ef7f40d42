/*
 * Backs the detail view of a business partner: it keeps pick lists of payment types, currencies,
 * activities and centres, and mirrors each selection into the partner held in Parent.Data as a
 * Guid, or null when a "not selected" placeholder is chosen. When the parent's data object
 * changes, HandleParentChange sets the country, rebuilds each list from App.Session and then
 * preselects the entry whose Guid matches the partner. Later edits reach this class through
 * HandleDataChange and OnParentViewModelPropertyChanged, which refresh the properties that read
 * straight from Parent.Data. Contact commands hand the partner's web, email and phone values to
 * platform services.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.DocumentAddresses;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Constants.Enums;
using ParentDataChanged = Pohoda.Core.ViewModels.Messaging.AppMessages.ParentDataChanged;

namespace Pohoda.Core.ViewModels.BusinessPartners
{
    public class BusinessPartnerDetailChildViewModel : AddressDetailChildViewModelBase<BusinessPartnerViewModel, BusinessPartner>, ISelectedCountrySupportChildViewModel
    {
        /// <summary>
        /// Once a setter has run, each selected-item field holds its placeholder rather than null,
        /// so bindings always have an item to show.
        /// </summary>
        private PaymentType _selectedPaymentType;
        private List<PaymentType> _paymentTypes;
        private List<DocumentVariableSymbolSourceEnum> documentVariableSymbolSourceList;

        private Currency selectedCurrency;
        private List<Currency> currencies;
        private Activity selectedActivity;
        private List<Activity> activities;
        private Centre selectedCentre;
        private List<Centre> centres;
        
        /// <summary>
        /// Waits for the configured delay and only loads external subject data if the company name
        /// is unchanged by then. A later keystroke changes the name, so this older call returns
        /// early.
        /// </summary>
        private async Task UserChangedCompanyNameWithDelay(CancellationToken token)
        {
            string prevCompanyNameHint = Parent.Data.CompanyName;
            try
            {
                // A cancelled delay is swallowed, so the name comparison below still decides
                // whether to continue.
                await Task.Delay(DelayInMillisecondForLoadSubjectExternalSystemData, token);
            }
            catch (Exception)
            {
                // ignored - intentionally
            }

            if (prevCompanyNameHint != Parent.Data.CompanyName)
            {
                return;
            }

            if (Parent.Data.CompanyName.IsNullOrWhiteSpace())
            {
                // A blank name such as "   " is stored as null rather than whitespace, and the
                // external data is cleared.
                Parent.Data.CompanyName = null;
                SetSubjectExternalSystemDataEmpty();
                return;
            }
            // Names shorter than three characters after trimming, for example " ab ", clear the
            // external data instead of starting a lookup.
            if (Parent.Data.CompanyName.Trim().Length < 3)
            {
                SetSubjectExternalSystemDataEmpty();
                return;
            }

            await UpdateSubjectExternalSystemData();
        }

        /// <summary>
        /// Each placeholder is one shared instance per view model. The setters compare against that
        /// exact reference to tell "nothing chosen" apart from a real entry.
        /// </summary>
        public BusinessPartnerDetailChildViewModel()
        {
            NotSelectedPaymentType = new PaymentType {Name = SharedStrings.NotSelected};
            NotSelectedActivity = new Activity { Code = SharedStrings.NotSelected };
            NotSelectedCentre = new Centre { Code = SharedStrings.NotSelected };
            NotSelectedCurrency = new Currency { Code = SharedStrings.NotSelected };
        }

        public PaymentType SelectedPaymentType
        {
            get => _selectedPaymentType;
            set
            {
                // A null value, such as from List.Find finding no match, becomes the placeholder.
                // The equality check below is by reference.
                var newValue = value ?? NotSelectedPaymentType;

                if (_selectedPaymentType == newValue)
                {
                    return;
                }

                _selectedPaymentType = newValue;

                // Without partner data the selection is only kept locally, and its Guid is not
                // written anywhere.
                if (Parent?.Data != null)
                {
                    if (_selectedPaymentType != NotSelectedPaymentType)
                    {
                        Parent.Data.PaymentTypeGuid = _selectedPaymentType.Guid;
                    }
                    else
                    {
                        Parent.Data.PaymentTypeGuid = null;
                    }
                }

                RaisePropertyChanged(nameof(SelectedPaymentType));
            }
        }

        public List<PaymentType> PaymentTypes
        {
            get => _paymentTypes;
            set
            {
                if (_paymentTypes == value)
                {
                    return;
                }

                _paymentTypes = value;
                RaisePropertyChanged(nameof(PaymentTypes));

            }
        }

        /// <summary>
        /// Built on first access from all values of the enum and then reused.
        /// </summary>
        public List<DocumentVariableSymbolSourceEnum> DocumentVariableSymbolSourceList => documentVariableSymbolSourceList ??= EnumHelper.GetEnumValuesAsList<DocumentVariableSymbolSourceEnum>();
        public DocumentVariableSymbolSourceEnum SelectedDocumentVariableSymbolSource
        {
            // There is no backing field: the value lives on the partner itself. For that reason
            // HandleDataChange and OnParentViewModelPropertyChanged raise change notifications for
            // it.
            get => Parent.Data?.DocumentVariableSymbolSource ?? default(DocumentVariableSymbolSourceEnum);

            set
            {
                if (Parent.Data.DocumentVariableSymbolSource == value)
                {
                    return;
                }

                // Writes go directly to Parent.Data, so this setter depends on partner data being
                // present.
                Parent.Data.DocumentVariableSymbolSource = value;
                RaisePropertyChanged(nameof(SelectedDocumentVariableSymbolSource));
            }
        }

        public Currency SelectedCurrency
        {
            get => selectedCurrency;
            set
            {
                // Follows the same placeholder-to-null Guid mapping as SelectedPaymentType, here
                // for CurrencyGuid.
                var newValue = value ?? NotSelectedCurrency;

                if (selectedCurrency == newValue)
                {
                    return;
                }

                selectedCurrency = newValue;

                if (Parent?.Data != null)
                {
                    if (selectedCurrency != NotSelectedCurrency)
                    {
                        Parent.Data.CurrencyGuid = selectedCurrency.Guid;
                    }
                    else
                    {
                        Parent.Data.CurrencyGuid = null;
                    }
                }

                RaisePropertyChanged(nameof(SelectedCurrency));
            }
        }

        public List<Currency> Currencies
        {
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

        public Activity SelectedActivity
        {
            get => selectedActivity;
            set
            {
                // A null or unmatched value maps to the placeholder and clears ActivityGuid on the
                // partner.
                var newValue = value ?? NotSelectedActivity;

                if (selectedActivity == newValue)
                {
                    return;
                }

                selectedActivity = newValue;

                if (Parent?.Data != null)
                {
                    if (selectedActivity != NotSelectedActivity)
                    {
                        Parent.Data.ActivityGuid = selectedActivity.Guid;
                    }
                    else
                    {
                        Parent.Data.ActivityGuid = null;
                    }
                }

                RaisePropertyChanged(nameof(SelectedActivity));
            }
        }

        public List<Activity> Activities
        {
            get => activities;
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

        public Centre SelectedCentre
        {
            get => selectedCentre;
            set
            {
                // A null or unmatched value maps to the placeholder and clears CentreGuid on the
                // partner.
                var newValue = value ?? NotSelectedCentre;

                if (selectedCentre == newValue)
                {
                    return;
                }

                selectedCentre = newValue;

                if (Parent?.Data != null)
                {
                    if (selectedCentre != NotSelectedCentre)
                    {
                        Parent.Data.CentreGuid = selectedCentre.Guid;
                    }
                    else
                    {
                        Parent.Data.CentreGuid = null;
                    }
                }

                RaisePropertyChanged(nameof(SelectedCentre));
            }
        }

        public List<Centre> Centres
        {
            get => centres;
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

        protected PaymentType NotSelectedPaymentType { get; set; }
        protected Activity NotSelectedActivity { get; set; }
        protected Centre NotSelectedCentre { get; set; }
        protected Currency NotSelectedCurrency { get; set; }

        /// <summary>
        /// Every read of these properties creates a new command. The service is resolved from the
        /// IoC container only when the command executes, using the partner's value at that moment.
        /// </summary>
        public IMvxAsyncCommand OpenWebCommand => new MvxAsyncCommand(async () => { await Mvx.IoCProvider.Resolve<IBrowserService>().TryOpenBrowser(Parent.Data.Web); });
        public IMvxAsyncCommand EmailCommand => new MvxAsyncCommand(async () => await Mvx.IoCProvider.Resolve<IPhoneService>().SendEmail(Parent.Data.Email, null));
        public IMvxAsyncCommand PhoneCommand => new MvxAsyncCommand(async () => await Mvx.IoCProvider.Resolve<IPhoneService>().Call(Parent.Data.Phone));
        public IMvxAsyncCommand MobilePhoneCommand => new MvxAsyncCommand(async () => await Mvx.IoCProvider.Resolve<IPhoneService>().Call(Parent.Data.MobilePhone));

        private void LoadPaymentTypeList()
        {
            PaymentTypes = GetPaymentTypes();
        }

        /// <summary>
        /// Deleted payment types and those rejected by IsPaymentTypeAllowed are dropped. The
        /// placeholder is always inserted at index 0, so the list has at least one entry even when
        /// the session has none.
        /// </summary>
        private List<PaymentType> GetPaymentTypes()
        {
            var result = App.Session.PaymentTypes.Where(pt => !pt.IsDeleted() && IsPaymentTypeAllowed(pt)).ToList();
            result.Insert(0, NotSelectedPaymentType);
            return result;
        }

        private void LoadCurrencyList()
        {
            // Session currencies are copied without a deleted filter. When none exist, Currencies
            // keeps its previous value, and PreselectCurrency then works on that list or skips
            // when it is null.
            var result = new List<Currency>(App.Session.Currencies);
            if (result.Any())
            {
                result.Insert(0, NotSelectedCurrency);
                Currencies = result;
            }

        }

        private void PreselectCurrency()
        {
            if (Parent.Data != null && Currencies != null)
            {
                // When no currency matches, including when CurrencyGuid is null, Find returns
                // null. The setter then turns that into the placeholder.
                SelectedCurrency = Currencies.Find(x => x.Guid == Parent.Data.CurrencyGuid);
            }
        }

        private void LoadActivityList()
        {
            // Only non-deleted activities are kept. An empty result leaves Activities untouched
            // instead of showing a list that holds only the placeholder.
            var result = App.Session.Activities.Where(x => !x.IsDeleted()).ToList();
            if (result.Any())
            {
                result.Insert(0, NotSelectedActivity);
                Activities = result;
            }

        }

        private void PreselectActivity()
        {
            if (Parent.Data != null && Activities != null)
            {
                SelectedActivity = Activities.Find(x => x.Guid == Parent.Data.ActivityGuid);
            }
        }

        private void LoadCentreList()
        {
            var result = App.Session.Centres.Where(x => !x.IsDeleted()).ToList();
            // With no non-deleted centres, the existing Centres value is left as it is.
            if (!result.Any())
            {
                return;
            }

            result.Insert(0, NotSelectedCentre);
            Centres = result;
        }

        private void PreselectCentre()
        {
            if (Parent.Data != null && Centres != null)
            {
                // The Guid match runs against the list just loaded, so this call must follow
                // LoadCentreList.
                SelectedCentre = Centres.Find(x => x.Guid == Parent.Data.CentreGuid);
            }
        }

        /// <summary>
        /// Checks the current country's code against the Czech and Slovak codes in
        /// CountryConstants.
        /// </summary>
        public bool IsSelectedCountryCzechOrSlovak()
        {
            return SelectedCountry.HasCountryCodeOneOf(CountryConstants.CzechAndSlovakCountryCodes);
        }

        /// <summary>
        /// Subclasses can override this to narrow or widen the payment types offered. By default a
        /// type passes if either of its two usage flags is set.
        /// </summary>
        protected virtual bool IsPaymentTypeAllowed(PaymentType paymentType)
        {
            return paymentType.IsUsedInOtherAgendas || paymentType.IsUsedInSaleVoucher;
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            if (Parent?.Data != null)
            {
                // A partner whose Guid is Guid.Empty gets the country found by the
                // SharedStrings.StateShortcut code. Any other partner gets the country matching
                // its stored country code.
                SelectedCountry = Parent.Data.Guid == Guid.Empty ? App.Session.Countries.FindByCode(SharedStrings.StateShortcut) : App.Session.Countries.FindByCode(Parent.Data.Country);
            }

            // Each list is loaded before its preselection because the lookups search the freshly
            // built lists. Payment types are matched inline in the same way.
            LoadPaymentTypeList();
            if (Parent.Data != null && PaymentTypes != null)
            {
                SelectedPaymentType = PaymentTypes.Find(x => x.Guid == Parent.Data.PaymentTypeGuid);
            }

            LoadActivityList();
            PreselectActivity();

            LoadCentreList();
            PreselectCentre();

            LoadCurrencyList();
            PreselectCurrency();
        }

        /// <summary>
        /// Visible only under Slovak locale, and then either in edit mode or when ICDPH has text.
        /// With Parent.Data null, the ?. chain yields null, !null stays null, and null == true is
        /// false.
        /// </summary>
        public override bool IsIcDphVisible => ApplicationLocale.IsSlovak &&
                                               (Parent.IsInEditMode ||
                                                !Parent.Data?.ICDPH.IsNullOrWhiteSpace() == true);

        /// <summary>
        /// Outside edit mode, company name changes do not trigger the base class handling.
        /// </summary>
        public override async Task UserChangedCompanyName()
        {
            if (Parent?.IsInEditMode != true)
            {
                return;
            }

            await base.UserChangedCompanyName();
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
            base.HandleDataChange(message);

            // Visibility depends on both edit mode and ICDPH, so a change to either of them
            // re-evaluates it.
            if (message.Property.In(new [] { nameof(Parent.IsInEditMode), nameof(BusinessPartner.ICDPH) }))
            {
                RaisePropertyChanged(nameof(IsIcDphVisible));
            }

            // The selected source is read straight from the partner, so a change made there must
            // be announced here for the binding to update.
            if (message.Property.In(new[] { nameof(BusinessPartner.DocumentVariableSymbolSource) }))
            {
                RaisePropertyChanged(nameof(SelectedDocumentVariableSymbolSource));
            }
        }

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            // Replacing the whole data object changes what SelectedDocumentVariableSymbolSource
            // returns, even though no property of the new object changed.
            if (args.PropertyName.Equals(nameof(Parent.Data)))
            {
                RaisePropertyChanged(nameof(SelectedDocumentVariableSymbolSource));
            }
        }
    }
}
