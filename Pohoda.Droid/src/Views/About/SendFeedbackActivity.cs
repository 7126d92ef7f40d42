/*
 * Abstract base activity for the send-feedback screen. It sets up the layout and the toolbar,
 * shows the view model's page caption as the toolbar title, and turns the view model's error
 * notification into an alert. The error hook is set when the view model listeners are registered
 * and cleared when they are unregistered, so the view model keeps no callback into the activity
 * between those points.
 */
using System.Linq;
using Android.App;
using AndroidX.AppCompat.Widget;
using Android.Views;
using MvvmCross;
using Pohoda.Core.ViewModels.About;
using Pohoda.Droid.Services;

namespace Pohoda.Droid.Views.About
{
    [Activity(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity))]
    public abstract class SendFeedbackActivity : AppCompatActivityBase<SendFeedbackViewModelBase>
    {
        private Toolbar toolbar;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_send_feedback);

            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The caption is read again on every resume; a null view model or caption gives an
            // empty title.
            toolbar.Title = ViewModel?.PageCaption ?? string.Empty;
        }

        public override bool OnSupportNavigateUp()
        {
            // The toolbar's up arrow is handled the same way as a back press.
            OnBackPressed();

            return false;
        }
        protected override void RegisterViewModelListeners()
        {
            base.RegisterViewModelListeners();
            ViewModel.NotifyErrorAction = ViewModelNotifyError;
        }

        protected override void UnregisterViewModelListeners()
        {
            base.UnregisterViewModelListeners();
            ViewModel.NotifyErrorAction = null;
        }

        private void ViewModelNotifyError()
        {
            // Only the value of the first error is shown, and the alert call is not awaited.
            if (ViewModel.Errors.Any())
            {
                Mvx.IoCProvider.Resolve<DroidUserInteractionService>().ShowAlertAsync(ViewModel.Errors.First().Value);
            }
        }
    }
}
