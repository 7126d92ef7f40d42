using Android.App;

namespace Pohoda.Droid.Views.About
{
    /// <summary>
    /// The feature suggestion form (SendFeatureSuggestionViewModel), opened from the about screen; the
    /// form itself is SendFeedbackActivity's.
    /// </summary>
    [Activity(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity))]
    public class SendFeatureSuggestionActivity : SendFeedbackActivity
    {
    }
}
