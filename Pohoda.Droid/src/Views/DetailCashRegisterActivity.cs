/*
 * Shows the cash register detail screen for CashRegisterViewModel. OnCreate inflates the layout
 * and makes the toolbar, titled from SharedStrings, the action bar with an up arrow.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Settings;

namespace Pohoda.Droid.Views
{

    /// <summary>
    /// LaunchMode.Standard creates a new activity instance on every start, and the listed
    /// configuration changes are handled without recreating the activity.
    /// </summary>
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Standard, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden, ParentActivity = typeof(MainActivity))]
    public class DetailCashRegisterActivity : AppCompatActivityBase<CashRegisterViewModel>
    {
        private Toolbar toolbar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_detail_cash_register);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = SharedStrings.CashRegisterActivityTitle;
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }
    }
}
