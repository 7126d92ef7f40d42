// Stand-in for Mono.Android's Android.App.Application: the one application context of the process.
// Its data folder (Android's /data/data/<package>) lies beside the program; as Android's runtime
// does, HOME points at its "files" folder, so the special folders (MyDocuments) lie under it.
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    [Register("android/app/Application", DoNotGenerateAcw = true)]
    public class Application : ContextWrapper
    {
        internal static readonly Application Instance = new Application();

        static Application()
        {
            var files = System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "files");
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(files, "Documents"));
            System.Environment.SetEnvironmentVariable("HOME", files);
        }

        public static Context Context => Instance;

        public override Context ApplicationContext => Instance;

        internal readonly System.Collections.Generic.List<IActivityLifecycleCallbacks> LifecycleCallbacks = new System.Collections.Generic.List<IActivityLifecycleCallbacks>();

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => LifecycleCallbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => LifecycleCallbacks.Remove(callback);

        [Register("android/app/Application$ActivityLifecycleCallbacks", DoNotGenerateAcw = true)]
        public interface IActivityLifecycleCallbacks : IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }

        /// <summary>
        /// Android takes the package name from the manifest. This stub uses the entry assembly's
        /// name in lower case, or "app" when there is none.
        /// </summary>
        public override string PackageName => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name?.ToLowerInvariant() ?? "app";
    }
}
