/*
 * Makes no schema change: Up is empty, and the migration's only content is its three ForceSyncFor
 * attributes, which name ItemTemplate, ItemTemplateSellingPrice and
 * ItemTemplateToItemTemplateChildSellingPrice with DownloadChangedEntities.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023042600)]
    [ForceSyncFor("ItemTemplate", EntitySyncTypeEnum.DownloadChangedEntities)]
    [ForceSyncFor("ItemTemplateSellingPrice", EntitySyncTypeEnum.DownloadChangedEntities)]
    [ForceSyncFor("ItemTemplateToItemTemplateChildSellingPrice", EntitySyncTypeEnum.DownloadChangedEntities)]
    public class ForceSyncForItemTemplatesAndSellingPricesAfterSyncErrorFix_2023042600 : DatabaseMigrationBase
    {
        public override void Up()
        {
        }
    }
}
