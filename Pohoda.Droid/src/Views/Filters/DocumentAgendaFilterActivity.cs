/*
 * Narrows AgendaFilterActivityBase to models that derive from DocumentAgendaFilterModel and have a
 * parameterless constructor. Being abstract and empty, it only groups the document filter screens,
 * which close it over their own model type.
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
    public abstract class DocumentAgendaFilterActivity<TDocumentAgendaFilterModel> : AgendaFilterActivityBase<TDocumentAgendaFilterModel>
        where TDocumentAgendaFilterModel : DocumentAgendaFilterModel, new()
    {
    }
}
