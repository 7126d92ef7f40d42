/*
 * Declares the filter activity for registration number transfers. It adds no members to
 * RegistrationNumberAgendaFilterActivityBase over RegistrationNumberTransferAgendaFilterModel,
 * inheriting section building and commands, with soft-input resizing and self-handled
 * configuration changes.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Droid.Views.Filters
{
    [Activity
        (
            Theme = "@style/PohodaTheme.Base",
            LaunchMode = LaunchMode.Standard,
            WindowSoftInputMode = SoftInput.AdjustResize,
            ParentActivity = typeof(MainActivity),
            ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden
        )]
    public class RegistrationNumberTransferAgendaFilterActivity : RegistrationNumberAgendaFilterActivityBase<RegistrationNumberTransferAgendaFilterModel>
    {
    }
}
