/*
 * Adds an abstract layer over AgendaFilterActivityBase for filter screens whose model derives from
 * RegistrationNumberAgendaFilterModelBase and has a parameterless constructor. It has no code of
 * its own; concrete registration number filter activities close it over their own models.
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
    public abstract class RegistrationNumberAgendaFilterActivityBase<TRegistrationNumberAgendaFilterModel> : AgendaFilterActivityBase<TRegistrationNumberAgendaFilterModel>
        where TRegistrationNumberAgendaFilterModel : RegistrationNumberAgendaFilterModelBase, new()
    {
    }
}
