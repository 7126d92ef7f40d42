using Android.App;
using Android.OS;

namespace Pohoda.Droid.Helpers
{
    /// <summary>
    /// For now we don't need it, it is left here in case we need to track some android specific lifecycle events of activities
    /// </summary>
    public class DroidActivityLifecycleCallbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks
    {
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {

        }

        public void OnActivityDestroyed(Activity activity)
        {

        }

        public void OnActivityPaused(Activity activity)
        {

        }

        public void OnActivityResumed(Activity activity)
        {

        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {

        }

        public void OnActivityStarted(Activity activity)
        {

        }

        public void OnActivityStopped(Activity activity)
        {

        }

        public void OnActivityPostCreated(Activity activity, Bundle savedInstanceState)
        {

        }

        public void OnActivityPostDestroyed(Activity activity)
        {

        }

        public void OnActivityPostPaused(Activity activity)
        {

        }

        public void OnActivityPostResumed(Activity activity)
        {

        }

        public void OnActivityPostSaveInstanceState(Activity activity, Bundle outState)
        {

        }

        public void OnActivityPostStarted(Activity activity)
        {

        }

        public void OnActivityPostStopped(Activity activity)
        {

        }

        public void OnActivityPreCreated(Activity activity, Bundle savedInstanceState)
        {

        }

        public void OnActivityPreDestroyed(Activity activity)
        {

        }

        public void OnActivityPrePaused(Activity activity)
        {

        }

        public void OnActivityPreResumed(Activity activity)
        {

        }

        public void OnActivityPreSaveInstanceState(Activity activity, Bundle outState)
        {

        }

        public void OnActivityPreStarted(Activity activity)
        {

        }

        public void OnActivityPreStopped(Activity activity)
        {

        }
    }

}
