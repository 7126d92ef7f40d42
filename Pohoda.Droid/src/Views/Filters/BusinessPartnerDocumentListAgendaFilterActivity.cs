/*
 * Declares the filter activity for a business partner's document list. It has an empty body and
 * takes its behaviour from AgendaFilterActivityBase closed over
 * BusinessPartnerDocumentListAgendaFilterModel, with soft-input resizing and self-handled
 * configuration changes.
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
    public class BusinessPartnerDocumentListAgendaFilterActivity : AgendaFilterActivityBase<BusinessPartnerDocumentListAgendaFilterModel>
    {
    }
}
