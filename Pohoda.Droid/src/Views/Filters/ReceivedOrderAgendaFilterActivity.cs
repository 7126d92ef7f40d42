/*
 * Declares the received order filter screen as an empty DocumentAgendaFilterActivity over
 * ReceivedOrderAgendaFilterModel. Sections and toolbar commands come from the base, and
 * orientation and keyboard changes do not recreate the instance.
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
    public class ReceivedOrderAgendaFilterActivity : DocumentAgendaFilterActivity<ReceivedOrderAgendaFilterModel>
    {
    }
}
