// Stand-in for AndroidX.Core's helpers (ContextCompat, ActivityCompat, HtmlCompat, ViewCompat,
// GravityCompat, FileProvider): over the host's resources and the app's permissions. The app holds
// the permissions its manifest would grant at install; a runtime request is answered "denied", as no
// one is there to grant it.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Core.Content
{
    [Register("androidx/core/content/ContextCompat", DoNotGenerateAcw = true)]
    public class ContextCompat : Java.Lang.Object
    {
        protected ContextCompat() { }

        /// <summary>
        /// The context is ignored: the color comes from the system resources, while AndroidX reads
        /// it through the given context.
        /// </summary>
        public static Color GetColor(Context context, int id) => Android.Content.Res.Resources.System.GetColor(id, null);
        public static Drawable GetDrawable(Context context, int id) => AndroidX.AppCompat.Content.Res.AppCompatResources.GetDrawable(context, id);
        /// <summary>
        /// The answer comes from the fixed Granted set. AndroidX asks the system for the permission
        /// state of the context's app.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => AndroidX.Core.App.ActivityCompat.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
    }

    [Register("androidx/core/content/FileProvider", DoNotGenerateAcw = true)]
    public class FileProvider : Java.Lang.Object
    {
        static readonly System.Collections.Generic.Dictionary<string, string> Files = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>A content: URI for the file, under the provider's authority; the provider serves the file under it.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            // Any file gets a URI from its name alone. AndroidX maps the path through the roots in
            // the provider's paths XML and throws IllegalArgumentException for a file outside
            // them.
            var uri = "content://" + authority + "/files/" + Uri.EscapeDataString(file.Name);
            lock (Files)
                Files[uri] = file.AbsolutePath;
            return Android.Net.Uri.Parse(uri);
        }

        /// <summary>The path of the file that the provider serves under the URI, null for another URI.</summary>
        internal static string FileOf(Android.Net.Uri uri)
        {
            lock (Files)
                return uri != null && Files.TryGetValue(uri.ToString(), out var path) ? path : null;
        }
    }
}

namespace AndroidX.Core.App
{
    [Register("androidx/core/app/ActivityCompat", DoNotGenerateAcw = true)]
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        /// <summary>Permissions granted at install (normal permissions); dangerous ones wait for a person.</summary>
        internal static readonly System.Collections.Generic.HashSet<string> Granted = new System.Collections.Generic.HashSet<string>
        {
            "android.permission.INTERNET", "android.permission.ACCESS_NETWORK_STATE", "android.permission.BLUETOOTH", "android.permission.VIBRATE",
        };

        protected ActivityCompat() { }

        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;

        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            var results = Array.ConvertAll(permissions, p => Granted.Contains(p) ? Permission.Granted : Permission.Denied);
            // Results arrive at once, inside this call. AndroidX delivers them later, after the
            // request is answered.
            activity?.OnRequestPermissionsResult(requestCode, permissions, results);
        }

        [Register("androidx/core/app/ActivityCompat$OnRequestPermissionsResultCallback", DoNotGenerateAcw = true)]
        public interface IOnRequestPermissionsResultCallback : IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults);
        }
    }
}

namespace AndroidX.Core.Text
{
    [Register("androidx/core/text/HtmlCompat", DoNotGenerateAcw = true)]
    public sealed class HtmlCompat : Java.Lang.Object
    {
        public const int FromHtmlModeLegacy = 0;
        public const int FromHtmlModeCompact = 63;

        HtmlCompat() { }

        public static Android.Text.ISpanned FromHtml(string source, int flags) => Android.Text.Html.FromHtml(source, (Android.Text.FromHtmlOptions)flags);
    }
}

namespace AndroidX.Core.View
{
    [Register("androidx/core/view/ViewCompat", DoNotGenerateAcw = true)]
    public class ViewCompat : Java.Lang.Object
    {
        public const int ScrollAxisNone = 0;
        public const int ScrollAxisHorizontal = 1;
        public const int ScrollAxisVertical = 2;

        protected ViewCompat() { }

        public static ViewPropertyAnimatorCompat Animate(Android.Views.View view) => new ViewPropertyAnimatorCompat(view);
    }

    [Register("androidx/core/view/ViewPropertyAnimatorCompat", DoNotGenerateAcw = true)]
    public sealed class ViewPropertyAnimatorCompat : Java.Lang.Object
    {
        readonly ViewPropertyAnimator animator;

        internal ViewPropertyAnimatorCompat(Android.Views.View view) { animator = view.Animate(); }

        public ViewPropertyAnimatorCompat TranslationY(float value) { animator.TranslationY(value); return this; }
        public ViewPropertyAnimatorCompat Alpha(float value) { animator.Alpha(value); return this; }
        /// <summary>
        /// Duration and listener are ignored here, and Cancel does nothing, unlike AndroidX.
        /// </summary>
        public ViewPropertyAnimatorCompat SetDuration(long value) => this;
        public ViewPropertyAnimatorCompat SetListener(IViewPropertyAnimatorListener listener) => this;
        public void Start() => animator.Start();
        public void Cancel() { }
    }

    [Register("androidx/core/view/ViewPropertyAnimatorListener", DoNotGenerateAcw = true)]
    public interface IViewPropertyAnimatorListener : IJavaObject, Java.Interop.IJavaPeerable
    {
    }

    [Register("androidx/core/view/GravityCompat", DoNotGenerateAcw = true)]
    public sealed class GravityCompat : Java.Lang.Object
    {
        public const int Start = 0x800003;
        public const int End = 0x800005;

        GravityCompat() { }
    }
}
