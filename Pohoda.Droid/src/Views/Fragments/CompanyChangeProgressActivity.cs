using Android.App;
using Android.Content.PM;
using Pohoda.Core.ViewModels;

namespace Pohoda.Droid.Views.Fragments
{
	/// <summary>
	/// Keyboard, rotation and size changes are handled in place instead of recreating the activity,
	/// so the progress screen is not rebuilt while the company switch is running.
	/// </summary>
	[Activity(Theme="@style/PohodaTheme.Base",
		ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden
							   | ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
	public class CompanyChangeProgressActivity : AppCompatActivityBase<CompanyChangeProgressViewModel>
	{
		/// <summary>
		/// Called when the activity is starting.
		/// </summary>
		/// <param name="bundle">This activity's previously saved state, or null.</param>
		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);
			this.SetContentView(Resource.Layout.activity_company_progress);
		}
	}
}
