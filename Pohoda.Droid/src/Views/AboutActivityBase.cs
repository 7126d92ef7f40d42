/*
 * Shows the about screen for a view model derived from AboutViewModelBase. OnCreate inflates the
 * layout, installs the toolbar as the action bar with an up arrow, and makes the links in four
 * policy text views tappable. The up arrow and the back key both end in OnBackPressed, so the view
 * model is told it is closing on either path.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text.Method;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Pohoda.Core;
using Pohoda.Core.ViewModels.About;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Pohoda.Droid.Views
{
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden, ParentActivity = typeof(MainActivity))]
    public abstract class AboutActivityBase<TViewModel> : AppCompatActivityBase<TViewModel> where TViewModel : AboutViewModelBase
    {
        private Toolbar toolbar;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_about);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = SharedStrings.AboutTitle;
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Without LinkMovementMethod, the links in these texts would be shown but would not
            // react to taps.
            FindViewById<TextView>(Resource.Id.scanbot_policy_text_view).MovementMethod = LinkMovementMethod.Instance;
            FindViewById<TextView>(Resource.Id.aspose_policy_text_view).MovementMethod = LinkMovementMethod.Instance;
            FindViewById<TextView>(Resource.Id.microsoft_policy_text_view).MovementMethod = LinkMovementMethod.Instance;
            FindViewById<TextView>(Resource.Id.serilog_policy_text_view).MovementMethod = LinkMovementMethod.Instance;
        }

        public override bool OnSupportNavigateUp()
        {
            OnBackPressed();

            // Navigation is already done by OnBackPressed above, so the up event is not handled a
            // second time here.
            return false;
        }

        public override void OnBackPressed()
        {
            // The view model is notified before base.OnBackPressed finishes the activity.
            ViewModel.OnClosed();
            base.OnBackPressed();
        }
    }
}
