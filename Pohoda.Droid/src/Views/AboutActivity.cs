/*
 * Declares the Android activity that shows AboutViewModel through AboutActivityBase. It is
 * single-top, handles rotation and keyboard changes itself, and names MainActivity as its parent.
 */
using Android.App;
using Android.Content.PM;
using Pohoda.Core.ViewModels.About;

namespace Pohoda.Droid.Views
{
	[Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden, ParentActivity = typeof(MainActivity))]
	public class AboutActivity : AboutActivityBase<AboutViewModel>
	{
		public AboutActivity() { }
	}
}
