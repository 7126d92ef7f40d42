/*
 * Backs the address-detail part of an address editor and fills company data from an external
 * registry lookup. AresCommand looks up the parent's IC, reusing the last downloaded record when
 * its Cin matches. Company-name edits arrive through HandleDataChange and, in the Slovak locale
 * only, start a debounced name search that fills SubjectExternalSystemDataList. A downloaded or
 * chosen record goes through ShowDialogWhenAddingCompanyDetails, which fills an empty form
 * directly or lets the user replace all fields, fill only missing ones or keep the data.
 * Parent.IsAresBusy and IsAresCancelled link the lookup to its cancel command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using Plugin.Connectivity;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Dialogs;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using Xamarin.Essentials;

namespace Pohoda.Core.ViewModels.DocumentAddresses
{
    public abstract class AddressDetailChildViewModelBase<TParentViewModel, TData> : ChildViewModelBase<TParentViewModel>, IAddressChildDetail
        where TParentViewModel : class, IAddressViewModel<TData>
        where TData : class, IDocumentAddress
    {
        private List<SubjectExternalSystemData> subjectExternalSystemDataList = new List<SubjectExternalSystemData>();
        private IBusinessPartnerExternalDataService businessPartnerExternalDataService;
        private SubjectExternalSystemData selectedSubjectExternalSystemData;
        /// <summary>
        /// Holds the pending debounce wait for the name search; UserChangedCompanyName cancels it
        /// and replaces it on every change.
        /// </summary>
        protected CancellationTokenSource SubjectExternalSystemDataCancellationToken;
        protected const int DelayInMillisecondForLoadSubjectExternalSystemData = 600;
        protected const int CompanyNameHintStartedByNumberOfChar = 3;
        /// <summary>
        /// Set by AresCancelCommand and reset at the start of each ID lookup;
        /// LoadSubjectExternalSystemDataList reads it to drop a late ID-lookup result.
        /// </summary>
        protected bool IsAresCancelled = false;
        /// <summary>
        /// The last record passed to ShowDialogWhenAddingCompanyDetails; AresCommand reuses it
        /// instead of querying again when its Cin matches the current IC.
        /// </summary>
        private SubjectExternalSystemData lastSuccessDownloadSubjectExternalSystemData;

        public bool IsCzechOrSlovak => SelectedCountry.HasCountryCodeOneOf(CountryConstants.CzechAndSlovakCountryCodes);

        /// <summary>
        /// Resolved from the IoC container on first use and cached in the field afterwards.
        /// </summary>
        public IBusinessPartnerExternalDataService BusinessPartnerExternalDataService
            => businessPartnerExternalDataService ??
               (businessPartnerExternalDataService = Mvx.IoCProvider.Resolve<IBusinessPartnerExternalDataService>());


        public SubjectExternalSystemData SelectedSubjectExternalSystemData
        {
            get => selectedSubjectExternalSystemData;
            set
            {
                // The reference check keeps a rebind of the same instance from running the dialog
                // flow again.
                if (ReferenceEquals(selectedSubjectExternalSystemData, value))
                {
                    return;
                }
                // Only the Name is kept for the selected item, while the full record is handed to
                // the dialog flow below, which also caches it.
                selectedSubjectExternalSystemData = new SubjectExternalSystemData
                {
                    Name = value.Name
                };
                RaisePropertyChanged();
                ShowDialogWhenAddingCompanyDetails(value);
            }
        }

        /// <summary>
        /// True only when DIC, company name, street, ZIP and city are all null or empty. IC and
        /// ICDPH are not checked, so a form holding only an IC still counts as empty and is filled
        /// without asking.
        /// </summary>
        protected bool IsMainBusinessPartnerDataEmpty()
        {
            return Parent.Data.DIC.IsNullOrEmpty() && Parent.Data.CompanyName.IsNullOrEmpty() &&
                   Parent.Data.Street.IsNullOrEmpty() && Parent.Data.ZIP.IsNullOrEmpty() &&
                   Parent.Data.City.IsNullOrEmpty();
        }

        /// <summary>
        /// The street is compared with the registry street and number joined by one space, so
        /// "Main" and "12" match only a stored "Main 12". IC is not part of the comparison.
        /// </summary>
        protected bool IsBusinessPartnerDataSameAsExternalSystemData(IDocumentAddress businessPartner,
            SubjectExternalSystemData subjectExternalSystemData)
        {
            return businessPartner.DIC == subjectExternalSystemData.Tin &&
                   businessPartner.CompanyName == subjectExternalSystemData.Name &&
                   businessPartner.Street == subjectExternalSystemData.Street + " " +
                   subjectExternalSystemData.StreetNumber &&
                   businessPartner.ZIP == subjectExternalSystemData.PostalCode &&
                   businessPartner.City == subjectExternalSystemData.Municipality;
        }

        public bool IsSlovak => ApplicationLocale.IsSlovak;

        /// <summary>
        /// Acts only while a lookup is running. It does not stop the service call; it clears the
        /// busy flag and marks the lookup as cancelled so that its result is discarded when it
        /// arrives.
        /// </summary>
        public ICommand AresCancelCommand => new MvxCommand(() =>
         {
             if (!Parent.IsAresBusy)
             {
                 return;
             }
             IsAresCancelled = true;
             Parent.IsAresBusy = false;
             RaisePropertyChanged(nameof(Parent));
         });

        public ICommand AresCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    if (Parent?.Data is null || Parent.IsAresBusy)
                        return;

                    // Spaces are removed from the cached Cin before comparing, so a cached "123 45
                    // 678" matches an IC entered as "12345678", and the dialog is shown again
                    // without a network call.
                    if (lastSuccessDownloadSubjectExternalSystemData is not null && !string.IsNullOrWhiteSpace(Parent.Data.IC) && lastSuccessDownloadSubjectExternalSystemData.Cin.Replace(" ", "").Equals(Parent.Data.IC))
                    {
                        ShowDialogWhenAddingCompanyDetails(lastSuccessDownloadSubjectExternalSystemData);
                        return;
                    }

                    IsAresCancelled = false;
                    NotifyHideKeyboard();
                    Parent.IsAresBusy = true;
                    // An empty IC goes through to the lookup. A non-empty IC must pass
                    // IsTaxIdValid, which checks the value only in the Czech locale.
                    if (string.IsNullOrWhiteSpace(Parent.Data.IC) || IsTaxIdValid(Parent.Data.IC))
                    {
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            await UserInteractionService.ShowMessageAsync(SharedStrings
                                .InternetConnectionIsRequiredToAddInformationFromAresSystem);
                            Parent.IsAresBusy = false;
                            return;
                        }

                        // Sends the IC with an empty name, and only the first returned record is
                        // offered.
                        SubjectExternalSystemDataList =
                            await LoadSubjectExternalSystemDataList(Parent.Data.IC, string.Empty);
                        if (SubjectExternalSystemDataList?.Any() == true)
                        {
                            ShowDialogWhenAddingCompanyDetails(SubjectExternalSystemDataList[0]);
                        }
                    }
                    else
                    {
                        await UserInteractionService.ShowMessageAsync(SharedStrings.AresInvalidIc);
                    }
                    // Reached after both the lookup and the invalid-IC message, so the busy flag
                    // is cleared here on those paths; the offline branch clears it itself before
                    // returning.
                    Parent.IsAresBusy = false;
                    await RaisePropertyChanged(nameof(Parent));
                });
            }
        }

        private CountryComboItem selectedCountry;

        public CountryComboItem SelectedCountry
        {
            get => selectedCountry;
            set
            {
                selectedCountry = value;
                if (selectedCountry != null)
                {
                    // Writes the chosen country code back into the address. The parent is then
                    // notified so that its ZipFormat is recomputed.
                    Parent.Data.Country = selectedCountry.Country.Code;
                }
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(IsCzechOrSlovak));
                Parent.RaisePropertyChanged(nameof(Parent.ZipFormat));
            }
        }

        public List<SubjectExternalSystemData> SubjectExternalSystemDataList
        {
            // Never returns null, because a null backing field is replaced by an empty list on
            // read.
            get => subjectExternalSystemDataList ??= new List<SubjectExternalSystemData>();
            set
            {
                if (ReferenceEquals(subjectExternalSystemDataList, value))
                {
                    return;
                }
                subjectExternalSystemDataList = value;
                RaisePropertyChanged();
            }
        }

        public virtual bool IsIcDphVisible => ApplicationLocale.IsSlovak;

        /// <summary>
        /// Outside the Czech locale, every value counts as valid.
        /// </summary>
        private bool IsTaxIdValid(string taxId) => !ApplicationLocale.IsCzech || BusinessPartnerExternalDataService.IsValidTaxId(taxId);

        public List<CountryComboItem> Countries => App.Session.Countries;

        /// <summary>
        /// Only the Slovak locale searches by name. Each call cancels the pending wait and starts a
        /// new one, so every change restarts a 600 ms window and only the last change reaches the
        /// search.
        /// </summary>
        public virtual async Task UserChangedCompanyName()
        {
            if (!ApplicationLocale.IsSlovak)
            {
                return;
            }
            SubjectExternalSystemDataCancellationToken?.Cancel();
            SubjectExternalSystemDataCancellationToken = new CancellationTokenSource();
            await UserChangedCompanyNameWithDelay(SubjectExternalSystemDataCancellationToken.Token);
        }

        private async Task UserChangedCompanyNameWithDelay(CancellationToken token)
        {
            // The name is captured before the wait so that a change made during the wait can be
            // detected afterwards.
            var prevCompanyNameHint = Parent.Data.CompanyName;
            try
            {
                // Cancellation throws here and is swallowed, and execution continues. The
                // comparison below then returns when the name changed during the wait.
                await Task.Delay(DelayInMillisecondForLoadSubjectExternalSystemData, token);
            }
            catch (Exception)
            {
            }

            if (prevCompanyNameHint != Parent.Data.CompanyName)
            {
                return;
            }

            // A whitespace-only name is normalized to null, and the suggestions are cleared.
            if (Parent.Data.CompanyName.IsNullOrWhiteSpace())
            {
                Parent.Data.CompanyName = null;
                SetSubjectExternalSystemDataEmpty();
                return;
            }

            // Fewer than three non-blank characters clear the suggestions instead of starting a
            // search: "Ab " trims to "Ab", which has length 2.
            if (Parent.Data.CompanyName.Trim().Length < CompanyNameHintStartedByNumberOfChar)
            {
                SetSubjectExternalSystemDataEmpty();
                return;
            }

            await UpdateSubjectExternalSystemData();
        }


        protected void SetSubjectExternalSystemDataEmpty()
        {
            SubjectExternalSystemDataList = new List<SubjectExternalSystemData>();
        }

        protected async Task UpdateSubjectExternalSystemData()
        {
            var newSubjectExternalSystemDataList =
                await LoadSubjectExternalSystemDataList(string.Empty, Parent.Data.CompanyName);
            if (newSubjectExternalSystemDataList is null || !newSubjectExternalSystemDataList.Any())
            {
                SetSubjectExternalSystemDataEmpty();
                return;
            }

            SubjectExternalSystemDataList = newSubjectExternalSystemDataList;
        }

        private async Task<List<SubjectExternalSystemData>> LoadSubjectExternalSystemDataList(string ic,
            string companyName)
        {
            var subjectExternalSystemDataList =
                await BusinessPartnerExternalDataService.GetSubjectExternalSystemDataList(ic, companyName);
            // An ID lookup's result (sent without a name) that arrives after AresCancelCommand is
            // discarded as null, which callers treat the same as no data. A name search is not
            // what that command cancels, so its result is kept.
            return IsAresCancelled && companyName.IsNullOrEmpty() ? null : subjectExternalSystemDataList;
        }

        /// <summary>
        /// Caches the record, then does one of three things: reports the data as current, fills an
        /// empty form outright, or offers the choices Replace all, Fill missing and Do not update.
        /// </summary>
        private void ShowDialogWhenAddingCompanyDetails(SubjectExternalSystemData subjectExternalSystemData)
        {
            if (subjectExternalSystemData is not null)
            {
                lastSuccessDownloadSubjectExternalSystemData = subjectExternalSystemData;
            }

            if (Parent?.Data is null ||
                subjectExternalSystemData is null ||
                IsBusinessPartnerDataSameAsExternalSystemData(Parent.Data, subjectExternalSystemData))
            {
                // This message is also shown when no record was given.
                UserInteractionService.ShowAlertDialogAsync(SharedStrings.VerificationSubjectInExternSystem,
                    string.Format(SharedStrings.InformationAboutSubjectAreCurrent, Parent.Data.IC));
                return;
            }

            if (IsMainBusinessPartnerDataEmpty())
            {
                SetExternalSystemDataIntoBusinessPartner(subjectExternalSystemData, true);
            }
            else
            {
                UserInteractionService.ShowThreeChoiceDialogAsync(
                    title: SharedStrings.VerificationSubjectInExternSystem,
                    message: string.Format(SharedStrings.DataOnSubjectWithdrawnFromSystemIsDifferentFromThoseAlreadyEntered, Parent.Data.IC),
                    firstChoice:
                    new DialogChoice
                    {
                        ButtonText = SharedStrings.ReplaceAll,
                        ButtonAction = () => { SetExternalSystemDataIntoBusinessPartner(subjectExternalSystemData, true); }
                    },
                    secondChoice:
                    new DialogChoice
                    {
                        ButtonText = SharedStrings.FillMissing,
                        ButtonAction = () => { SetExternalSystemDataIntoBusinessPartner(subjectExternalSystemData, false); }
                    },
                    thirdChoice:
                    new DialogChoice
                    {
                        ButtonText = SharedStrings.DoNotUpdate,
                        ButtonAction = () =>
                        {
                            // Leaves Parent.Data unchanged.
                            return;
                        }
                    });
            }
        }

        /// <summary>
        /// When isNeedOverwriteEverything is true, every field is overwritten; otherwise only null
        /// or empty fields are filled. ICDPH is handled only in the Slovak locale. In both modes,
        /// the country is set to StateShortcut and the parent's errors are cleared.
        /// </summary>
        private void SetExternalSystemDataIntoBusinessPartner(SubjectExternalSystemData subjectExternalSystemData,
            bool isNeedOverwriteEverything)
        {
            if (Parent?.Data is null || subjectExternalSystemData is null)
            {
                return;
            }

            if (isNeedOverwriteEverything || Parent.Data.IC.IsNullOrEmpty())
            {
                // The Cin is stored without spaces, which is the same form that AresCommand
                // compares against.
                Parent.Data.IC = subjectExternalSystemData.Cin.Replace(" ", string.Empty);
            }
            if (ApplicationLocale.IsSlovak)
            {
                if (isNeedOverwriteEverything || Parent.Data.ICDPH.IsNullOrEmpty())
                {
                    Parent.Data.ICDPH = subjectExternalSystemData.Vatin;
                }
            }
            if (isNeedOverwriteEverything || Parent.Data.DIC.IsNullOrEmpty())
            {
                Parent.Data.DIC = subjectExternalSystemData.Tin;
            }
            if (isNeedOverwriteEverything || Parent.Data.CompanyName.IsNullOrEmpty())
            {
                Parent.Data.CompanyName = subjectExternalSystemData.Name;
                RaisePropertyChanged(nameof(selectedSubjectExternalSystemData));
                RaisePropertyChanged(nameof(Parent.Data.CompanyName));
            }
            if (isNeedOverwriteEverything || Parent.Data.Street.IsNullOrEmpty())
            {
                Parent.Data.Street = subjectExternalSystemData.Street + " " + subjectExternalSystemData.StreetNumber;
            }
            if (isNeedOverwriteEverything || Parent.Data.ZIP.IsNullOrEmpty())
            {
                Parent.Data.ZIP = subjectExternalSystemData.PostalCode;
            }
            if (isNeedOverwriteEverything || Parent.Data.City.IsNullOrEmpty())
            {
                Parent.Data.City = subjectExternalSystemData.Municipality;
            }
            // Set directly here and again through SelectedCountry below, whose setter also
            // refreshes IsCzechOrSlovak and the parent's ZipFormat.
            Parent.Data.Country = SharedStrings.StateShortcut;
            Parent.Errors.Clear();
            Parent.RaisePropertyChanged(nameof(Parent.Errors));

            SelectedCountry = App.Session.Countries.FindByCode(SharedStrings.StateShortcut);
        }


        /// <summary>
        /// Selects the combo item that matches the stored country code whenever the parent's data
        /// object changes.
        /// </summary>
        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            if (Parent?.Data is not null)
            {
                SelectedCountry = App.Session.Countries.FindByCode(Parent.Data.Country);
            }
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
            // Only company-name edits start the debounced search; changes to other properties are
            // ignored.
            if(message.Property.Equals(nameof(Parent.Data.CompanyName)))
            {
                UserChangedCompanyName();
            }
        }
    }
}
