/*
 * Base for settings services that keep typed values in one named file of the ISettings store, with
 * an in-memory Cache in front of it, plus a secure-storage path for sensitive values. Plain reads
 * go from TryGetValue to TryLoadValue, which picks a loader by type name: bool and DateTime are
 * stored natively, DateTimeOffset as a round-trip string, and everything else as JSON. Secure
 * reads check the cache, then secure storage; when that is empty, they move any plain-file copy
 * into secure storage. Secure writes fall back to the plain file on error. Subclasses supply the
 * file name and the secure key prefixing, and must call InitializeInternal before use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Nito.AsyncEx;
using Plugin.Settings.Abstractions;
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.SecureStorage;
using Velsara.Common.Extensions;
using ServiceStack.Text;

namespace Pohoda.Core.Services.Settings
{
    public abstract partial class SettingsServiceBase
    {
        /// <summary>
        /// Null until InitializeInternal runs; every ISettings call passes it to pick the file.
        /// </summary>
        private string settingsFileName;

        protected abstract string GetSettingsFileName();
        protected abstract string CreateSecureStorageKeyWithPrefix(string key);

        protected ISettings Settings { get; }

        /// <summary>
        /// Shared by plain and secure values and keyed by the unprefixed key, so each key holds one
        /// cached value whichever store it came from.
        /// </summary>
        protected readonly Dictionary<string, object> Cache = new Dictionary<string, object>();

        protected SettingsServiceBase(ISettings settings)
        {
            Settings = settings;
        }

        protected void InitializeInternal()
        {
            settingsFileName = GetSettingsFileName();
            // Clearing ensures nothing loaded before re-initialization is served from memory.
            Cache.Clear();
        }

        /// <summary>
        /// For value types only; wraps TryGetValue so a missing key becomes null rather than
        /// default, e.g. a missing bool gives null, not false.
        /// </summary>
        protected TValue? GetValue<TValue>(string key) where TValue : struct
        {
            if (TryGetValue<TValue>(key, out var result) == true)
            {
                return result;
            }

            return null;
        }

        protected TValue GetValueOrDefault<TValue>(string key, TValue defaultValue = default)
        {
            if (TryGetValue<TValue>(key, out var result) == true)
            {
                return result;
            }

            return defaultValue;
        }

        protected bool TryGetValue<TValue>(string key, out TValue value)
        {
            EnsureInitialized();

            // A cached entry is used only if it is of type TValue; a null entry, or one of another
            // type, falls through to a reload from the file, which then overwrites the entry.
            if (Cache.TryGetValue(key, out var cachedValue) == true)
            {
                if (cachedValue is TValue castedValue)
                {
                    value = castedValue;
                    return true;
                }
            }

            if (TryLoadValue<TValue>(key, out var loadedValue) == false)
            {
                value = default;
                return false;
            }

            // Only successful loads are cached, so a missing key is looked up in the file again on
            // every call.
            Cache[key] = loadedValue;

            value = loadedValue;
            return true;
        }

        private bool TryLoadValue<TValue>(string key, out TValue value)
        {
            value = default;

            // A missing key reports false rather than a default, so callers can tell an unset
            // value from a stored default one.
            if (Settings.Contains(key, settingsFileName) == false)
            {
                return false;
            }

            // Matches on the simple type name, so bool? (named Nullable`1) goes to the JSON
            // branch, not the bool one.
            switch (typeof(TValue).Name)
            {
                case nameof(Boolean):
                    value = (TValue)(object)LoadBoolValue(key);
                    break;

                case nameof(DateTimeOffset):
                    value = (TValue)(object)LoadDateTimeOffsetValue(key);
                    break;

                case nameof(DateTime):
                    value = (TValue)(object)LoadDateTimeValue(key);
                    break;

                default:
                {
                    value = LoadObjectValue<TValue>(key);
                    break;
                }
            }
            
            return true;
        }

        protected void RemoveValue(string key)
        {
            EnsureInitialized();
            
            Settings.Remove(key, settingsFileName);
            Cache.Remove(key);
        }

        private bool LoadBoolValue(string key)
        {
            return Settings.GetValueOrDefault(key, false, settingsFileName);
        }

        private void SaveBoolValue(string key, bool value)
        {
            Settings.AddOrUpdateValue(key, value, settingsFileName);
        }

        private DateTimeOffset LoadDateTimeOffsetValue(string key)
        {
            // The key is known to exist here, because TryLoadValue checked it; the stored string
            // uses the "O" round-trip format written by SaveDateTimeOffsetValue, which keeps the
            // offset.
            return DateTimeOffset.Parse(Settings.GetValueOrDefault(key, string.Empty, settingsFileName));
        }

        private void SaveDateTimeOffsetValue(string key, DateTimeOffset value)
        {
            var stringValue = value.ToString("O");
            Settings.AddOrUpdateValue(key, stringValue, settingsFileName);
        }

        private DateTime LoadDateTimeValue(string key)
        {        
            return Settings.GetValueOrDefault(key, DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc), settingsFileName);
        }

        private void SaveDateTimeValue(string key, DateTime value)
        {
            Settings.AddOrUpdateValue(key, value, settingsFileName);
        }

        private TValue LoadObjectValue<TValue>(string key)
        {
            // JSON text as written by SaveObjectValue; the serializer is resolved from the IoC
            // container on every call.
            var jsonString = Settings.GetValueOrDefault(key, string.Empty, settingsFileName);

            var jsonSerializer = Mvx.IoCProvider!.Resolve<IJsonSerializationService>();
            return jsonSerializer.DeserializeFromString<TValue>(jsonString);
        }

        private void SaveObjectValue<TValue>(string key, TValue value)
        {
            var jsonSerializer = Mvx.IoCProvider!.Resolve<IJsonSerializationService>();
            var jsonString = jsonSerializer.SerializeToString(value);

            Settings.AddOrUpdateValue(key, jsonString, settingsFileName);
        }

        /// <summary>
        /// No-op hook run before file reads and removes; a subclass can override it to check or
        /// prepare state before file access.
        /// </summary>
        protected virtual void EnsureInitialized()
        {
        }

        #region SecureStorage
        protected async Task<TValue> GetValueFromSecureStorage<TValue>(string key)
        {
            // Same type check as TryGetValue; a cached null never matches, so a key with no value
            // goes back to secure storage on each call.
            if (Cache.TryGetValue(key, out var cachedValue) == true)
            {
                if (cachedValue is TValue castedValue)
                {
                    return castedValue;
                }
            }

            var value = await LoadValueFromSecureStorage<TValue>(key);
            // The result is cached even when it is default.
            Cache[key] = value;

            return value;
        }
        
        private async Task<TValue> LoadValueFromSecureStorage<TValue>(string key)
        {
            try
            {
                // Secure storage is addressed with the subclass's prefixed key, while Cache and
                // the plain file use the bare key.
                var jsonString = await Mvx.IoCProvider!.Resolve<ISecureStorageService>().Get(CreateSecureStorageKeyWithPrefix(key));
                // Empty secure storage triggers a one-time move of any value still in the plain
                // file.
                if (jsonString.IsNullOrWhiteSpace())
                {
                    return await GetValueAndMigrateFromUnsecuredStorage<TValue>(key);
                }

                // Uses ServiceStack's static JsonSerializer, not the IJsonSerializationService
                // used for plain-file objects.
                return JsonSerializer.DeserializeFromString<TValue>(jsonString);
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{this.GetType().Name}.{nameof(LoadValueFromSecureStorage)}"));
                // Any failure, including a deserialization error, falls back to the plain-file
                // value, which TryGetValue also caches.
                return GetValueOrDefault<TValue>(key);
            }
        }

        private async Task<TValue> GetValueAndMigrateFromUnsecuredStorage<TValue>(string key)
        {
            if (TryGetValue<TValue>(key, out var value) == false)
            {
                return default;
            }
            
            // Removed from the plain file and the cache before the secure write; if that write
            // fails, SetValueToSecureStorage puts the value back in the plain file.
            RemoveValue(key); 

            // An entity whose Guid is empty is discarded: it was already removed above and is not
            // written to secure storage, so the caller gets default.
            if (value is IGuidSupport entityWithGuid && entityWithGuid.Guid.IsEmpty())
            {
                return default;
            }

            await SetValueToSecureStorage(key, value);

            return value;
        }

        /// <summary>
        /// Only the stores are written; Cache keeps whatever it held for this key.
        /// </summary>
        protected async Task SetValueToSecureStorage<TValue>(string key, TValue value)
        {
            try
            {
                var jsonString = JsonSerializer.SerializeToString(value);
                await Mvx.IoCProvider!.Resolve<ISecureStorageService>().Set(CreateSecureStorageKeyWithPrefix(key), jsonString);
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{this.GetType().Name}.{nameof(SetValueToSecureStorage)}"));
                // If secure storage then reads back blank, the next secure read retries the move
                // through GetValueAndMigrateFromUnsecuredStorage.
                SetValue(key, value);
            }
        }

        protected void RemoveValueFromSecureStorage(string key)
        {
            // Clears the plain-file copy and the cache entry too, since a value may sit in either
            // store after a failed secure write or before migration.
            RemoveValue(key);
            // Uses CreateSecureStorageKeyWithPrefix, so this matches the key that Get and Set used.
            Mvx.IoCProvider!.Resolve<ISecureStorageService>().Remove(CreateSecureStorageKeyWithPrefix(key));
        }
        #endregion
    }
}
