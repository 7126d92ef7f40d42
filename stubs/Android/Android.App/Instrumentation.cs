// Stand-in for Mono.Android's Android.App.Instrumentation: drives an activity's lifecycle calls as
// Android's activity manager does.
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    [Register("android/app/Instrumentation", DoNotGenerateAcw = true)]
    public class Instrumentation : Java.Lang.Object
    {
        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);
        public virtual void CallActivityOnStart(Activity activity) => activity.OnStart();
        public virtual void CallActivityOnResume(Activity activity) => activity.OnResume();
        public virtual void CallActivityOnPause(Activity activity) => activity.OnPause();
        public virtual void CallActivityOnStop(Activity activity) => activity.OnStop();

        public virtual void CallActivityOnDestroy(Activity activity)
        {
            activity.OnDestroy();
            activity.IsDestroyed = true;
        }
    }
}
