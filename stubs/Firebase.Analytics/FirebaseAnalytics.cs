// Stand-in for Xamarin.Firebase.Analytics' FirebaseAnalytics (not served; an outside analytics
// service): events are dropped, nothing is sent anywhere.
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics
    {
        private static readonly FirebaseAnalytics Instance = new FirebaseAnalytics();

        private FirebaseAnalytics()
        {
        }

        public static FirebaseAnalytics GetInstance(Context context)
        {
            return Instance;
        }

        public void LogEvent(string name, Bundle parameters)
        {
        }
    }
}
