// Stand-in for Plugin.CurrentActivity (CrossCurrentActivity, ICurrentActivity): the activity in front
// and the application context, as the Android host stand-in keeps them.
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }
        Context AppContext { get; }
        void Init(Application application);
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity => Xamarin.Essentials.Platform.CurrentActivity;
            public Context AppContext => Application.Context;
            public void Init(Application application) => Xamarin.Essentials.Platform.Init(application);
            public void Init(Activity activity, Bundle bundle) => Xamarin.Essentials.Platform.Init(activity, bundle);
        }
    }
}
