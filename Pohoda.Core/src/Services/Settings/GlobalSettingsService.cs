/*
 * Stores device-wide settings in the "GlobalSettings" settings file and keeps the current user's
 * info in secure storage instead. Values go through the base class's cache-backed getters and
 * setters. Initialize must run first, because it sets the file name the base class passes to every
 * read and write; before that the file name is null. The two device identificators are read from
 * their current keys first. When absent, they are copied once from older keys in the default
 * settings file and then deleted there. Secure storage keys are used without any prefix.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Plugin.Settings.Abstractions;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Util;
using Pohoda.Core.Services.Settings.Models;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.Settings
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class GlobalSettingsService : SettingsServiceBase, IGlobalSettingsService
    {
        /// <summary>
        /// Key names as used in the default settings file, read without a file name; only the two
        /// migration methods use them.
        /// </summary>
        private class LegacyKeys
        {
            public const string LegacyUniqueDeviceId = "UniqueDeviceId";
            /// <summary>
            /// Same text as Keys.UniqueDeviceIdentificator; the two differ only in which file they
            /// are read from.
            /// </summary>
            public const string UniqueDeviceIdentificator = nameof(UniqueDeviceIdentificator);
        }

        private static class Keys
        {
            public const string CurrentUserInfo = nameof(CurrentUserInfo);
            public const string UniqueDeviceIdentificator = nameof(UniqueDeviceIdentificator);
            public const string LegacyUniqueDeviceIdentificator = nameof(LegacyUniqueDeviceIdentificator);
            public const string CustomApiUrl = nameof(CustomApiUrl);
            public const string CameraScannerResolutionList = nameof(CameraScannerResolutionList);
        }
        
        /// <summary>
        /// Makes Initialize run its work once, so the cache is cleared and the file name is set
        /// only on the first call.
        /// </summary>
        private bool isInitialized;
        
        public GlobalSettingsService(ISettings settings)
            : base(settings)
        {
        }

        public void Initialize()
        {
            if (isInitialized == true)
            {
                return;
            }

            InitializeInternal();
            isInitialized = true;
        }

        #region CurrentUserInfo
        /// <summary>
        /// Falls back to a fresh default object when nothing is stored, so UpdateCurrentUserInfo
        /// always has an instance to modify.
        /// </summary>
        private async Task<CurrentUserInfo> GetCurrentUserInfoOrDefault()
        {
            return await GetCurrentUserInfo() ?? CurrentUserInfo.CreateDefault();
        }

        public async Task<CurrentUserInfo> GetCurrentUserInfo()
        {
            return await GetValueFromSecureStorage<CurrentUserInfo>(Keys.CurrentUserInfo);
        }

        public async Task<UserAuthInfo> GetCurrentUserAuthInfo()
        {
            // Null when no user info is stored.
            return (await GetCurrentUserInfo())?.AuthInfo;
        }

        public async Task<Guid?> GetCurrentUserGuid()
        {
            return (await GetCurrentUserInfo())?.Guid;
        }

        public async Task<string> GetCurrentUserFullName()
        {
            return (await GetCurrentUserInfo())?.FullName;
        }

        public async Task SetCurrentUserInfo(CurrentUserInfo userInfo)
        {
            await SetValueToSecureStorage(Keys.CurrentUserInfo, userInfo);
        }

        /// <summary>
        /// Read, modify, write: the action changes the loaded object in place, and that same object
        /// is then saved and returned. When the info was already cached, the cached object itself
        /// is changed, so later reads see the change.
        /// </summary>
        public async Task<CurrentUserInfo> UpdateCurrentUserInfo(Action<CurrentUserInfo> action)
        {
            var currentUserInfo = await GetCurrentUserInfoOrDefault();
            action(currentUserInfo);
            await SetCurrentUserInfo(currentUserInfo);

            return currentUserInfo;
        }

        /// <summary>
        /// Removes the value from the plain settings file, the cache and secure storage alike.
        /// </summary>
        public void ClearCurrentUserInfo()
        {
            RemoveValueFromSecureStorage(Keys.CurrentUserInfo);
        }
        #endregion

        #region UniqueDeviceIdentificator
        public string GetUniqueDeviceIdentificator()
        {
            // A value under the current key in the GlobalSettings file or the cache wins; the
            // one-time migration runs only when it is missing.
            if (TryGetValue<string>(Keys.UniqueDeviceIdentificator, out var value))
            {
                return value;
            }

            // Returns null when neither location has a non-blank value.
            return MigrateUniqueDeviceIdentificatorFromLegacyStorage();
        }

        public void SetUniqueDeviceIdentificator(string uniqueDeviceIdentificator)
        {
            SetValue(Keys.UniqueDeviceIdentificator, uniqueDeviceIdentificator);
        }

        public string GetLegacyUniqueDeviceIdentificator()
        {
            if (TryGetValue<string>(Keys.LegacyUniqueDeviceIdentificator, out var value))
            {
                return value;
            }

            // Same pattern as GetUniqueDeviceIdentificator, with the older value taken from the
            // UniqueDeviceId key.
            return MigrateLegacyUniqueDeviceIdentificatorFromLegacyStorage();
        }
        #endregion

        public string GetCustomApiUrl()
        {
            // Null when never set.
            return GetValueOrDefault<string>(Keys.CustomApiUrl);
        }

        public void SetCustomApiUrl(string customApiUrl)
        {
            SetValue(Keys.CustomApiUrl, customApiUrl);
        }

        protected override string GetSettingsFileName()
        {
            return "GlobalSettings";
        }

        /// <summary>
        /// Global keys go to secure storage unchanged; for example, CurrentUserInfo is stored under
        /// exactly "CurrentUserInfo".
        /// </summary>
        protected override string CreateSecureStorageKeyWithPrefix(string key)
        {
            return key;
        }

        public List<CameraScannerResolution> GetCameraScannerResolutionList()
        {
            // A list has no special branch in the base loader, so it is read back by JSON
            // deserialization; null when the key is missing.
            return GetValueOrDefault<List<CameraScannerResolution>>(Keys.CameraScannerResolutionList);
        }

        public void SetCameraScannerResolutionList(List<CameraScannerResolution> cameraScannerResolutionList)
        {
            SetValue(Keys.CameraScannerResolutionList, cameraScannerResolutionList);
        }

        private string MigrateUniqueDeviceIdentificatorFromLegacyStorage()
        {
            // Reads without a file name, so this looks in the default settings file rather than
            // GlobalSettings.
            var uniqueDeviceIdentificator = Settings.GetValueOrDefault<string>(LegacyKeys.UniqueDeviceIdentificator);
            if (uniqueDeviceIdentificator.IsNullOrWhiteSpace())
            {
                return null;
            }
            
            // Written to the new location before the old entry is removed, so a failure in between
            // leaves a copy rather than none. Example: "abc" under the old location ends up only
            // under UniqueDeviceIdentificator in GlobalSettings, and the next call finds it there
            // without migrating.
            SetUniqueDeviceIdentificator(uniqueDeviceIdentificator);
            Settings.Remove(LegacyKeys.UniqueDeviceIdentificator);

            return uniqueDeviceIdentificator;
        }
        
        private string MigrateLegacyUniqueDeviceIdentificatorFromLegacyStorage()
        {
            var legacyUniqueDeviceId = Settings.GetValueOrDefault<string>(LegacyKeys.LegacyUniqueDeviceId);
            if (legacyUniqueDeviceId.IsNullOrWhiteSpace())
            {
                return null;
            }
            
            // Stored under the new LegacyUniqueDeviceIdentificator key in GlobalSettings, then
            // removed from the old UniqueDeviceId key in the default file.
            SetValue(Keys.LegacyUniqueDeviceIdentificator, legacyUniqueDeviceId);
            Settings.Remove(LegacyKeys.LegacyUniqueDeviceId);

            return legacyUniqueDeviceId;
        }
    }
}
