// The host's part of an Android start: the application context, the launcher activity started as
// Android starts it, the device's secure store and display, and a record of the activities shown (started).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Pohoda.Core.Services.DeviceDisplay;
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
                {
                    Mvx.IoCProvider.RegisterSingleton<ISecureStorageService>(new DeviceSecureStorage());
                    Mvx.IoCProvider.RegisterSingleton<IDeviceDisplayService>(new DeviceDisplay());
                }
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

        /// <summary>
        /// The device's secure store (Android's keystore), which the served Xamarin.Essentials cannot reach off a phone:
        /// as on a phone, its entries lie in the app's data folder (one file), so a later start finds what an earlier one stored.
        /// </summary>
        public sealed class DeviceSecureStorage : ISecureStorageService
        {
            private static string File => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "shared_prefs", "SecureStorage.json");

            private static Dictionary<string, string> Read() => System.IO.File.Exists(File)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, string>();

            private static bool Change(Func<Dictionary<string, string>, bool> change)
            {
                lock (typeof(DeviceSecureStorage))
                {
                    var values = Read();
                    var changed = change(values);
                    Directory.CreateDirectory(Path.GetDirectoryName(File));
                    System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
                    return changed;
                }
            }

            public Task Set(string key, string value) { Change(values => { values[key] = value; return true; }); return Task.CompletedTask; }

            public Task<string> Get(string key)
            {
                lock (typeof(DeviceSecureStorage))
                    return Task.FromResult(Read().TryGetValue(key, out var value) ? value : null);
            }

            public bool Remove(string key) => Change(values => values.Remove(key));

            public void RemoveAll() => Change(values => { values.Clear(); return true; });
        }

        /// <summary>The device's display, whose keep-screen-on switch the served Xamarin.Essentials cannot reach off a phone: it is kept here.</summary>
        public sealed class DeviceDisplay : IDeviceDisplayService
        {
            public bool KeepScreenOn { get; set; }
        }
    }
}
