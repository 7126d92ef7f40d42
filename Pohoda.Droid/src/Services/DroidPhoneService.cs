using Android.Content;
using Pohoda.Core.Services;

namespace Pohoda.Droid.Services
{
    /// <summary>
    /// Opens the app's page in the app store (its market link, by package name).
    /// </summary>
    public class DroidPhoneService : PhoneServiceBase
    {
        public override void OpenAppStoreWithCurrentApp() => OpenAppStoreWithCurrentApp(Xamarin.Essentials.Platform.CurrentActivity);

        public void OpenAppStoreWithCurrentApp(Android.App.Activity activity)
        {
            activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + activity.PackageName)));
        }
    }
}
