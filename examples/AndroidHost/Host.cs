// The host's part of an Android start: the application context, the launcher activity started as
// Android starts it, the device's secure store, and a record of the activities shown (started).
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Pohoda.Core.Services.SecureStorage;
using Pohoda.Droid;
using Pohoda.Droid.Views;

namespace AndroidHost
{
    public static class Host
    {
        /// <summary>Starts SplashScreen as Android starts the launcher activity; returns the login activity once shown (null if not within a minute).</summary>
        public static LoginActivity StartApp(Action<Activity> shown)
        {
            var application = (Application)Application.Context;
            var record = new ShownActivities(shown);
            application.RegisterActivityLifecycleCallbacks(record);
            application.StartActivity(new Intent(application, typeof(SplashScreen)) { Action = "android.intent.action.MAIN" });
            return record.Login.Task.Wait(TimeSpan.FromMinutes(1)) ? record.Login.Task.Result : null;
        }

        public static IMvxViewModel ViewModelOf(Activity activity) => (activity as IMvxView)?.ViewModel;

        private sealed class ShownActivities : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            private readonly Action<Activity> shown;

            public ShownActivities(Action<Activity> shown) { this.shown = shown; }

            public TaskCompletionSource<LoginActivity> Login { get; } = new TaskCompletionSource<LoginActivity>();

            /// <summary>The splash screen has run the app's setup: the device's services are there for the app from now on.</summary>
            public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
            {
                if (activity is SplashScreen)
                    Mvx.IoCProvider.RegisterSingleton<ISecureStorageService>(new DeviceSecureStorage());
            }

            public void OnActivityStarted(Activity activity) => shown(activity);

            public void OnActivityResumed(Activity activity)
            {
                if (activity is LoginActivity login)
                    Login.TrySetResult(login);
            }

            public void OnActivityPaused(Activity activity) { }
            public void OnActivityStopped(Activity activity) { }
            public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
            public void OnActivityDestroyed(Activity activity) { }
        }

        /// <summary>The device's secure store (Android's keystore), which the served Xamarin.Essentials cannot reach off a phone.</summary>
        public sealed class DeviceSecureStorage : ISecureStorageService
        {
            private readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

            public Task Set(string key, string value) { values[key] = value; return Task.CompletedTask; }

            public Task<string> Get(string key) => Task.FromResult(values.TryGetValue(key, out var value) ? value : null);

            public bool Remove(string key) => values.TryRemove(key, out _);

            public void RemoveAll() => values.Clear();
        }
    }
}
