// Stand-in for Mono.Android's Android.Content.Res.AssetManager: the app's raw assets, read from the
// "Assets" folder beside the app (as an APK's assets/ folder).
using System;
using System.IO;
using Android.Runtime;

namespace Android.Content.Res
{
    [Register("android/content/res/AssetManager", DoNotGenerateAcw = true)]
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager App = new AssetManager(Path.Combine(AppContext.BaseDirectory, "Assets"));

        readonly string root;

        AssetManager(string root) { this.root = root; }

        /// <summary>The asset at the path (e.g. "fonts/arial.ttf"); a missing one throws FileNotFoundException.</summary>
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(root, fileName));

        public string[] List(string path)
        {
            var dir = Path.Combine(root, path);
            return Directory.Exists(dir) ? Array.ConvertAll(Directory.GetFileSystemEntries(dir), Path.GetFileName) : Array.Empty<string>();
        }
    }
}
