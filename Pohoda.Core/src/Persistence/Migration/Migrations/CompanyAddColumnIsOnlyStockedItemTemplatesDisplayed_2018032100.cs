/*
 * Adds an integer IsOnlyStockedItemTemplatesDisplayed column to Company via AddColumnIfNotExists
 * with no backfill. Existing rows gain the column but no value.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018032100)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class CompanyAddColumnIsOnlyStockedItemTemplatesDisplayed_2018032100 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("Company", "IsOnlyStockedItemTemplatesDisplayed", "integer");
        }
    }
}
