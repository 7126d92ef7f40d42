/*
 * Shows the bank account settings screen for BankAccountViewModel. OnCreate inflates its layout
 * and installs the toolbar, titled from SharedStrings, as the action bar with an up arrow.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Settings;

namespace Pohoda.Droid.Views
{
    [Activity(Theme = "@style/PohodaTheme.Base", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden, ParentActivity = typeof(MainActivity))]
    public class BankAccountActivity : AppCompatActivityBase<BankAccountViewModel>
    {
        private Toolbar toolbar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_bank_account);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = SharedStrings.BankAccountActivityTitle;
            // SupportActionBar refers to this toolbar only after SetSupportActionBar, so the next
            // line depends on this order.
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }
    }
}
