/*
 * Reacts to a change in the user's company rights by comparing old and new warehouse access. When
 * a warehouse is gained, it clears the stored download-changed-entities sync markers for item
 * templates, registration numbers, storages and selling prices, then publishes a
 * WarehouseRightsChangedMessage. When a warehouse is lost, it deletes item templates and storages
 * that are no longer accessible and publishes the same message.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.Settings;
using Newtonsoft.Json;
using ServiceStack;
using static System.Math;

namespace Pohoda.Core
{
    public partial class SyncManager : MvvmCross.ViewModels.MvxNotifyPropertyChanged
    {
        /// <summary>
        /// originalUserInfo may be null, in which case null rights are passed to the comparison.
        /// </summary>
        private async Task CheckAndHandleRightsForWarehouseChange(UserInfo originalUserInfo, UserInfo newUserInfo)
        {
            var changes = newUserInfo.UserCompanyRights.DetermineRightsForWarehousesChanges(originalUserInfo?.UserCompanyRights);

            if (changes.IsWarehouseAdded)
            {
                SettingsProvider.CompanySettings.ClearSyncDate<ItemTemplate>(EntitySyncTypeEnum.DownloadChangedEntities);
                SettingsProvider.CompanySettings.ClearLastRowIdKey<ItemTemplate>(EntitySyncTypeEnum.DownloadChangedEntities);

                // Only the sync date is cleared for registration numbers and storages, with no
                // last-row key as for item templates and selling prices.
                SettingsProvider.CompanySettings.ClearSyncDate<RegistrationNumber>(EntitySyncTypeEnum.DownloadChangedEntities);

                SettingsProvider.CompanySettings.ClearSyncDate<Storage>(EntitySyncTypeEnum.DownloadChangedEntities);

                SettingsProvider.CompanySettings.ClearSyncDate<ItemTemplateSellingPrice>(EntitySyncTypeEnum.DownloadChangedEntities);
                SettingsProvider.CompanySettings.ClearLastRowIdKey<ItemTemplateSellingPrice>(EntitySyncTypeEnum.DownloadChangedEntities);

                SettingsProvider.CompanySettings.ClearSyncDate<ItemTemplateToItemTemplateChildSellingPrice>(EntitySyncTypeEnum.DownloadChangedEntities);
                SettingsProvider.CompanySettings.ClearLastRowIdKey<ItemTemplateToItemTemplateChildSellingPrice>(EntitySyncTypeEnum.DownloadChangedEntities);

                IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                messenger.Publish(new WarehouseRightsChangedMessage(this));
            }

            if (changes.IsWarehouseRemoved)
            {
                ItemTemplateService itemTemplateService = Mvx.IoCProvider.Resolve<ItemTemplateService>();
                // The using block keeps entity-changed message raising enabled only while the
                // deletion awaits.
                using (itemTemplateService.DoWithEntityChangedMessageRaisingEnabled())
                {
                    await itemTemplateService.DeleteAllEntitiesNotAccessibleDueToRightsAsync();
                }

                StorageService storageService = Mvx.IoCProvider.Resolve<StorageService>();

                using (storageService.DoWithEntityChangedMessageRaisingEnabled())
                {
                    // Unlike item templates, storage deletion receives the change details: the
                    // remove-all flag and the removed items.
                    await storageService.DeleteStoragesNotAccessibleDueToRights(changes.ShouldRemoveAll, changes.RemovedItems);
                }

                // Both branches can run in one call, so the message may be published twice.
                IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                messenger.Publish(new WarehouseRightsChangedMessage(this));
            }
        }
    }
}
