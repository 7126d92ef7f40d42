/*
 * Shows the account screen bound to AccountViewModel, with a toolbar whose up arrow behaves like
 * the back button. Both routes go through OnBackPressed, which tells the view model the screen is
 * closing before the default back handling runs.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidActivity = Android.App.Activity;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using Pohoda.Core.ViewModels;
using Android.Widget;

namespace Pohoda.Droid.Views
{
	[Activity(Theme = "@style/PohodaTheme.Base", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden, ParentActivity = typeof(MainActivity))]
	public class AccountActivity : AppCompatActivityBase<AccountViewModel>
	{
		private Toolbar toolbar;
		private TextView deleteAccountLink;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			this.SetContentView(Resource.Layout.account_activity);

			this.toolbar = this.FindViewById<Toolbar>(Resource.Id.toolbar);

			this.deleteAccountLink = this.FindViewById<TextView>(Resource.Id.tv_deleteAccountLink);
			// LinkMovementMethod makes links in this text respond to taps; without it they would
			// be drawn but not open.
			deleteAccountLink.MovementMethod = LinkMovementMethod.Instance;

			SetSupportActionBar(this.toolbar);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
		}

		/// <summary>
		/// Up navigation is routed through OnBackPressed instead of the base up handling, so
		/// ViewModel.OnClosed runs on both paths.
		/// </summary>
		public override bool OnSupportNavigateUp()
		{
			OnBackPressed();
			return false;
		}

		public override void OnBackPressed()
		{
			// The view model is notified first, while the activity is still alive.
			ViewModel.OnClosed();
			base.OnBackPressed();
		}
	}
}
