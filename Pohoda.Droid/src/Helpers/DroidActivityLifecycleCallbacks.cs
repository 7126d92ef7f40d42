/*
 * Implements Android's activity lifecycle callbacks with empty bodies, so an instance registered
 * with the application would receive each activity's lifecycle events and do nothing with them,
 * leaving no shared state and no required call order.
 */
using Android.App;
using Android.OS;

namespace Pohoda.Droid.Helpers
{
    /// <summary>
    /// For now we don't need it, it is left here in case we need to track some android specific lifecycle events of activities
    /// </summary>
    public class DroidActivityLifecycleCallbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// savedInstanceState is null when the activity starts fresh and holds the bundle written
        /// during save-instance-state when the activity is recreated; nothing here reads it.
        /// </summary>
        public void OnActivityCreated(Android.App.Activity activity, Bundle savedInstanceState)
        {

        }

        public void OnActivityDestroyed(Android.App.Activity activity)
        {

        }

        public void OnActivityPaused(Android.App.Activity activity)
        {

        }

        public void OnActivityResumed(Android.App.Activity activity)
        {

        }

        /// <summary>
        /// Values put into outState here would be handed back as savedInstanceState when the
        /// activity is recreated.
        /// </summary>
        public void OnActivitySaveInstanceState(Android.App.Activity activity, Bundle outState)
        {

        }

        public void OnActivityStarted(Android.App.Activity activity)
        {

        }

        public void OnActivityStopped(Android.App.Activity activity)
        {

        }

        /// <summary>
        /// The Post callbacks run after the matching main callback, such as OnActivityCreated, for
        /// the same activity.
        /// </summary>
        public void OnActivityPostCreated(Android.App.Activity activity, Bundle savedInstanceState)
        {

        }

        public void OnActivityPostDestroyed(Android.App.Activity activity)
        {

        }

        public void OnActivityPostPaused(Android.App.Activity activity)
        {

        }

        public void OnActivityPostResumed(Android.App.Activity activity)
        {

        }

        public void OnActivityPostSaveInstanceState(Android.App.Activity activity, Bundle outState)
        {

        }

        public void OnActivityPostStarted(Android.App.Activity activity)
        {

        }

        public void OnActivityPostStopped(Android.App.Activity activity)
        {

        }

        /// <summary>
        /// The Pre callbacks run before the matching main callback for the same activity.
        /// </summary>
        public void OnActivityPreCreated(Android.App.Activity activity, Bundle savedInstanceState)
        {

        }

        public void OnActivityPreDestroyed(Android.App.Activity activity)
        {

        }

        public void OnActivityPrePaused(Android.App.Activity activity)
        {

        }

        public void OnActivityPreResumed(Android.App.Activity activity)
        {

        }

        public void OnActivityPreSaveInstanceState(Android.App.Activity activity, Bundle outState)
        {

        }

        public void OnActivityPreStarted(Android.App.Activity activity)
        {

        }

        public void OnActivityPreStopped(Android.App.Activity activity)
        {

        }
    }

}
