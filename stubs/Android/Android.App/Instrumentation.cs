// Stand-in for Mono.Android's Android.App.Instrumentation: drives an activity's lifecycle calls as
// Android's activity manager does.
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    [Register("android/app/Instrumentation", DoNotGenerateAcw = true)]
    public class Instrumentation : Java.Lang.Object
    {
        static void Each(System.Action<Application.IActivityLifecycleCallbacks> call)
        {
            foreach (var callback in Application.Instance.LifecycleCallbacks.ToArray())
                call(callback);
        }

        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            activity.OnCreate(icicle);
            Each(c => c.OnActivityCreated(activity, icicle));
        }

        public virtual void CallActivityOnStart(Activity activity)
        {
            activity.IsStopped = false;
            activity.IsStarted = true;
            activity.OnStart();
            Each(c => c.OnActivityStarted(activity));
        }

        public virtual void CallActivityOnResume(Activity activity)
        {
            activity.OnResume();
            activity.IsResumed = true;
            Each(c => c.OnActivityResumed(activity));
            activity.OnPostResume();
        }

        public virtual void CallActivityOnPause(Activity activity)
        {
            activity.IsResumed = false;
            activity.OnPause();
            Each(c => c.OnActivityPaused(activity));
        }

        public virtual void CallActivityOnStop(Activity activity)
        {
            activity.IsStarted = false;
            activity.OnStop();
            activity.IsStopped = true;
            Each(c => c.OnActivityStopped(activity));
        }

        public virtual void CallActivityOnDestroy(Activity activity)
        {
            activity.OnDestroy();
            activity.IsDestroyed = true;
            Each(c => c.OnActivityDestroyed(activity));
        }
    }
}
