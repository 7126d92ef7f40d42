/*
 * Declares the registration number filter activity. It is an empty subclass of
 * RegistrationNumberAgendaFilterActivityBase closed over RegistrationNumberAgendaFilterModel, so
 * all its behaviour is inherited, and configuration changes do not restart it.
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
    public class RegistrationNumberAgendaFilterActivity : RegistrationNumberAgendaFilterActivityBase<RegistrationNumberAgendaFilterModel>
    {
    }
}
