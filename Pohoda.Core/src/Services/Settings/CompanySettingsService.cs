/*
 * Keeps settings that belong to one user and one company, built on SettingsServiceBase. These
 * cover sync timestamps and last row ids for entity tables and common company data, application
 * state backups, the device identification flag, license data, the last server time and dialog
 * flags. Initialize must be called first with non-empty user and company ids; it records them,
 * runs the base initialization and then moves values from older user/company-formatted keys in the
 * raw Settings store into the new keys. Entity sync keys combine a table name, an optional
 * class-name description chosen by an attribute, and the sync type, so getters, setters and clear
 * methods must build that key the same way. Several getters fall back to a one-time legacy
 * migration when the new key is missing.
 */
using MvvmCross;
using Pohoda.Core.Attributes;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.DatabaseServices;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Services.Settings
{
    /// <summary>
    /// One instance is bound to a single user/company pair through Initialize, and all of its
    /// stored values are scoped by that pair.
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class CompanySettingsService : SettingsServiceBase, ICompanySettingsService
    {
        #region Properties

        /// <summary>
        /// Maps an entity type to its table name, which forms the type part of every entity sync
        /// and row id key.
        /// </summary>
        private readonly IDatabaseTableNameProvider databaseTableNameProvider;

        /// <summary>
        /// Holds an empty Guid until Initialize assigns it, and only Initialize changes it.
        /// </summary>
        public Guid UserId { get; private set; }

        /// <summary>
        /// Set together with UserId in Initialize; EnsureInitialized rejects use while either is
        /// empty.
        /// </summary>
        public Guid CompanyId { get; private set; }

        #endregion Properties

        public CompanySettingsService
        (
            IDatabaseTableNameProvider databaseTableNameProvider,
            Plugin.Settings.Abstractions.ISettings settings
        ) : base(settings)
        {
            this.databaseTableNameProvider = databaseTableNameProvider;
        }

        #region Overrides

        /// <summary>
        /// Adds a stricter check on top of the base check: the service counts as usable only after
        /// Initialize has stored both ids.
        /// </summary>
        protected override void EnsureInitialized()
        {
            base.EnsureInitialized();

            if (UserId.IsEmpty() || CompanyId.IsEmpty())
            {
                // Throws ArgumentException rather than InvalidOperationException, so callers that
                // catch by type must expect this one.
                throw new ArgumentException("Current user and company is not initialized.");
            }
        }

        /// <summary>
        /// Every new-style key is namespaced by user and company, so different companies on one
        /// device never share a value. For example, key "SyncDate_Overall" becomes
        /// "Company_{user}_{company}_SyncDate_Overall".
        /// </summary>
        protected override string CreateSecureStorageKeyWithPrefix(string key)
        {
            return $"Company_{UserId}_{CompanyId}_{key}";
        }

        #endregion Overrides

        /// <summary>
        /// Both ids are validated before any state changes, so a rejected call leaves any earlier
        /// user/company pair in place.
        /// </summary>
        public void Initialize(Guid userId, Guid companyId)
        {
            if (userId.IsEmpty() || companyId.IsEmpty())
            {
                throw new ArgumentException("User id and company id cannot be empty.");
            }

            // The ids are assigned before InitializeInternal because GetSettingsFileName and
            // CreateSecureStorageKeyWithPrefix build their results from them.
            UserId    = userId;
            CompanyId = companyId;

            InitializeInternal();

            // Migration runs last, after the ids are set and base initialization is done, because
            // it reads and writes company-scoped values and formats legacy keys from the same ids.
            MigrateLegacySyncDatesIfPresent();
        }

        /// <summary>
        /// Compares the given pair with the stored one, so callers can skip re-initializing the
        /// same company; empty arguments throw instead of returning false.
        /// </summary>
        public bool IsInitializedFor(Guid userId, Guid companyId)
        {
            if (userId.IsEmpty() || companyId.IsEmpty())
            {
                throw new ArgumentException("User id and company id cannot be empty.");
            }

            return userId == UserId && companyId == CompanyId;
        }

        #region Overall sync date

        /// <summary>
        /// These constants are raw key names; they get the company prefix only when passed through
        /// the base value methods. Legacy keys are separate and go straight to Settings.
        /// </summary>
        private static class Keys
        {
            public static class AppStateBackup
            {
                public const string AppPosition   = "AppStateBackup_Position";
                public const string UnsavedData   = "AppStateBackup_UnsavedData";
            }

            public static class Common
            {
                public const string AreLegacySyncDatesMigrated           = "Common_AreLegacySyncDatesMigrated";
                public const string IsUsingLegacyDeviceIdentificator     = "Common_IsUsingLegacyDeviceIdentificator";
                public const string ServerTimeFromLastResponse           = "Common_ServerTimeFromLastResponse";
            }

            public static class Dialogs
            {
                public const string CanShowTemporaryRewardProductPurchaseInfoDialog       = "Dialogs_CanShowTemporaryRewardDialogForProductPurchase";
                public const string CanShowTemporaryBasicVariantInfoDialogInfoDialog      = "Dialogs_CanShowTemporaryBasicVariantInfoDialogInfoDialog";
                public const string CanShowTemporaryInvoicingInfoDialogInfoDialog         = "Dialogs_CanShowTemporaryInvoicingInfoDialogInfoDialog";
                public const string CanShowTemporaryBasicVariantBonusLimitsInfoDialog     = "Dialogs_CanShowTemporaryBasicVariantBonusLimitsInfoDialog";
            }

            public static class License
            {
                public const string LicenseLastCheckDate = "License_LicenseLastCheckDate";
                public const string LicenseInfo          = "License_LicenseInfo";
            }

            public static class SyncKeys
            {
                public const string Overall       = "SyncDate_Overall";
                public const string CompanySettings = "SyncDate_CompanySettings";
                public const string CompanyLogo     = "SyncDate_CompanyLogo";
                public const string CompanyStamp    = "SyncDate_CompanyStamp";
                /// <summary>
                /// Format is table name plus description, then the sync type name. For example,
                /// table "T", description "" and DownloadChangedEntities give
                /// "SyncDate_Entity_T_DownloadChangedEntities".
                /// </summary>
                public const string Entity          = "SyncDate_Entity_{0}_{1}";
                /// <summary>
                /// Same layout as Entity but under a separate prefix, so a row id and a sync date
                /// for one table never collide.
                /// </summary>
                public const string LastRowIdKey    = "RowId_Entity_{0}_{1}";
            }
        }

        /// <summary>
        /// Some preconfigured company keys.
        /// </summary>
        private readonly Dictionary<CommonDataSyncTypeEnum, string> commonDataSyncTypeKeyMap = new Dictionary<CommonDataSyncTypeEnum, string>
        {
            { CommonDataSyncTypeEnum.CompanySettings, Keys.SyncKeys.CompanySettings },
            { CommonDataSyncTypeEnum.CompanyLogo, Keys.SyncKeys.CompanyLogo },
            { CommonDataSyncTypeEnum.CompanyStamp, Keys.SyncKeys.CompanyStamp }
        };

        /// <summary>
        /// Returns null when no overall date has been stored or after ClearOverallSyncDate.
        /// </summary>
        public DateTimeOffset? GetOverallSyncDate()
        {
            return GetSyncDate(Keys.SyncKeys.Overall);
        }

        public void SetOverallSyncDate(DateTimeOffset syncDate)
        {
            SetSyncDate(Keys.SyncKeys.Overall, syncDate);
        }

        public void ClearOverallSyncDate()
        {
            RemoveValue(Keys.SyncKeys.Overall);
        }

        #endregion Overall sync date

        #region Table synchronization configuration

        /// <summary>
        /// Only CompanySettings, CompanyLogo and CompanyStamp have keys in the map. Any other
        /// value, such as None or CompaniesList, throws a plain Exception here and in the setter
        /// and clear method below.
        /// </summary>
        public DateTimeOffset? GetSyncDate(CommonDataSyncTypeEnum syncType)
        {
            if (!this.commonDataSyncTypeKeyMap.TryGetValue(syncType, out string key))
            {
                throw new Exception($"Unknown sync type: {syncType:G}");
            }

            return GetSyncDate(key);
        }

        public void SetSyncDate(CommonDataSyncTypeEnum syncType, DateTimeOffset syncDate)
        {
            if (!this.commonDataSyncTypeKeyMap.TryGetValue(syncType, out string key))
            {
                throw new Exception($"Unknown sync type: {syncType:G}");
            }

            SetSyncDate(key, syncDate);
        }

        public void ClearSyncDate(CommonDataSyncTypeEnum syncType)
        {
            if (!this.commonDataSyncTypeKeyMap.TryGetValue(syncType, out string key))
            {
                throw new Exception($"Unknown sync type: {syncType:G}");
            }

            RemoveValue(key);
        }

        /// <summary>
        /// Shared reader for all common-data and overall keys. A missing value becomes null, so
        /// callers can tell "never synced" apart from a real timestamp.
        /// </summary>
        private DateTimeOffset? GetSyncDate(string key)
        {
            if (TryGetValue(key, out DateTimeOffset date))
            {
                return date;
            }

            return null;
        }

        private void SetSyncDate(string key, DateTimeOffset syncDate)
        {
            // The DateTimeOffset stored in the settings plugin when specified is the same
            // as the one we are setting, but after getting it back it is assigned a different offset,
            // which makes the new date different. This is problematic when validating new sync dates vs the old ones
            // so we convert all dates to UTC to make this issue disappear.
            SetValue(key, syncDate.ToUniversalTime());
        }

        #region Entity synchronization configuration

        /// <summary>
        /// The class-name description is added only when TEntity carries
        /// UseClassNameAsEntityDescriptionForSyncKeysAttribute. Two entity types that map to the
        /// same table can then keep separate sync dates.
        /// </summary>
        public DateTimeOffset? GetSyncDate<TEntity>(EntitySyncTypeEnum entitySyncType)
        {
            if (!UseClassNameAsEntityDescriptionForSyncKeys<TEntity>())
            {
                return GetSyncDate(typeof(TEntity), string.Empty, entitySyncType);
            }

            return GetSyncDate(typeof(TEntity), typeof(TEntity).Name, entitySyncType);
        }

        /// <summary>
        /// Checks whether LastRowIdService supports this entity before reading storage; unsupported
        /// entities always get null, even if a value was stored earlier.
        /// </summary>
        public long? GetLastRowId<TEntity>(EntitySyncTypeEnum entitySyncType)
        {
            if (!Mvx.IoCProvider.Resolve<LastRowIdService>().DoesEntitySupportLastRowId<TEntity>())
            {
                return null;
            }

            if (!UseClassNameAsEntityDescriptionForSyncKeys<TEntity>())
            {
                return GetLastRowId(typeof(TEntity), string.Empty, entitySyncType);
            }

            return GetLastRowId(typeof(TEntity), typeof(TEntity).Name, entitySyncType);
        }

        /// <summary>
        /// Resolves the type to its table name so the key matches what the Type-based setters
        /// write.
        /// </summary>
        public DateTimeOffset? GetSyncDate(Type entityType, string entityDescription, EntitySyncTypeEnum entitySyncType)
        {
            string entityTypeName = GetEntityTypeName(entityType);
            return GetSyncDate(entityTypeName, entityDescription, entitySyncType);
        }

        /// <summary>
        /// The description is appended straight to the table name with no separator. For example,
        /// "T" + "IssuedInvoice" yields "SyncDate_Entity_TIssuedInvoice_DownloadDeletedEntities"
        /// for the deleted-entities sync.
        /// </summary>
        public DateTimeOffset? GetSyncDate(string entityTypeName, string entityDescription, EntitySyncTypeEnum entitySyncType)
        {
            string key = CreateSyncDateKey(entityTypeName + entityDescription, entitySyncType);

            if (TryGetValue(key, out DateTimeOffset date))
            {
                return date;
            }

            return null;
        }

        public long? GetLastRowId(Type entityType, string entityDescription, EntitySyncTypeEnum entitySyncType)
        {
            string entityTypeName = GetEntityTypeName(entityType);
            return GetLastRowId(entityTypeName, entityDescription, entitySyncType);
        }

        /// <summary>
        /// Returns null when no row id is stored, which callers can take as "start from the
        /// beginning".
        /// </summary>
        public long? GetLastRowId(string entityTypeName, string entityDescription, EntitySyncTypeEnum entitySyncType)
        {
            string key = CreateLastRowIdKey(entityTypeName + entityDescription, entitySyncType);

            if (TryGetValue(key, out long rowId))
            {
                return rowId;
            }

            return null;
        }

        /// <summary>
        /// Picks the description by the same attribute test as GetLastRowId&lt;TEntity&gt;, so a
        /// value written here is found by that getter. The parameter named syncDate is the row id.
        /// </summary>
        public void SetLastRowId<TEntity>(EntitySyncTypeEnum entitySyncType, long syncDate)
        {
            SetLastRowId
            (
                typeof(TEntity),
                UseClassNameAsEntityDescriptionForSyncKeys<TEntity>() ? typeof(TEntity).Name : string.Empty,
                entitySyncType,
                syncDate
            );
        }

        public void SetLastRowId(Type entityType, string entityDescription, EntitySyncTypeEnum entitySyncType, long rowId)
        {
            string entityTypeName = GetEntityTypeName(entityType);

            SetLastRowId(entityTypeName, entityDescription, entitySyncType, rowId);
        }

        /// <summary>
        /// Writes the row id under the RowId_Entity key built from the same concatenation as the
        /// getter.
        /// </summary>
        public void SetLastRowId(string entityTypeName, string entityDescription, EntitySyncTypeEnum entitySyncType, long rowId)
        {
            string key = CreateLastRowIdKey(entityTypeName + entityDescription, entitySyncType);

            SetValue(key, rowId);
        }

        /// <summary>
        /// Uses the same attribute-based description as GetSyncDate&lt;TEntity&gt;, so the two
        /// address one key.
        /// </summary>
        public void SetSyncDate<TEntity>(EntitySyncTypeEnum entitySyncType, DateTimeOffset syncDate)
        {
            SetSyncDate
            (
                typeof(TEntity),
                UseClassNameAsEntityDescriptionForSyncKeys<TEntity>() ? typeof(TEntity).Name : string.Empty,
                entitySyncType,
                syncDate
            );
        }

        /// <summary>
        /// Conversion to UTC happens in the string overload this delegates to.
        /// </summary>
        public void SetSyncDate(Type entityType, string entityDescription, EntitySyncTypeEnum entitySyncType, DateTimeOffset syncDate)
        {
            string entityTypeName = GetEntityTypeName(entityType);

            SetSyncDate(entityTypeName, entityDescription, entitySyncType, syncDate);
        }

        public void SetSyncDate(string entityTypeName, string entityDescription, EntitySyncTypeEnum entitySyncType, DateTimeOffset syncDate)
        {
            string key = CreateSyncDateKey(entityTypeName + entityDescription, entitySyncType);

            // The DateTimeOffset stored in the settings plugin when specified is the same
            // as the one we are setting, but after getting it back it is assigned a different offset,
            // which makes the new date different. This is problematic when validating new sync dates vs the old ones
            // so we convert all dates to UTC to make this issue disappear.
            SetValue(key, syncDate.ToUniversalTime());
        }

        public void ClearLastRowIdKey<TEntity>(EntitySyncTypeEnum entitySyncType)
        {
            ClearLastRowIdKey(typeof(TEntity), entitySyncType);
        }

        /// <summary>
        /// Gets the description from the runtime Type instead of the generic parameter. It applies
        /// the same attribute test, so the removed key matches the one the generic setter wrote.
        /// </summary>
        public void ClearLastRowIdKey(Type entityType, EntitySyncTypeEnum entitySyncType)
        {
            string entityTypeName = GetEntityTypeName(entityType);

            ClearLastRowIdKey(entityTypeName + GetEntityDescriptionForSyncKeys(entityType), entitySyncType);
        }

        /// <summary>
        /// The string passed here must already contain table name plus description, unlike the
        /// string overloads of the getters, which take them separately.
        /// </summary>
        public void ClearLastRowIdKey(string entityTypeName, EntitySyncTypeEnum entitySyncType)
        {
            string key = CreateLastRowIdKey(entityTypeName, entitySyncType);

            RemoveValue(key);
        }

        public void ClearSyncDate<TEntity>(EntitySyncTypeEnum entitySyncType)
        {
            ClearSyncDate(typeof(TEntity), entitySyncType);
        }

        /// <summary>
        /// Mirrors the Type-based row id clear: table name plus attribute-driven description, then
        /// removal of the SyncDate_Entity key.
        /// </summary>
        public void ClearSyncDate(Type entityType, EntitySyncTypeEnum entitySyncType)
        {
            string entityTypeName = GetEntityTypeName(entityType);

            ClearSyncDate(entityTypeName + GetEntityDescriptionForSyncKeys(entityType), entitySyncType);
        }

        /// <summary>
        /// Like the row id variant, this expects a table name with its description already
        /// attached.
        /// </summary>
        public void ClearSyncDate(string entityTypeName, EntitySyncTypeEnum entitySyncType)
        {
            string key = CreateSyncDateKey(entityTypeName, entitySyncType);

            RemoveValue(key);
        }

        /// <summary>
        /// Entity is separated by type name by combination of type + description
        /// because we can differ sync based on user or customer id in domain entity
        /// and entity type. Else we don't know the entity type.
        /// </summary>
        private string GetEntityTypeName(Type entityType)
        {
            // The table name, not the CLR type name, is the base of the key. Renaming a class
            // without changing its table keeps the stored sync state.
            return databaseTableNameProvider.GetTableName(entityType);
        }

        /// <summary>
        /// Resets sync state so the next synchronization starts from scratch. Entities with
        /// separate change and delete sync lose both dates, and entities replaced wholesale lose
        /// only the changed-entities date.
        /// </summary>
        public void ClearAllSyncDates()
        {
            EntityTypeProvider entityTypeProvider = Mvx.IoCProvider.Resolve<EntityTypeProvider>();

            // delete synchronization state for each table
            foreach ((Type entityType, string _) in entityTypeProvider.GetEntityTypesWithSeparatedPartialSyncOfChangesAndDeletes())
            {
                // Both sync types are cleared because these entities track changes and deletions
                // under separate keys.
                ClearSyncDate(entityType, EntitySyncTypeEnum.DownloadChangedEntities);
                ClearSyncDate(entityType, EntitySyncTypeEnum.DownloadDeletedEntities);
            }

            foreach (Type entityType in entityTypeProvider.GetEntityTypesWithSynchronizationByReplacingAllEntities())
            {
                // Entities synced by replacing everything keep only a changed-entities date, so
                // there is no deleted key to clear.
                ClearSyncDate(entityType, EntitySyncTypeEnum.DownloadChangedEntities);
            }

            // None and CompaniesList have no entry in commonDataSyncTypeKeyMap, and ClearSyncDate
            // would throw for them. Every other enum value must stay in the map for this loop to succeed.
            foreach (CommonDataSyncTypeEnum syncType in Enum.GetValues(typeof(CommonDataSyncTypeEnum)).Cast<CommonDataSyncTypeEnum>().Where(v => v != CommonDataSyncTypeEnum.None && v != CommonDataSyncTypeEnum.CompaniesList))
            {
                ClearSyncDate(syncType);
            }

            // The overall date is stored under its own key, so it is removed separately.
            ClearOverallSyncDate();
        }

        /// <summary>
        /// Clears the changed-entities row id for each entity type that syncs by last row id. It
        /// also clears the overall sync date so a full resync is triggered.
        /// </summary>
        public void ClearAllLastRowIdKeys()
        {
            EntityTypeProvider entityTypeProvider = Mvx.IoCProvider.Resolve<EntityTypeProvider>();

            foreach ((Type entityType, string _) in entityTypeProvider.GetEntityTypesWithUsingLastRowIdKeyForSync())
            {
                ClearLastRowIdKey(entityType, EntitySyncTypeEnum.DownloadChangedEntities);
            }

            ClearOverallSyncDate();
        }

        /// <summary>
        /// Runs the date clear and then the row id clear; the overall sync date is removed by both.
        /// </summary>
        public void ClearAllSyncKey()
        {
            ClearAllSyncDates();
            ClearAllLastRowIdKeys();
        }

        /// <summary>
        /// The sync type is written with format "G", its enum member name, so renaming an enum
        /// member orphans existing keys.
        /// </summary>
        private string CreateSyncDateKey(string entityTypeName, EntitySyncTypeEnum entitySyncType)
        {
            return string.Format(Keys.SyncKeys.Entity, entityTypeName, entitySyncType.ToString("G"));
        }

        private string CreateLastRowIdKey(string entityTypeName, EntitySyncTypeEnum entitySyncType)
        {
            return string.Format(Keys.SyncKeys.LastRowIdKey, entityTypeName, entitySyncType.ToString("G"));
        }

        #endregion Entity synchronization configuration

        #endregion Table synchronization configuration

        #region Application state backups

        /// <summary>
        /// Checks the new key first. If it is absent, the legacy JSON value is migrated and
        /// returned, or null comes back when neither exists.
        /// </summary>
        public ApplicationPositionBackup GetApplicationPositionBackup()
        {
            if (TryGetValue<ApplicationPositionBackup>(Keys.AppStateBackup.AppPosition, out ApplicationPositionBackup appPositionSettings))
            {
                return appPositionSettings;
            }

            return MigrateApplicationPositionBackupFromLegacyStorage();
        }

        private void SetApplicationPositionBackup(ApplicationPositionBackup applicationPositionBackup)
        {
            SetValue(Keys.AppStateBackup.AppPosition, applicationPositionBackup);
        }

        /// <summary>
        /// Same lookup-then-migrate pattern as the position backup, with null when no backup exists
        /// in either place.
        /// </summary>
        public ApplicationUnsavedDataBackup GetApplicationUnsavedDataBackup()
        {
            if (TryGetValue<ApplicationUnsavedDataBackup>(Keys.AppStateBackup.UnsavedData, out ApplicationUnsavedDataBackup unsavedData))
            {
                return unsavedData;
            }

            return MigrateApplicationUnsavedDataFromLegacyStorage();
        }

        private void SetApplicationUnsavedDataBackup(ApplicationUnsavedDataBackup unsavedData)
        {
            SetValue(Keys.AppStateBackup.UnsavedData, unsavedData);
        }

        /// <summary>
        /// Stores both parts under their own keys. A null argument is passed to SetValue as is.
        /// </summary>
        public void BackupApplicationState(ApplicationPositionBackup appPositionBackup, ApplicationUnsavedDataBackup unsavedData)
        {
            SetApplicationPositionBackup(appPositionBackup);
            SetApplicationUnsavedDataBackup(unsavedData);
        }

        /// <summary>
        /// Removes only the new keys; any legacy values still present would be migrated on the next
        /// Get call.
        /// </summary>
        public void ClearApplicationStateBackup()
        {
            RemoveValue(Keys.AppStateBackup.AppPosition);
            RemoveValue(Keys.AppStateBackup.UnsavedData);
        }

        #endregion Application state backups

        #region Device identification

        /// <summary>
        /// Initialize LegacyDeviceId setting if it doesn't exist.
        /// Check if setting should we set as Company has been initialized.
        /// When we don't initialize company for first time (new installation of mobile), legacy identification should be used.
        /// Or when we don't initialize company, but setting doesn't exist (migration from legacy version of mobile app).
        /// </summary>
        public void EnsureIsUsingLegacyDeviceIdInitialized(bool isCompanyInitialized)
        {
            // has been already initialized, no need to do migration
            if (TryGetValue(Keys.Common.IsUsingLegacyDeviceIdentificator, out bool _))
            {
                return;
            }

            // Moves the old flag into the new key if it exists, so an upgrading install keeps its
            // earlier choice.
            MigrateIsUsingLegacyDeviceIdentificatorFromLegacyStorage();

            // check if legacy identification setting exist after migration
            if (TryGetValue(Keys.Common.IsUsingLegacyDeviceIdentificator, out bool _))
            {
                return;
            }

            // Neither key existed, so the caller's company-initialized state becomes the stored
            // flag. From then on the first check returns early.
            SetIsUsingLegacyDeviceIdentificator(isCompanyInitialized);
        }

        /// <summary>
        /// When neither the new nor the legacy key exists, the migration helper returns false
        /// without storing anything, so the answer stays false until a value is set.
        /// </summary>
        public bool IsUsingLegacyDeviceIdentificator()
        {
            if (TryGetValue(Keys.Common.IsUsingLegacyDeviceIdentificator, out bool isUsingLegacyDeviceIdentificator))
            {
                return isUsingLegacyDeviceIdentificator;
            }

            return MigrateIsUsingLegacyDeviceIdentificatorFromLegacyStorage();
        }

        private void SetIsUsingLegacyDeviceIdentificator(bool isUsingLegacyDeviceIdentificator)
        {
            SetValue(Keys.Common.IsUsingLegacyDeviceIdentificator, isUsingLegacyDeviceIdentificator);
        }

        #endregion Device identification

        #region Server request interval

        public DateTimeOffset? GetServerTimeFromLastResponse()
        {
            // Reads the last server time stored by SetServerTimeFromLastResponse.
            return GetValue<DateTimeOffset>(Keys.Common.ServerTimeFromLastResponse);
        }

        public void SetServerTimeFromLastResponse(DateTimeOffset? serverTimeFromLastResponse)
        {
            // Accepts null, so callers can store an absent server time.
            SetValue(Keys.Common.ServerTimeFromLastResponse, serverTimeFromLastResponse);
        }

        #endregion Server request interval

        /// <summary>
        /// Gives each user/company pair its own settings file name, built from the same ids as the
        /// key prefix.
        /// </summary>
        protected override string GetSettingsFileName()
        {
            return $"CompanySettings_{UserId}_{CompanyId}";
        }

        /// <summary>
        /// Reads the raw Settings store, not the prefixed values. The Contains check separates a
        /// missing version, which returns null, from a stored 0.
        /// </summary>
        public int? GetLegacyDbVersion()
        {
            string key = string.Format(LegacyKeys.DatabaseVersion, UserId, CompanyId);

            if (!Settings.Contains(key))
            {
                return null;
            }

            return Settings.GetValueOrDefault(key, 0);
        }

        /// <summary>
        /// Removes the raw legacy version key once it is no longer needed.
        /// </summary>
        public void ClearLegacyDbVersion()
        {
            var key = string.Format(LegacyKeys.DatabaseVersion, UserId, CompanyId);

            Settings.Remove(key);
        }

        #region Legacy migration

        /// <summary>
        /// Old key templates, filled with UserId and CompanyId and read straight from Settings
        /// without the company prefix.
        /// </summary>
        private static class LegacyKeys
        {
            public const string SyncDate                         = "LastSyncDate_{0}_{1}";
            public const string ItemTemplateSyncDate             = "LastSyncDateItemTemplate_{0}_{1}";
            public const string PaymentTypeSyncDate              = "LastSyncPaymentTypeDate_{0}_{1}";
            public const string CountrySyncDate                  = "LastSyncCompanyDate_{0}_{1}";
            public const string GeneralPaymentTypeSyncDate       = "LastSyncGeneralPaymentTypeDate_{0}_{1}";
            public const string VatRateItemSyncDate              = "LastSyncVatRateDate_{0}_{1}";
            public const string BankAccountSyncDate              = "LastSyncBankAccountDate_{0}_{1}";
            public const string CashRegisterSyncDate             = "LastSyncCashRegisterDate_{0}_{1}";
            public const string CompanySettingsSyncDate          = "LastSyncCompanySettingDate_{0}_{1}";
            public const string CompanyLogoSyncDate              = "LastSyncCompanyLogoDate_{0}_{1}";
            public const string CompanyStampSyncDate             = "LastSyncCompanyStampDate_{0}_{1}";
            public const string ApplicationPositionBackup        = "ApplicationPositionBackup_{0}_{1}";
            public const string ApplicationUnsavedDataBackup     = "ApplicationUnsavedDataBackup_{0}_{1}";
            public const string IsUsingLegacyUniqueDeviceId      = "IsUsingLegacyUniqueDeviceId_{0}_{1}";
            public const string DatabaseVersion                  = "DB_VERSION_{0}_{1}";
        }

        /// <summary>
        /// Migrates sync dates to new setting format, if it doesnt already exist
        /// New setting format stores all sync dates of Entities with its sync state
        /// Thats why we have to add additional info about entities
        /// </summary>
        private void MigrateLegacySyncDatesIfPresent()
        {
            // A stored true skips the whole migration. A missing flag, or a stored false, runs it
            // again, and each step copies only into keys that are still empty.
            if (TryGetValue<bool>(Keys.Common.AreLegacySyncDatesMigrated, out var areLegacyKeysMigrated))
            {
                if (areLegacyKeysMigrated) return;
            }

            // legacy sync date

            DateTimeOffset? companySettingsSyncDate = GetLegacySyncDateByKey(Keys.SyncKeys.CompanySettings);
            // Company settings have their own legacy key, so null here means that key itself is
            // missing.
            if (companySettingsSyncDate != null)
            {
                //
                // Update new keys, if they dont already exists
                // we won't rewrite if they exists as probably user installed app again with new sync keys
                // and we don't want to override new key stored data
                //
                DateTimeOffset? actualCompanySettingsKeyValue = GetSyncDate(CommonDataSyncTypeEnum.CompanySettings);
                // An existing new-style value wins. It is kept and the legacy value is dropped.
                if (actualCompanySettingsKeyValue == null)
                {
                    SetSyncDate(CommonDataSyncTypeEnum.CompanySettings, companySettingsSyncDate.Value);
                }

                // The legacy key is removed whether or not it was copied, so it is not found again
                // on a later pass.
                ClearLegacySyncDateByKey(Keys.SyncKeys.CompanySettings);
            }

            DateTimeOffset? companyLogoSyncDate = GetLegacySyncDateByKey(Keys.SyncKeys.CompanyLogo);
            if (companyLogoSyncDate != null)
            {
                DateTimeOffset? actualCompanyLogoKeyValue = GetSyncDate(CommonDataSyncTypeEnum.CompanyLogo);
                if (actualCompanyLogoKeyValue == null)
                {
                    SetSyncDate(CommonDataSyncTypeEnum.CompanyLogo, companyLogoSyncDate.Value);
                }

                ClearLegacySyncDateByKey(Keys.SyncKeys.CompanyLogo);
            }

            DateTimeOffset? companyStampSyncDate = GetLegacySyncDateByKey(Keys.SyncKeys.CompanyStamp);
            if (companyStampSyncDate != null)
            {
                DateTimeOffset? actualCompanyStampKeyValue = GetSyncDate(CommonDataSyncTypeEnum.CompanyStamp);
                if (actualCompanyStampKeyValue == null)
                {
                    SetSyncDate(CommonDataSyncTypeEnum.CompanyStamp, companyStampSyncDate.Value);
                }

                ClearLegacySyncDateByKey(Keys.SyncKeys.CompanyStamp);
            }

            //
            // difference between entities in legacy sync, key doesn't distinguish change or deleted entities
            // all entities had only one sync key - DownloadChangedEntities (Changes or all entities are downloaded)
            //

            Type[] entityTypeWithOnlyChangedEntitySyncKey = new Type[]
            {
                typeof(Country),
                typeof(GeneralPaymentType),
                typeof(VatRateItem),

                typeof(BankAccount),
                typeof(CashRegister),
                typeof(PaymentType)
            };

            // For these types the one legacy value becomes both the changed-entities and the
            // deleted-entities date, since the old format did not separate them.
            Type[] entityTypeWithOnlyChangedEntitySyncKeyAndSeparatedDeletedKey = new Type[]
            {
                typeof(SellingPrice),

                typeof(BusinessPartner),
                typeof(DeliveryAddress),
                typeof(ItemTemplate),

                typeof(IssuedInvoice),
                typeof(IssuedInvoiceCorrectiveTaxDocument),
                typeof(IssuedInvoiceCreditNote),
                typeof(IssuedInvoiceDebitNote),
                typeof(AdvanceInvoice),
                typeof(ReceiptCashTransaction),
                typeof(ExpenseCashTransaction),
                typeof(SaleVoucher),
                typeof(ReceivedOrder),

                typeof(IssuedInvoiceLiquidation),
                typeof(AdvanceInvoiceLiquidation),

                typeof(IssuedInvoiceNumericalSerie),
                typeof(AdvanceInvoiceNumericalSerie),
                typeof(ReceiptCashTransactionNumericalSerie),
                typeof(ExpenseCashTransactionNumericalSerie),
                typeof(SaleVoucherNumericalSerie),
                typeof(ReceivedOrderNumericalSeries),
            };

            // These types keep only a changed-entities date after migration, written with an empty
            // description.
            foreach (Type entityType in entityTypeWithOnlyChangedEntitySyncKey)
            {
                // Types without their own legacy key fall back to the shared LastSyncDate key. For
                // example, Country reads LastSyncCompanyDate, while SellingPrice and the document
                // types read LastSyncDate.
                DateTimeOffset? changedEntitySyncDate = GetLegacySyncDateByEntityType(entityType);
                if (changedEntitySyncDate != null)
                {
                    DateTimeOffset? actualChangedEntityKeyValue = GetSyncDate(entityType, string.Empty, EntitySyncTypeEnum.DownloadChangedEntities);

                    // not present in new keys
                    if (actualChangedEntityKeyValue == null)
                    {
                        SetSyncDate(entityType, string.Empty, EntitySyncTypeEnum.DownloadChangedEntities, changedEntitySyncDate.Value);
                    }

                    // Only type-specific legacy keys are removed here. The shared key stays so the
                    // types after this one can still read it, and it is removed once at the end.
                    ClearLegacySyncDateByEntityType(entityType);
                }
            }

            foreach (Type entityType in entityTypeWithOnlyChangedEntitySyncKeyAndSeparatedDeletedKey)
            {
                // ItemTemplate is the only type in this list with its own legacy key; every other
                // type here copies from the shared date.
                DateTimeOffset? changedEntitySyncDate = GetLegacySyncDateByEntityType(entityType);
                if (changedEntitySyncDate != null)
                {
                    // changed entities
                    DateTimeOffset? actualChangedEntityKeyValue = GetSyncDate(entityType, string.Empty, EntitySyncTypeEnum.DownloadChangedEntities);
                    if (actualChangedEntityKeyValue == null)
                    {
                        SetSyncDate(entityType, string.Empty, EntitySyncTypeEnum.DownloadChangedEntities, changedEntitySyncDate.Value);
                    }

                    // deleted entities
                    DateTimeOffset? actualDeletedEntityKeyValue = GetSyncDate(entityType, string.Empty, EntitySyncTypeEnum.DownloadDeletedEntities);
                    if (actualDeletedEntityKeyValue == null)
                    {
                        // The deleted-entities date is seeded with the same legacy timestamp as
                        // the changed date.
                        SetSyncDate(entityType, string.Empty, EntitySyncTypeEnum.DownloadDeletedEntities, changedEntitySyncDate.Value);
                    }

                    ClearLegacySyncDateByEntityType(entityType);
                }
            }

            // Overall has no entry in GetLegacySyncDateKey, so this reads the shared LastSyncDate
            // key that the entity fallback also uses.
            DateTimeOffset? overallSyncDate = GetLegacySyncDateByKey(Keys.SyncKeys.Overall);

            if (overallSyncDate != null)
            {
                var actualOverallKeyValue = GetOverallSyncDate();
                if (actualOverallKeyValue is null)
                {
                    SetOverallSyncDate(overallSyncDate.Value);
                }
            }

            // remove old keys as they are not needed anymore - so we maybe won't confuse users with old info
            ClearLegacySyncDateByLegacyKey(string.Format(LegacyKeys.SyncDate, UserId, CompanyId));

            // The flag is written after all copying, so a run that throws part way is retried on
            // the next Initialize.
            SetValue(Keys.Common.AreLegacySyncDatesMigrated, true);
        }

        /// <summary>
        /// Returns null when neither the type-specific nor the shared legacy key holds a date.
        /// </summary>
        private DateTimeOffset? GetLegacySyncDateByEntityType(Type entityType)
        {
            string legacyKey = GetLegacySyncDateKey(entityType) ?? string.Format(LegacyKeys.SyncDate, UserId, CompanyId);
            return GetLegacySyncDateByLegacyKey(legacyKey);
        }

        private DateTimeOffset? GetLegacySyncDateByKey(string key)
        {
            string legacyKey = GetLegacySyncDateKey(key) ?? string.Format(LegacyKeys.SyncDate, UserId, CompanyId);

            return GetLegacySyncDateByLegacyKey(legacyKey);
        }

        /// <summary>
        /// DateTime.MinValue stands for "absent", because GetValueOrDefault returns that default
        /// when the key is missing. The DateTimeOffset constructor picks the offset from the
        /// DateTime's Kind: local or unspecified values get the local offset and UTC values get
        /// zero.
        /// </summary>
        private DateTimeOffset? GetLegacySyncDateByLegacyKey(string key)
        {
            DateTime timeValue = Settings.GetValueOrDefault(key, DateTime.MinValue);
            if (timeValue == DateTime.MinValue)
            {
                return null;
            }

            return new DateTimeOffset(timeValue);
        }

        /// <summary>
        /// Only a type-specific key is removed, so the shared key survives for the other types that
        /// fall back to it.
        /// </summary>
        private void ClearLegacySyncDateByEntityType(Type entityType)
        {
            string legacyKey = GetLegacySyncDateKey(entityType);
            if (legacyKey != null)
            {
                ClearLegacySyncDateByLegacyKey(legacyKey);
            }
        }

        /// <summary>
        /// Keys with no legacy mapping, such as Overall, remove nothing here.
        /// </summary>
        private void ClearLegacySyncDateByKey(string key)
        {
            string legacyKey = GetLegacySyncDateKey(key);

            if (legacyKey != null)
            {
                ClearLegacySyncDateByLegacyKey(legacyKey);
            }
        }

        private void ClearLegacySyncDateByLegacyKey(string key)
        {
            Settings.Remove(key);
        }

        /// <summary>
        /// Matches on the simple class name. Types not listed return null, which callers treat as
        /// "use the shared key".
        /// </summary>
        private string GetLegacySyncDateKey(Type entityType)
        {
            switch (entityType.Name)
            {
                case nameof(ItemTemplate):
                    return string.Format(LegacyKeys.ItemTemplateSyncDate, UserId, CompanyId);
                case nameof(PaymentType):
                    return string.Format(LegacyKeys.PaymentTypeSyncDate, UserId, CompanyId);
                case nameof(Country):
                    return string.Format(LegacyKeys.CountrySyncDate, UserId, CompanyId);
                case nameof(GeneralPaymentType):
                    return string.Format(LegacyKeys.GeneralPaymentTypeSyncDate, UserId, CompanyId);
                case nameof(VatRateItem):
                    return string.Format(LegacyKeys.VatRateItemSyncDate, UserId, CompanyId);
                case nameof(BankAccount):
                    return string.Format(LegacyKeys.BankAccountSyncDate, UserId, CompanyId);
                case nameof(CashRegister):
                    return string.Format(LegacyKeys.CashRegisterSyncDate, UserId, CompanyId);
            }

            return null;
        }

        /// <summary>
        /// Matches only the three common-data sync keys; any other key returns null.
        /// </summary>
        private string GetLegacySyncDateKey(string key)
        {
            switch (key)
            {
                case Keys.SyncKeys.CompanySettings:
                    return string.Format(LegacyKeys.CompanySettingsSyncDate, UserId, CompanyId);
                case Keys.SyncKeys.CompanyLogo:
                    return string.Format(LegacyKeys.CompanyLogoSyncDate, UserId, CompanyId);
                case Keys.SyncKeys.CompanyStamp:
                    return string.Format(LegacyKeys.CompanyStampSyncDate, UserId, CompanyId);
            }

            return null;
        }

        /// <summary>
        /// The legacy value was stored as a JSON string. It is deserialized, saved under the new
        /// key and then removed, so this runs at most once per stored value.
        /// </summary>
        private ApplicationPositionBackup MigrateApplicationPositionBackupFromLegacyStorage()
        {
            var key = string.Format(LegacyKeys.ApplicationPositionBackup, UserId, CompanyId);

            var applicationPositionBackupAsJson = Settings.GetValueOrDefault<string>(key);

            // A missing or blank legacy value ends the lookup with null, and nothing is written.
            if (applicationPositionBackupAsJson.IsNullOrWhiteSpace()) return null;

            var serializationService = Mvx.IoCProvider.Resolve<IJsonSerializationService>();

            var applicationPositionBackup = serializationService.DeserializeFromString<ApplicationPositionBackup>(applicationPositionBackupAsJson);

            SetApplicationPositionBackup(applicationPositionBackup);

            Settings.Remove(key);

            return applicationPositionBackup;
        }

        /// <summary>
        /// Same one-time JSON migration as the position backup, for the unsaved data backup.
        /// </summary>
        private ApplicationUnsavedDataBackup MigrateApplicationUnsavedDataFromLegacyStorage()
        {
            string key = string.Format(LegacyKeys.ApplicationUnsavedDataBackup, UserId, CompanyId);

            string applicationUnsavedDataBackupAsJson = Settings.GetValueOrDefault<string>(key);

            if (applicationUnsavedDataBackupAsJson.IsNullOrWhiteSpace()) return null;

            var serializationService = Mvx.IoCProvider.Resolve<IJsonSerializationService>();

            var applicationUnsavedDataBackup = serializationService.DeserializeFromString<ApplicationUnsavedDataBackup>(applicationUnsavedDataBackupAsJson);

            SetApplicationUnsavedDataBackup(applicationUnsavedDataBackup);

            Settings.Remove(key);

            return applicationUnsavedDataBackup;
        }

        /// <summary>
        /// Returns false without writing when the legacy key is absent. Otherwise it copies the
        /// flag to the new key, removes the old one and returns the copied value.
        /// </summary>
        private bool MigrateIsUsingLegacyDeviceIdentificatorFromLegacyStorage()
        {
            string key = string.Format(LegacyKeys.IsUsingLegacyUniqueDeviceId, UserId, CompanyId);

            if (!Settings.Contains(key)) return false;

            bool isUsingLegacyDeviceIdentificator = Settings.GetValueOrDefault(key, false);

            SetIsUsingLegacyDeviceIdentificator(isUsingLegacyDeviceIdentificator);

            Settings.Remove(key);

            return isUsingLegacyDeviceIdentificator;
        }

        #endregion Legacy migration

        #region Licenses

        /// <summary>
        /// Reads the stored date of the last license check.
        /// </summary>
        public DateTimeOffset? GetLicenseLastCheckDate()
        {
            var lastCheckDateTime = GetValue<DateTimeOffset>(Keys.License.LicenseLastCheckDate);

            return lastCheckDateTime;
        }

        public void SetLicenseLastCheckDate(DateTimeOffset dateTime)
        {
            SetValue(Keys.License.LicenseLastCheckDate, dateTime);
        }

        /// <summary>
        /// Passes a fresh LicenceInfo as the default, for callers that read before any license has
        /// been saved.
        /// </summary>
        public LicenceInfo GetLicenseInfo()
        {
            return GetValueOrDefault<LicenceInfo>(Keys.License.LicenseInfo, new LicenceInfo());
        }

        public void SetLicenseInfo(LicenceInfo licenseInfo)
        {
            SetValue(Keys.License.LicenseInfo, licenseInfo);
        }

        #endregion Licenses

        #region Dialogs

        public bool GetCanShowTemporaryRewardProductPurchaseInfoDialog()
        {
            // Defaults to true, so the dialog shows until
            // SetCanShowTemporaryRewardProductPurchaseInfoDialog(false) is stored. The same
            // default holds for the other dialog flags below.
            return GetValueOrDefault<bool>(Keys.Dialogs.CanShowTemporaryRewardProductPurchaseInfoDialog, true);
        }

        public void SetCanShowTemporaryRewardProductPurchaseInfoDialog(bool canShowDialog)
        {
            SetValue(Keys.Dialogs.CanShowTemporaryRewardProductPurchaseInfoDialog, canShowDialog);
        }

        public void SetCanShowTemporaryBasicVariantBonusLimitsDialog(bool canShowDialog)
        {
            SetValue(Keys.Dialogs.CanShowTemporaryBasicVariantBonusLimitsInfoDialog, canShowDialog);
        }

        public bool GetCanShowTemporaryBasicVariantBonusLimitsDialog()
        {
            // Defaults to true until a value is stored.
            return GetValueOrDefault<bool>(Keys.Dialogs.CanShowTemporaryBasicVariantBonusLimitsInfoDialog, true);
        }

        public void SetCanShowTemporaryBasicVariantInfoDialog(bool canShowDialog)
        {
            SetValue(Keys.Dialogs.CanShowTemporaryBasicVariantInfoDialogInfoDialog, canShowDialog);
        }

        public bool GetCanShowTemporaryBasicVariantInfoDialog()
        {
            // Defaults to true until a value is stored.
            return GetValueOrDefault<bool>(Keys.Dialogs.CanShowTemporaryBasicVariantInfoDialogInfoDialog, true);
        }

        public void SetCanShowTemporaryInvoicingInfoDialog(bool canShowDialog)
        {
            SetValue(Keys.Dialogs.CanShowTemporaryInvoicingInfoDialogInfoDialog, canShowDialog);
        }

        public bool GetCanShowTemporaryInvoicingInfoDialog()
        {
            // Defaults to true until a value is stored.
            return GetValueOrDefault<bool>(Keys.Dialogs.CanShowTemporaryInvoicingInfoDialogInfoDialog, true);
        }

        #endregion Dialogs

        #region private methods

        /// <summary>
        /// The generic form of the attribute test. It must agree with
        /// GetEntityDescriptionForSyncKeys, because generic setters and Type-based clears have to
        /// produce the same key.
        /// </summary>
        private bool UseClassNameAsEntityDescriptionForSyncKeys<TEntity>()
        {
            var attribute = Attribute.GetCustomAttribute(typeof(TEntity), typeof(UseClassNameAsEntityDescriptionForSyncKeysAttribute));

            return attribute != null;
        }

        /// <summary>
        /// The Type-based form of the same attribute test: the class name when the attribute is
        /// present, otherwise an empty description.
        /// </summary>
        private string GetEntityDescriptionForSyncKeys(Type entityType)
        {
            var attribute = Attribute.GetCustomAttribute(entityType, typeof(UseClassNameAsEntityDescriptionForSyncKeysAttribute));

            return attribute != null ? entityType.Name : string.Empty;
        }

        #endregion private methods
    }
}
