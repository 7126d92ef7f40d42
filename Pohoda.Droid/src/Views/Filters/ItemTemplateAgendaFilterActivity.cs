/*
 * Declares the item template filter activity, an empty subclass of AgendaFilterActivityBase over
 * ItemTemplateAgendaFilterModel. Building sections, applying and cancelling are all inherited, and
 * orientation and keyboard changes keep the same instance.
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
    public class ItemTemplateAgendaFilterActivity : AgendaFilterActivityBase<ItemTemplateAgendaFilterModel>
    {
    }
}
