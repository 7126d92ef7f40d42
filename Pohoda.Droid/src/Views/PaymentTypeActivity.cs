/*
 * Shows the payment type settings screen bound to its view model. OnCreate inflates the layout and
 * sets the toolbar title. It enables the up arrow, which leads back to the main activity declared
 * as parent. Rotation and keyboard changes are handled without recreating the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Pohoda.Core.ViewModels.Settings;

using Pohoda.Core;
using AndroidX.AppCompat.Widget;

namespace Pohoda.Droid.Views
{
    [Activity(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity))]
    public class PaymentTypeActivity : AppCompatActivityBase<PaymentTypeViewModel>
    {
        private Toolbar toolbar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            SetContentView(Resource.Layout.activity_payment_type);
            toolbar = FindViewById<Toolbar>(Resource.Id.EditEntityTabbedActivityToolbar);
            toolbar.Title = SharedStrings.PaymentTypeActivityTitle;
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }
    }
}
