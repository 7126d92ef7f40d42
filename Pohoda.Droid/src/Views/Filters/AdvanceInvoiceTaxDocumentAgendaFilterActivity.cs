/*
 * Declares the activity for the advance invoice tax document filter screen. It adds no members:
 * DocumentAgendaFilterActivity over AdvanceInvoiceTaxDocumentAgendaFilterModel does the work, and
 * the listed configuration changes leave the instance alive.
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
    public class AdvanceInvoiceTaxDocumentAgendaFilterActivity : DocumentAgendaFilterActivity<AdvanceInvoiceTaxDocumentAgendaFilterModel>
    {
    }
}
