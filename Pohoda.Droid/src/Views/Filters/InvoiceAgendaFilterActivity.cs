/*
 * Filter screen for the invoice agenda. It only binds InvoiceAgendaFilterModel to the shared
 * document agenda filter activity, keeping the common theme and configuration settings.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Droid.Views.Filters;

[Activity(Theme = "@style/PohodaTheme.Base",
    LaunchMode = LaunchMode.Standard,
    WindowSoftInputMode = SoftInput.AdjustResize,
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard |
                           ConfigChanges.KeyboardHidden,
    ParentActivity = typeof(MainActivity))]
public class InvoiceAgendaFilterActivity : DocumentAgendaFilterActivity<InvoiceAgendaFilterModel>
{
}
