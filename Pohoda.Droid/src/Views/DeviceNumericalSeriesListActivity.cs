/*
 * Lists the numbered series stored on the device in a bound recycler view below a toolbar with an
 * up arrow. Both the back key and the up arrow close the screen through the view model instead of
 * the default activity handling.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.NumericalSeries;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views
{
    [Activity(Theme = "@style/PohodaTheme.Base",
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class DeviceNumericalSeriesListActivity : AppCompatActivityBase<DeviceNumericalSeriesListViewModel>
    {
        private Toolbar toolbar;
        private MvxRecyclerView recyclerView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_edit_entity_tabbed);

            toolbar = FindViewById<Toolbar>(Resource.Id.EditEntityTabbedActivityToolbar);
            toolbar.Title = SharedStrings.DeviceNumericalSeriesList;
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            recyclerView = FindViewById<MvxRecyclerView>(Resource.Id.MVxRecyclerView);

            // Uses a vertical linear list with a divider decoration between rows.
            var layoutManager = new LinearLayoutManager(this);
            recyclerView.SetLayoutManager(layoutManager);

            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(this));

            // Stops the recycler view from taking part in nested scrolling with its parent.
            recyclerView.NestedScrollingEnabled = false;
        }

        public override void OnBackPressed()
        {
            // Leaves closing to the view model and skips the base back handling.
            ViewModel.CloseSelf();
        }

        public override bool OnSupportNavigateUp()
        {
            OnBackPressed();
            
            // Returns false once the close has been requested, so the up arrow gets no further
            // navigation handling.
            return false;
        }
    }
}
