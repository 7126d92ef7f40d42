/*
 * Provides the print settings tab of the hardware screen. It edits `CompanyDeviceSettings` through
 * `HardwarePrintViewChildModel` under `HardwareViewModel`.
 */
using Android.Runtime;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Hardware;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Hardware
{
    [Register("pohoda.droid.views.fragments.hardware.HardwarePrintChildFragment")]
    public class HardwarePrintChildFragment : EntityEditableChildTabFragmentBase<CompanyDeviceSettings,
        HardwarePrintViewChildModel, HardwareViewModel, NavigationParentItemDetail>
    {
        protected override int LayoutId => Resource.Layout.fragment_hardware_print_child;
    }
}
