// Part of the Android host stand-in: the device's other apps, which the app reaches through intents. A share
// target takes what is sent (ACTION_SEND, ACTION_SEND_MULTIPLE, picked from the system's chooser) and a file viewer
// opens a file (ACTION_VIEW of a content: URI); each reads the files that the app granted it through its file
// provider, as such an app does, and keeps what it got. Web addresses find no app: this device has no browser.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public static class DeviceApps
    {
        public const string SharePackage = "android.device.share", ViewerPackage = "android.device.viewer";

        static readonly List<Received> Got = new List<Received>();

        /// <summary>What an app got: the intent, and the files it read (their names and content).</summary>
        public sealed class Received
        {
            internal Received(string package, Intent intent, IReadOnlyList<(string Name, byte[] Content)> files)
            {
                Package = package;
                Intent = intent;
                Files = files;
            }

            public string Package { get; }
            public Intent Intent { get; }
            public IReadOnlyList<(string Name, byte[] Content)> Files { get; }
        }

        /// <summary>What the apps got, oldest first.</summary>
        public static IReadOnlyList<Received> Receptions
        {
            get { lock (Got) return Got.ToList(); }
        }

        /// <summary>The app that takes the intent, or null when none does.</summary>
        internal static ComponentName Resolve(Intent intent) => intent.Action switch
        {
            Intent.ActionSend or Intent.ActionSendMultiple => new ComponentName(SharePackage, "ShareActivity"),
            Intent.ActionView when intent.Data?.Scheme == "content" => new ComponentName(ViewerPackage, "ViewerActivity"),
            _ => null,
        };

        /// <summary>The app takes the intent and reads the files it names (the stream extras, else its data).</summary>
        internal static void Start(Intent intent)
        {
            var uris = intent.Action == Intent.ActionView
                ? new[] { intent.Data }
                : (intent.Extras.Values.TryGetValue(Intent.ExtraStream, out var stream) ? stream : null) switch
                {
                    Android.Net.Uri uri => new[] { uri },
                    IEnumerable<Android.OS.IParcelable> list => list.OfType<Android.Net.Uri>().ToArray(),
                    _ => new Android.Net.Uri[0],
                };
            var files = uris.Select(uri => AndroidX.Core.Content.FileProvider.FileOf(uri)).Where(path => path != null)
                .Select(path => (Path.GetFileName(path), File.ReadAllBytes(path))).ToList();
            lock (Got)
                Got.Add(new Received(Resolve(intent).PackageName, intent, files));
        }
    }
}
