/*
 * Declares the issued offer filter screen as an empty subclass of DocumentAgendaFilterActivity
 * over IssuedOfferAgendaFilterModel. Its behaviour comes entirely from the base, and the listed
 * configuration changes are handled without recreating the activity.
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
    public class IssuedOfferAgendaFilterActivity : DocumentAgendaFilterActivity<IssuedOfferAgendaFilterModel>
    {
    }
}
