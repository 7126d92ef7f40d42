/*
 * Keeps one user's settings, stored in a file named after the user id: Initialize must receive a
 * non-empty user id before use, and EnsureInitialized throws while UserId is empty. The current
 * company and the company list are read with TryGetValue; when absent, they are read from older
 * flat ISettings keys, saved in the new form, and the old keys removed. SetCompanyList keeps
 * companies dropped from the server list as entries flagged IsDeleted, so their ready-for-offline
 * flag survives, while GetCompanyList hides them.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.Util;
using Plugin.Settings.Abstractions;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Services.Settings
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class UserSettingsService : SettingsServiceBase, IUserSettingsService
    {
        /// <summary>
        /// Stays Guid.Empty until Initialize runs; it also names the settings file and prefixes
        /// secure storage keys.
        /// </summary>
        public Guid UserId { get; private set; }

        public UserSettingsService(ISettings settings)
            : base(settings)
        {
        }

        protected override void EnsureInitialized()
        {
            base.EnsureInitialized();
            if (UserId.IsEmpty())
                throw new ArgumentException("Current user is not initialized.");
        }

        protected override string CreateSecureStorageKeyWithPrefix(string key)
        {
            // For UserId u and key X the stored key is User_u_X, so the same key gives each user a
            // separate entry.
            return $"User_{UserId}_{key}";
        }

        public void Initialize(Guid userId)
        {
            if (userId.IsEmpty())
                throw new ArgumentException("User id cannot be empty.");

            // Calling again for the same user does nothing; a different id re-runs
            // InitializeInternal for that user.
            if (UserId == userId)
                return;

            UserId = userId;
            InitializeInternal();
        }

        public bool IsInitializedFor(Guid userId)
        {
            if (userId.IsEmpty())
                throw new ArgumentException("User id cannot be empty.");
            // False when this instance was set up for another user or not set up at all.
            return UserId == userId;
        }

        public void ClearCurrentCompanyInfo()
        {
            RemoveValue(Keys.CurrentCompanyInfo);
        }

        private CurrentCompanyInfo GetCurrentCompanyInfoOrDefault()
        {
            return GetCurrentCompanyInfo() ?? CurrentCompanyInfo.CreateDefault();
        }

        public CurrentCompanyInfo GetCurrentCompanyInfo()
        {
            if (TryGetValue(Keys.CurrentCompanyInfo, out CurrentCompanyInfo currentCompanyInfo))
                return currentCompanyInfo;

            return MigrateCurrentCompanyInfoFromLegacyStorage();
        }

        public void SetCurrentCompanyInfo(CurrentCompanyInfo companyInfo)
        {
            SetValue(Keys.CurrentCompanyInfo, companyInfo);
        }

        public CurrentCompanyInfo UpdateCurrentCompanyInfo(Action<CurrentCompanyInfo> action)
        {
            // The action changes the object that is then saved, so callers edit one field without
            // rebuilding the whole record.
            CurrentCompanyInfo currentCompanyInfo = GetCurrentCompanyInfoOrDefault();
            action(currentCompanyInfo);
            SetCurrentCompanyInfo(currentCompanyInfo);
            return currentCompanyInfo;
        }

        public List<CompanyListItemInfo> GetCompanyList()
        {
            return GetAllCompanyList().Where(c => !c.IsDeleted).ToList();
        }

        private List<CompanyListItemInfo> GetAllCompanyList()
        {
            if (TryGetValue(Keys.CompanyList, out List<CompanyListItemInfo> companyList))
                return companyList;

            return MigrateCompaniesFromLegacyStorage();
        }

        public void SetCompanyList(List<CompanyListItemInfo> companies)
        {
            // A null list throws ArgumentException, not ArgumentNullException.
            if (companies == null)
                throw new ArgumentException("Cannot set null value for list of companies.");

            // we do not remove deleted items completely, because we additionally remember if company is ready for offline usage.

            List<CompanyListItemInfo> existingList = GetAllCompanyList();
            // Incoming and stored entries are matched by Guid; the stored list includes entries
            // already flagged deleted.
            EnumerableChanges<CompanyListItemInfo> changes = companies.DetermineChangesFrom(existingList, c => c.Guid);

            // at first, preserve fact that items were ready for offline usage
            foreach (UpdatedEnumerableItem<CompanyListItemInfo, CompanyListItemInfo> updatedItem in changes.UpdatedItems)
            {
                // The ready flag is only ever raised here: a company stored as ready stays ready
                // even when the incoming entry says false.
                if (updatedItem.Original.IsReadyForOfflineUsage)
                    updatedItem.Current.IsReadyForOfflineUsage = true;
            }

            // set deleted items to deleted (flag only)
            changes.RemovedItems.ForEach(c => c.IsDeleted = true);

            // Example: stored A and B, incoming A and C gives a saved list of A, C and B, with B
            // flagged IsDeleted; a deleted company that reappears is matched as updated and keeps
            // its ready flag.
            List<CompanyListItemInfo> listToSave = companies.Concat(changes.RemovedItems).ToList();
            SetValue(Keys.CompanyList, listToSave);
        }

        public bool IsCompanyReadyForOfflineUsage(Guid companyGuid)
        {
            // Reads only non-deleted companies, so a deleted company reports false even if its
            // stored flag is true.
            return GetCompanyList()
                .FirstOrDefault(c => c.Guid == companyGuid)
                ?.IsReadyForOfflineUsage ?? false;
        }

        public void SetIsCompanyReadyForOfflineUsage(Guid companyGuid)
        {
            // Uses the full list so a company flagged deleted can still be marked ready; an
            // unknown Guid saves the list unchanged.
            List<CompanyListItemInfo> allCompanyList = GetAllCompanyList();
            CompanyListItemInfo foundCompanyItem = allCompanyList.FirstOrDefault(c => c.Guid == companyGuid);

            if (foundCompanyItem != null)
                foundCompanyItem.IsReadyForOfflineUsage = true;

            SetCompanyList(allCompanyList);
        }

        public MainMenuItemsSettings GetMainMenuItemsSettings()
        {
            if (TryGetValue(Keys.MainMenuItemsSettings, out MainMenuItemsSettings settings))
                return settings;

            // Null when nothing was saved yet; no default is built.
            return null;
        }

        public void SetMainMenuItemsSettings(MainMenuItemsSettings mainMenuItemsSettings)
        {
            SetValue(Keys.MainMenuItemsSettings, mainMenuItemsSettings);
        }

        protected override string GetSettingsFileName()
        {
            return $"UserSettings_{UserId}";
        }

        private CurrentCompanyInfo MigrateCurrentCompanyInfoFromLegacyStorage()
        {
            CurrentCompanyInfo companyInfo = GetCurrentCompanyInfoFromLegacyStorage();
            if (companyInfo == null)
                return null;

            SetCurrentCompanyInfo(companyInfo);
            // The legacy keys are removed only after the new value has been written.
            Settings.Remove(LegacyKeys.CurrentCompanyGuid);
            Settings.Remove(LegacyKeys.CurrentCompanyName);

            return companyInfo;
        }

        private CurrentCompanyInfo GetCurrentCompanyInfoFromLegacyStorage()
        {
            if (!Settings.Contains(LegacyKeys.CurrentCompanyGuid))
                return null;

            Guid currentCompanyGuid = Settings.GetValueOrDefault(LegacyKeys.CurrentCompanyGuid, Guid.Empty);
            if (currentCompanyGuid.IsEmpty())
                return null;

            return new CurrentCompanyInfo {
                Guid = currentCompanyGuid,
            };
        }

        private List<CompanyListItemInfo> MigrateCompaniesFromLegacyStorage()
        {
            List<CompanyListItemInfo> companies = GetCompaniesFromLegacyStorage();
            // With no legacy value an empty list is returned and nothing is saved.
            if (companies == null)
                return new List<CompanyListItemInfo>();

            SetValue(Keys.CompanyList, companies);
            Settings.Remove(LegacyKeys.AccountCompanies);
            foreach (CompanyListItemInfo company in companies)
            {
                // Ready-for-usage keys are removed only for companies that parsed; entries that
                // failed keep their keys.
                Settings.Remove(string.Format(LegacyKeys.IsCompanyReadyForUsageKeyFormat, UserId, company.Guid));
            }

            return companies;
        }

        private List<CompanyListItemInfo> GetCompaniesFromLegacyStorage()
        {
            // The legacy value lists companies as comma-separated groups of three fields, such as
            // g1,Name1,x,g2,Name2,y, of which only the first two are read.
            string companies = Settings.GetValueOrDefault(LegacyKeys.AccountCompanies, (string)null);
            if (companies == null)
                return null;

            // Removes every trailing comma, so a final comma does not add an empty field.
            companies = companies.TrimEnd(',');
            IEnumerable<IEnumerable<string>> splitInfos = companies
                .Split(',')
                .Split(3);

            var invalidCompanyItemInfos = new List<string>();
            var validCompanies = new List<CompanyListItemInfo>();
            foreach (List<string> companyInfo in splitInfos.Select(info => info.ToList()))
            {
                // A group with other than three parts, such as a short final group, is logged and
                // skipped.
                if (companyInfo.Count != 3)
                {
                    invalidCompanyItemInfos.Add(companyInfo.JoinStringsWith(","));
                    continue;
                }

                if (!Guid.TryParse(companyInfo[0], out Guid guid))
                {
                    invalidCompanyItemInfos.Add(companyInfo.JoinStringsWith(","));
                    continue;
                }
                CompanyListItemInfo company = new CompanyListItemInfo {
                    Guid = guid,
                    Name = companyInfo[1],
                    IsReadyForOfflineUsage = GetLegacyIsReadyForOfflineUsage(guid),
                };

                validCompanies.Add(company);
            }

            if (invalidCompanyItemInfos.Any())
            {
                // Bad entries are logged together, joined by semicolons, and the valid ones are
                // still returned.
                LogProvider.ErrorLog.LogError(LoggedError.Create("Cannot parse user company list legacy value.", $"{GetType().Name}.{nameof(GetCompanyList)}")
                    .WithAdditionalData(invalidCompanyItemInfos.JoinStringsWith(";")));
            }

            return validCompanies;
        }

        private bool GetLegacyIsReadyForOfflineUsage(Guid companyGuid)
        {
            string isCompanyReadyForUsageKeyFormat = string.Format(LegacyKeys.IsCompanyReadyForUsageKeyFormat, UserId, companyGuid);
            if (Settings.Contains(isCompanyReadyForUsageKeyFormat))
                return Settings.GetValueOrDefault(isCompanyReadyForUsageKeyFormat, false);

            // fallback to legacy sync date check
            string syncDate = string.Format(LegacyKeys.SyncDate, UserId, companyGuid);
            return Settings.Contains(syncDate) && !Settings.GetValueOrDefault(syncDate, DateTime.MinValue).IsMinValue();
        }

        /// <summary>
        /// Each key's value equals its constant's name through nameof.
        /// </summary>
        private static class Keys
        {
            public const string CurrentCompanyInfo = nameof(CurrentCompanyInfo);
            public const string CompanyList = nameof(CompanyList);
            public const string MainMenuItemsSettings = nameof(MainMenuItemsSettings);
        }

        private static class LegacyKeys
        {
            public const string CurrentCompanyGuid = nameof(CurrentCompanyGuid);
            public const string CurrentCompanyName = nameof(CurrentCompanyName);
            public const string AccountCompanies = nameof(AccountCompanies);
            /// <summary>
            /// {0} takes the user id and {1} the company Guid.
            /// </summary>
            public const string IsCompanyReadyForUsageKeyFormat = "IsCompanyReadyForUsage_{0}_{1}";
            public const string SyncDate = "LastSyncDate_{0}_{1}";
        }
    }
}
