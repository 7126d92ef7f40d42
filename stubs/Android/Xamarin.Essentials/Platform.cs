// Stand-in for the Android half of Xamarin.Essentials (Platform, WebAuthenticatorCallbackActivity and
// its intermediate activity), which the served package's netstandard build lacks: the current
// activity is the one this host last resumed; the callback activities close once started.
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity => ActivityHost.CurrentActivity;

        public static Context AppContext => Application.Context;

        public static void Init(Activity activity, Bundle bundle) => ActivityHost.Resumed(activity);

        public static void Init(Application application) { }

        /// <summary>Hands a permission request's answer on; with no permission requests pending here, there is nothing to complete.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }

    public class WebAuthenticatorCallbackActivity : Activity
    {
        protected internal override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Finish();
        }
    }

    internal class WebAuthenticatorIntermediateActivity : Activity
    {
        protected internal override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Finish();
        }
    }
}
