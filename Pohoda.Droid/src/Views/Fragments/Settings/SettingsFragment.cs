/*
 * Shows company settings as a tabbed, editable screen in the root activity's content frame, with
 * Company as the edited data model and SettingsViewModel behind it. The tabbed base reads the
 * layout id, the save-button condition and the tab list from the overrides here. Each tab pairs a
 * child fragment with its own sub view model taken from SettingsViewModel. Resuming refreshes that
 * view model first, so the tabs show current data.
 */
using Android.App;
using Android.Runtime;
using Android.Widget;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Settings;
using Pohoda.Droid.Widgets;
using System.Collections.Generic;

namespace Pohoda.Droid.Views.Fragments.Settings
{
    /// <summary>
    /// The presenter places this fragment in the activity hosting RootViewModel, inside
    /// content_frame.
    /// </summary>
    [MvxFragmentPresentation(
        ActivityHostViewModelType = typeof(RootViewModel),
        FragmentContentId = Resource.Id.content_frame)]
    [Register("pohoda.droid.views.fragments.settings.SettingsFragment")]
    public class SettingsFragment
        : TabbedEditableFragmentBase<Company, SettingsViewModel>
    {
        /// <summary>
        /// Layout resource id the tabbed base uses for this screen.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_settings;

        /// <summary>
        /// The save button follows the view model flag, so ViewModel must already exist when this
        /// is read.
        /// </summary>
        protected override bool IsSaveButtonEnabledCondition
        {
            get { return ViewModel.IsSaveBtnEnabled; }
        }

        /// <summary>
        /// The tab list and order are the same for both locales; the locale branch keeps room for
        /// them to differ.
        /// </summary>
        protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetChildFragments()
        {
            // Only ApplicationLocale.IsSlovak picks a branch; every other locale takes the else
            // branch.
            if (ApplicationLocale.IsSlovak)
            {
                // Each FragmentInfo carries a tab title, the child fragment type to create and the
                // sub view model it binds to. The order of the yields is the tab order, so Company
                // is the first tab and Email the last. Because this is an iterator, the ViewModel
                // properties are read when the sequence is enumerated, not when GetChildFragments
                // is called.
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsCompany,
                    typeof(SettingsCompanyChildFragment),
                    ViewModel.CompanyViewModel);

                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsSale,
                    typeof(SettingsSaleChildFragment),
                    ViewModel.SaleViewModel);

                // The bank account, cash register and payment type tabs use list child fragments,
                // while company, sale and email use single-form children.
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsBankAccounts,
                    typeof(SettingsBankAccountListChildFragment),
                    ViewModel.BankAccountsViewModel);

                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsCashRegisters,
                    typeof(SettingsCashRegisterListChildFragment),
                    ViewModel.CashRegistersViewModel);

                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsPaymentTypes,
                    typeof(SettingsPaymentTypeListChildFragment),
                    ViewModel.PaymentTypesViewModel);

                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsEmail,
                    typeof(SettingsEmailChildFragment),
                    ViewModel.EmailViewModel);
            }
            else
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsCompany,
                    typeof(SettingsCompanyChildFragment),
                    ViewModel.CompanyViewModel);

                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsSale,
                    typeof(SettingsSaleChildFragment),
                    ViewModel.SaleViewModel);

                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsBankAccounts,
                    typeof(SettingsBankAccountListChildFragment),
                    ViewModel.BankAccountsViewModel);

                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsCashRegisters,
                    typeof(SettingsCashRegisterListChildFragment),
                    ViewModel.CashRegistersViewModel);

                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsPaymentTypes,
                    typeof(SettingsPaymentTypeListChildFragment),
                    ViewModel.PaymentTypesViewModel);

                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabSettingsEmail,
                    typeof(SettingsEmailChildFragment),
                    ViewModel.EmailViewModel);
            }
        }

        /// <summary>
        /// Refresh comes before base.OnResume so the child tabs resumed by the base see fresh data.
        /// </summary>
        public override void OnResume()
        {
            // The null-conditional skips the refresh when no view model is bound yet, and
            // base.OnResume still runs.
            ViewModel?.Refresh();

            base.OnResume();
        }
    }
}
