/*
 * Shows the screen for administering numbered series, with an X icon as the up indicator and a
 * save item in the options menu. The save item is visible only while the view model's
 * IsConfirmButtonEnabled is true. A property-change listener rebuilds the menu whenever that value
 * changes. Saving runs the view model's confirm command, and both the back key and the up icon
 * cancel through the view model. The listener is attached and detached together with the base view
 * model listeners.
 */
using System.ComponentModel;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.NumericalSeries;

namespace Pohoda.Droid.Views
{
    [Activity(Theme = "@style/PohodaTheme.Base",
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class NumericalSeriesAdministrationActivity : AppCompatActivityBase<NumericalSeriesAdministrationViewModel>
    {
        private Toolbar toolbar;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_numerical_series_administration);
           
            toolbar = FindViewById<Toolbar>(Resource.Id.EditEntityTabbedActivityToolbar);
            toolbar.Title = SharedStrings.NumericalSeriesAdministration;
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_X_black_24dp);
        }
        
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.numerical_series_administration_menu, menu);
            
            var item = menu.FindItem(Resource.Id.action_save_numerical_series);
            // The item is null-checked in case the inflated menu lacks it. Visibility is fixed at
            // inflation time, which is why changes to IsConfirmButtonEnabled invalidate the menu.
            item?.SetVisible(ViewModel.IsConfirmButtonEnabled);
            item?.SetIcon(Resource.Drawable.ic_OK_black24dp);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.action_save_numerical_series)
            {
                // A null view model or a command that cannot execute falls through to the base
                // handling, so nothing is saved.
                if (ViewModel?.ConfirmCommand.CanExecute() ?? false)
                {
                    ViewModel.ConfirmCommand.Execute();
                    return true;
                }
            }

            return base.OnOptionsItemSelected(item);
        }

        public override bool OnSupportNavigateUp()
        {
            CancelAction();

            // Returns false after starting the cancel, so the up icon triggers no default
            // navigation.
            return false;
        }

        public override void OnBackPressed()
        {
            // Back does not call the base method; the view model's cancel decides whether the
            // screen closes.
            CancelAction();
        }
        

        protected override void RegisterViewModelListeners()
        {
            base.RegisterViewModelListeners();
            
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        protected override void UnregisterViewModelListeners()
        {
            // Detaches this handler before the base listeners, the reverse of the registration
            // order.
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            
            base.UnregisterViewModelListeners();
        }

        private async void CancelAction()
        {
            await ViewModel.CancelAsync();
        }
        
        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only changes to IsConfirmButtonEnabled matter here; rebuilding the menu re-runs
            // OnCreateOptionsMenu with the new value.
            if (propertyChangedEventArgs.PropertyName.Equals(nameof(NumericalSeriesAdministrationViewModel.IsConfirmButtonEnabled)))
            {
                InvalidateOptionsMenu();
            }
        }
    }
}
