/*
 * Business partner picker built on the shared picker base, with its own layout and no confirm
 * button. Back and up navigation both close through NavigateBack, and the floating action menu
 * opens when the activity is created.
 */
using Android.OS;
using Android.Views;
using Clans.Fab;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Pickers
{
	[Android.App.Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = Android.Content.PM.LaunchMode.Standard,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden
			| Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
		ParentActivity = typeof(MainActivity))]
	public class BusinessPartnerPickerActivity : PickerActivityBase<BusinessPartner, BusinessPartnerPickerViewModel, DocumentAddressInitParameters>
	{
		/// <summary>
		/// With this false the base picker never inflates the confirm menu.
		/// </summary>
		protected override bool HasSaveButton => false;

		protected override int GetContentView() => Resource.Layout.activity_businesspartner_picker;
		

		public override bool OnSupportNavigateUp()
		{
			NavigateBack();

			// Returning false after closing keeps the system from doing its own up navigation.
			return false;
		}

		public override void OnBackPressed()
		{
			NavigateBack();
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// The null-conditional call skips layouts without a fabMenu view; the true argument
			// opens the menu with animation.
			FindViewById<FloatingActionMenu>(Resource.Id.fabMenu)?.Open(true);
		}
	}
}
