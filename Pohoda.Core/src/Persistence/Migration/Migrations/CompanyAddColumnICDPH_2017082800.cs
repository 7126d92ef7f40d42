/*
 * Migration 2017082800 adds a varchar ICDPH column to the Company table unless it already exists,
 * and is tagged for a CompanySettings common-data sync.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017082800)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class CompanyAddColumnICDPH_2017082800 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(
                tableName: nameof(Company),
                columnName: nameof(Company.ICDPH),
                columnType: SqliteTypes.Varchar.ToString()
                );
        }
    }
}
