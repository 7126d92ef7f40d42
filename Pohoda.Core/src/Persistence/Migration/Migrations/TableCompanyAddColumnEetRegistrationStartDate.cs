/*
 * Migration 2016111500 adds a datetime EetRegistrationStartDate column to Company unless present,
 * and is tagged for a CompanySettings common-data sync.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2016111500)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class TableCompanyAddColumnEetRegistrationStartDate : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(
                tableName: nameof(Company),
                columnName: "EetRegistrationStartDate",
                columnType: SqliteTypes.DateTime.ToString());
        }
    }
}
