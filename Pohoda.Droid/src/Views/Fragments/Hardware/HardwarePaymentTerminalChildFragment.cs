/*
 * Provides the payment-terminal tab of the hardware screen. It binds `CompanyDeviceSettings`
 * through its child view model under `HardwareViewModel`.
 */
using Android.Runtime;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Hardware;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Hardware
{
    [Register("pohoda.droid.views.fragments.hardware.HardwarePaymentTerminalChildFragment")]
    public class HardwarePaymentTerminalChildFragment : EntityEditableChildTabFragmentBase<CompanyDeviceSettings,
        HardwarePaymentTerminalChildViewModel, HardwareViewModel, NavigationParentItemDetail>
    {
        /// <summary>
        /// `HardwareFragment` adds this tab only when payment-terminal settings are supported.
        /// </summary>
        protected override int LayoutId => Resource.Layout.fragment_hardware_payment_terminal_child;
    }
}
