// Stand-in for Xam.Plugins.Settings' ISettings (not served): a key/value store, optionally split into
// named files (null names the default file).
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        /// <summary>The stored value, or defaultValue when the key is missing or its value does not read as T.</summary>
        T GetValueOrDefault<T>(string key, T defaultValue = default, string fileName = null);

        /// <summary>Stores the value; true when it changed what was stored.</summary>
        bool AddOrUpdateValue<T>(string key, T value, string fileName = null);

        void Remove(string key, string fileName = null);

        bool Contains(string key, string fileName = null);
    }
}
