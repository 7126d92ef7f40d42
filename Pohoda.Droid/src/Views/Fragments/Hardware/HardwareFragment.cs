/*
 * Hosts the hardware settings screen as a tabbed editor over `CompanyDeviceSettings`.
 * `GetChildFragments` yields one tab per device area, and each tab is backed by a child view model
 * held on `HardwareViewModel`. Feature checks decide whether the payment-terminal and eKasa tabs
 * appear at all. On each resume the screen refreshes its view model before the base class resumes.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Hardware;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Hardware
{
    [MvxFragmentPresentation(ActivityHostViewModelType = typeof(RootViewModel),
        FragmentContentId = Resource.Id.content_frame)]
    [Register("pohoda.droid.views.fragments.hardware.HardwareFragment")]
    public class HardwareFragment : TabbedEditableFragmentBase<CompanyDeviceSettings, HardwareViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_hardware;

        /// <summary>
        /// The save button follows the view model's own flag, so enabling rules live in
        /// `HardwareViewModel` rather than in this fragment.
        /// </summary>
        protected override bool IsSaveButtonEnabledCondition => ViewModel.IsSaveButtonEnabled;

        /// <summary>
        /// Tab order is fixed: print, payment terminal, scanner, eKasa. This gives two to four
        /// tabs. With only eKasa supported, for example, the tabs are print, scanner and eKasa.
        /// </summary>
        protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetChildFragments()
        {
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
                SharedStrings.TabSettingsPrint,
                typeof(HardwarePrintChildFragment),
                ViewModel.HardwarePrintViewModel);

            // The payment-terminal tab is yielded only when `AppFeatureDetection` reports support,
            // so its position shifts the scanner tab's index.
            if (AppFeatureDetection.IsPaymentTerminalSettingsSupported)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
                    SharedStrings.TabHardwarePaymentTerminal,
                    typeof(HardwarePaymentTerminalChildFragment),
                    ViewModel.HardwarePaymentTerminalViewModel);
            }

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
                SharedStrings.TabHardwareScanner,
                typeof(HardwareScannerChildFragment),
                ViewModel.HardwareScannerViewModel);

            // The eKasa tab is last, so omitting it changes no other tab's position.
            if (AppFeatureDetection.AreEkasaSettingsSupported)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
                    SharedStrings.TabHardwareEkasa,
                    typeof(HardwareEkasaChildFragment),
                    ViewModel.HardwareEkasaViewModel);
            }
        }

        /// <summary>
        /// The null-conditional call skips the refresh when no view model is attached yet.
        /// </summary>
        public override void OnResume()
        {
            // The refresh runs before `base.OnResume`, so the view model reloads ahead of the base
            // class's resume logic.
            ViewModel?.Refresh();
            base.OnResume();
        }
    }
}
