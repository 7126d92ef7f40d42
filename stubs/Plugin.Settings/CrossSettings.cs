// Stand-in for Xam.Plugins.Settings' CrossSettings (not served): the shared settings store.
using System;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> Implementation = new Lazy<ISettings>(() => new FileSettings());

        public static ISettings Current => Implementation.Value;
    }
}
