/*
 * Declares the Android activity for the advance invoice filter screen. It has no code of its own;
 * all behaviour comes from DocumentAgendaFilterActivity closed over
 * AdvanceInvoiceAgendaFilterModel. It handles orientation, screen size and keyboard changes itself
 * instead of being recreated.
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
    public class AdvanceInvoiceAgendaFilterActivity : DocumentAgendaFilterActivity<AdvanceInvoiceAgendaFilterModel>
    {
    }
}
