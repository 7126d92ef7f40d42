/*
 * Declares per-user, per-company storage of synchronization state. It holds sync dates and last
 * row ids keyed by a common data type or by an entity with a sync type, plus an overall sync date.
 * It also holds application state backups, legacy device-id and database-version markers, the
 * server time from the last response, license data and flags for temporary dialogs. Initialize and
 * IsInitializedFor take the same user and company id pair.
 */
using System;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Services.Settings.Models;

namespace Pohoda.Core.Services.Settings
{
    public interface ICompanySettingsService
    {
        void Initialize(Guid userId, Guid companyId);

        bool IsInitializedFor(Guid userId, Guid companyId);

        /// <summary>
        /// The nullable return lets a caller tell a date that is absent from one that is stored.
        /// </summary>
        DateTimeOffset? GetSyncDate(CommonDataSyncTypeEnum syncType);

        /// <summary>
        /// The entity can be selected by type argument, by a Type with a description, or by a type
        /// name with a description, and each form has a matching SetSyncDate.
        /// </summary>
        DateTimeOffset? GetSyncDate<TEntity>(EntitySyncTypeEnum entitySyncType);

        /// <summary>
        /// A last row id is a long kept per entity and sync type next to the sync date, and it is
        /// cleared through ClearLastRowIdKey, not ClearSyncDate.
        /// </summary>
        long? GetLastRowId<TEntity>(EntitySyncTypeEnum entitySyncType);

        long? GetLastRowId(Type entityType, string entityDescription, EntitySyncTypeEnum entitySyncType);

        DateTimeOffset? GetSyncDate(Type entityType, string entityDescription, EntitySyncTypeEnum entitySyncType);

        DateTimeOffset? GetSyncDate(string entityTypeName, string entityDescription, EntitySyncTypeEnum entitySyncType);

        void SetSyncDate(CommonDataSyncTypeEnum syncType, DateTimeOffset syncDate);

        void SetSyncDate<TEntity>(EntitySyncTypeEnum entitySyncType, DateTimeOffset syncDate);

        void SetLastRowId<TEntity>(EntitySyncTypeEnum entitySyncType, long rowId);

        void SetSyncDate(Type entityType, string entityDescription, EntitySyncTypeEnum entitySyncType, DateTimeOffset syncDate);

        void SetSyncDate(string entityTypeName, string entityDescription, EntitySyncTypeEnum entitySyncType, DateTimeOffset syncDate);

        void ClearSyncDate(CommonDataSyncTypeEnum syncType);

        void ClearSyncDate<TEntity>(EntitySyncTypeEnum entitySyncType);

        /// <summary>
        /// Unlike the Get and Set overloads that take a Type or a name, these Clear overloads take
        /// no entity description.
        /// </summary>
        void ClearSyncDate(Type entityType, EntitySyncTypeEnum entitySyncType);

        void ClearSyncDate(string entityTypeName, EntitySyncTypeEnum entitySyncType);

        void ClearLastRowIdKey<TEntity>(EntitySyncTypeEnum entitySyncType);

        DateTimeOffset? GetOverallSyncDate();

        void SetOverallSyncDate(DateTimeOffset syncDate);

        void ClearOverallSyncDate();

        ApplicationPositionBackup GetApplicationPositionBackup();

        ApplicationUnsavedDataBackup GetApplicationUnsavedDataBackup();

        void BackupApplicationState(ApplicationPositionBackup appPositionBackup, ApplicationUnsavedDataBackup unsavedData);

        void ClearApplicationStateBackup();

        /// <summary>
        /// Whether the company is already initialized is passed in by the caller rather than read
        /// by this member.
        /// </summary>
        void EnsureIsUsingLegacyDeviceIdInitialized(bool isCompanyInitialized);

        bool IsUsingLegacyDeviceIdentificator();

        int? GetLegacyDbVersion();

        void ClearLegacyDbVersion();

        void ClearAllSyncKey();

        DateTimeOffset? GetServerTimeFromLastResponse();

        /// <summary>
        /// Accepts null, while SetSyncDate and SetLicenseLastCheckDate take non-nullable dates.
        /// </summary>
        void SetServerTimeFromLastResponse(DateTimeOffset? startDate);

        DateTimeOffset? GetLicenseLastCheckDate();

        void SetLicenseLastCheckDate(DateTimeOffset dateTime);

        LicenceInfo GetLicenseInfo();

        void SetLicenseInfo(LicenceInfo licenseInfo);

        /// <summary>
        /// Each of the four temporary dialogs has its own bool setter and getter pair.
        /// </summary>
        void SetCanShowTemporaryRewardProductPurchaseInfoDialog(bool canShowDialog);

        bool GetCanShowTemporaryRewardProductPurchaseInfoDialog();

        void SetCanShowTemporaryBasicVariantBonusLimitsDialog(bool canShowDialog);

        bool GetCanShowTemporaryBasicVariantBonusLimitsDialog();

        void SetCanShowTemporaryBasicVariantInfoDialog(bool canShowDialog);

        bool GetCanShowTemporaryBasicVariantInfoDialog();

        void SetCanShowTemporaryInvoicingInfoDialog(bool canShowDialog);

        bool GetCanShowTemporaryInvoicingInfoDialog();

        /// <summary>
        /// The string-keyed counterpart of the generic ClearLastRowIdKey, for callers that hold
        /// only the entity type name.
        /// </summary>
        void ClearLastRowIdKey(string entityTypeName, EntitySyncTypeEnum entitySyncType);
    }
}
