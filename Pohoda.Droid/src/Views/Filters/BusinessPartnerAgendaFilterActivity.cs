/*
 * Declares the business partner filter screen activity with no members of its own. It inherits the
 * whole section-building and command flow from AgendaFilterActivityBase over
 * BusinessPartnerAgendaFilterModel, and it keeps its instance across orientation and keyboard
 * changes.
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
    public class BusinessPartnerAgendaFilterActivity : AgendaFilterActivityBase<BusinessPartnerAgendaFilterModel>
    {
    }
}
