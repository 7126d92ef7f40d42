/*
 * Settings screen where the user edits main-menu items, split into an issued-documents list and a
 * received-documents list. OnCreate inflates the layout, sets the toolbar title and up button, and
 * gives each list its own vertical layout manager and divider. The toolbar menu has
 * reset-to-default and save items, and both are run only when the view model's SaveCommand can
 * execute. Back and up go through a discard check that asks only when the view model reports
 * changes. After confirmation the view model is closed before the activity leaves.
 */
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.Widget;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;
using Pohoda.Core;
using Pohoda.Core.ViewModels.MainMenuSettings;
using Pohoda.Droid.Widgets;
using Android.App;
using System.Threading.Tasks;

namespace Pohoda.Droid.Views
{
    /// <summary>
    /// SingleTop reuses the existing instance when it is already on top of the task instead of
    /// stacking a new one.
    /// </summary>
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden, ParentActivity = typeof(MainActivity))]
    public class MenuItemsSettingsActivity : AppCompatActivityBase<MainMenuItemsSettingsViewModel>
    {
        private Toolbar toolbar;
        private MvxRecyclerView issuedDocumentsRecyclerView;
        private MvxRecyclerView receivedDocumentsRecyclerView;

        protected override void OnCreate(Bundle bundle)
        {
            // base.OnCreate comes first, so the view model is attached before the layout and
            // toolbar are set up.
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_menu_items_settings);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = SharedStrings.UserProfileMenuItemsSettingsTitle;
            SetSupportActionBar(toolbar);
            // SupportActionBar is available only after SetSupportActionBar has installed the
            // toolbar.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Each list gets its own LinearLayoutManager, because a RecyclerView layout manager
            // cannot be attached to two RecyclerViews.
            var issuedDocumentsLayoutManager = new AndroidX.RecyclerView.Widget.LinearLayoutManager(this);
            issuedDocumentsRecyclerView = FindViewById<MvxRecyclerView>(Resource.Id.issuedDocumentsRecyclerView);
            issuedDocumentsRecyclerView.SetLayoutManager(issuedDocumentsLayoutManager);
            issuedDocumentsRecyclerView.AddItemDecoration(new SimpleDividerItemDecor(this));
            // With nested scrolling off, the list does not take part in nested scrolling with an
            // enclosing scrolling parent.
            issuedDocumentsRecyclerView.NestedScrollingEnabled = false;

            var receivedDocumentsLayoutManager = new AndroidX.RecyclerView.Widget.LinearLayoutManager(this);
            receivedDocumentsRecyclerView = FindViewById<MvxRecyclerView>(Resource.Id.receivedDocumentsRecyclerView);
            receivedDocumentsRecyclerView.SetLayoutManager(receivedDocumentsLayoutManager);
            receivedDocumentsRecyclerView.AddItemDecoration(new SimpleDividerItemDecor(this));
            receivedDocumentsRecyclerView.NestedScrollingEnabled = false;
        }

        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_set_default_detail, menu);
            // Once the menu is created, the up arrow is replaced by a close icon.
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.close);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            if (item.ItemId == Resource.Id.reset)
            {
                // Both the reset item and the save item check SaveCommand.CanExecute. When it
                // returns false, the item falls through to the base handler.
                if (ViewModel.SaveCommand.CanExecute(null))
                {
                    ViewModel.SetDefaultCommand.Execute(null);
                    return true;
                }
            }
            else if (item.ItemId == Resource.Id.save)
            {
                if (ViewModel.SaveCommand.CanExecute(null))
                {
                    ViewModel.SaveCommand.Execute(null);
                    return true;
                }
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The override returns before the dialog is answered, so the screen stays open until the
        /// user confirms; choosing cancel leaves it unchanged.
        /// </summary>
        public override async void OnBackPressed()
        {
            if (await CanDiscardChanges())
            {
                // The view model is closed before the base back handling finishes the activity.
                ViewModel.CloseSelf();
                base.OnBackPressed();
            }
        }

        public override bool OnSupportNavigateUp()
        {
            OnBackPressed();
            // Navigation is fully handled by OnBackPressed, including the possible confirmation
            // dialog.
            return false;
        }

        private async Task<bool> CanDiscardChanges()
        {
            // If nothing changed, the screen closes without a dialog.
            if (!ViewModel.WasChanged)
            {
                return true;
            }

            var confirmChoice = new Core.Services.DialogChoice { ButtonText = SharedStrings.DialogConfirmDiscard };
            var otherChoice = new Core.Services.DialogChoice { ButtonText = SharedStrings.DialogCancelDiscard };

            // Shows the dialog with an empty title. The result is true only when the returned
            // choice equals confirmChoice; the cancel button gives false.
            return await Mvx.IoCProvider.Resolve<Core.Services.IUserInteractionService>().ShowDecisionDialogAsync(string.Empty, SharedStrings.WarningDataLost, otherChoice, confirmChoice) == confirmChoice;
        }
    }
}
