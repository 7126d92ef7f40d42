/*
 * Provides the eKasa settings tab of the hardware screen. It edits the shared
 * `CompanyDeviceSettings` through its own child view model under `HardwareViewModel`.
 */
using Android.Runtime;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Hardware;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Hardware
{
    [Register("pohoda.droid.views.fragments.hardware.HardwareEkasaChildFragment")]
    public class HardwareEkasaChildFragment : EntityEditableChildTabFragmentBase<CompanyDeviceSettings,
        HardwareEkasaChildViewModel, HardwareViewModel, NavigationParentItemDetail>
    {
        /// <summary>
        /// The layout is inflated by the editable child-tab base.
        /// </summary>
        protected override int LayoutId => Resource.Layout.fragment_hardware_ekasa_child;
    }
}
