/*
 * Declares the filter screen for item template transfers. It adds nothing to
 * AgendaFilterActivityBase closed over ItemTemplateTransferAgendaFilterModel, and the soft
 * keyboard resizes the window while configuration changes leave the activity alive.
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
    public class ItemTemplateTransferAgendaFilterActivity : AgendaFilterActivityBase<ItemTemplateTransferAgendaFilterModel>
    {
    }
}
