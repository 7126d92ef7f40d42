/*
 * Adds an integer IsDocumentItemsGroupingAllowed column to Company via AddColumnIfNotExists.
 * Unlike the Company flags that are backfilled with 1, this one gets no value.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018032200)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class CompanyAddColumnIsDocumentItemsGroupingAllowed_2018032200 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("Company", "IsDocumentItemsGroupingAllowed", "integer");
        }
    }
}
