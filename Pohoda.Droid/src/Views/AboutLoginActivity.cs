/*
 * Declares the Android activity that shows AboutLoginViewModel through the shared
 * AboutActivityBase. It uses the same single-top launch, configuration handling and MainActivity
 * parent as the other about screen.
 */
using Android.App;
using Android.Content.PM;
using Pohoda.Core.ViewModels.About;

namespace Pohoda.Droid.Views
{
	[Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden, ParentActivity = typeof(MainActivity))]
	public class AboutLoginActivity : AboutActivityBase<AboutLoginViewModel>
	{
		public AboutLoginActivity() { }
	}
}
