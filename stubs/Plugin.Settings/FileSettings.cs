// Stand-in for Xam.Plugins.Settings' platform implementation (not served): each settings file is a
// JSON object of strings in the "shared_prefs" folder under the app's data folder (the user's
// documents folder, where the app keeps its other files), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public class FileSettings : ISettings
    {
        private const string DefaultFileName = "Settings";

        private readonly Dictionary<string, Dictionary<string, string>> loadedFiles = new Dictionary<string, Dictionary<string, string>>();

        private static string Folder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), "shared_prefs");

        public T GetValueOrDefault<T>(string key, T defaultValue = default, string fileName = null)
        {
            lock (loadedFiles)
            {
                if (!GetFile(fileName).TryGetValue(key, out string text) || text == null)
                {
                    return defaultValue;
                }

                try
                {
                    return (T)FromText(text, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
                }
                catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException || exception is ArgumentException)
                {
                    return defaultValue;
                }
            }
        }

        public bool AddOrUpdateValue<T>(string key, T value, string fileName = null)
        {
            lock (loadedFiles)
            {
                Dictionary<string, string> file = GetFile(fileName);
                // Any value, of any type, is stored as the text Convert gives it, and a type that
                // does not convert back reads as the default. The plugin instead throws
                // ArgumentException for types outside the short list it supports.
                string text = ToText(value);
                if (file.TryGetValue(key, out string oldText) && oldText == text)
                {
                    return false;
                }

                file[key] = text;
                Save(fileName, file);
                return true;
            }
        }

        public void Remove(string key, string fileName = null)
        {
            lock (loadedFiles)
            {
                Dictionary<string, string> file = GetFile(fileName);
                if (file.Remove(key))
                {
                    Save(fileName, file);
                }
            }
        }

        public bool Contains(string key, string fileName = null)
        {
            lock (loadedFiles)
            {
                return GetFile(fileName).ContainsKey(key);
            }
        }

        private Dictionary<string, string> GetFile(string fileName)
        {
            string path = GetPath(fileName ?? DefaultFileName);
            if (!loadedFiles.TryGetValue(path, out Dictionary<string, string> file))
            {
                file = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                loadedFiles[path] = file;
            }

            return file;
        }

        private static void Save(string fileName, Dictionary<string, string> file)
        {
            string path = GetPath(fileName ?? DefaultFileName);
            Directory.CreateDirectory(Folder);
            string temporaryPath = path + ".tmp";
            File.WriteAllText(temporaryPath, JsonSerializer.Serialize(file));
            File.Move(temporaryPath, path, true);
        }

        private static string GetPath(string name)
        {
            return Path.Combine(Folder, name + ".json");
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case DateTime dateTime:
                    return dateTime.ToString("O", CultureInfo.InvariantCulture);
                case DateTimeOffset dateTimeOffset:
                    return dateTimeOffset.ToString("O", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static object FromText(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }

            if (type == typeof(Guid))
            {
                return Guid.Parse(text);
            }

            if (type == typeof(DateTime))
            {
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }

            if (type == typeof(DateTimeOffset))
            {
                return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }

            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
