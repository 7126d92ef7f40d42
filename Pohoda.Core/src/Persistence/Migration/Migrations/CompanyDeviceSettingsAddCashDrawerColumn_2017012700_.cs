/*
 * Migration 2017012700 adds an integer IsCashDrawerOpened column to CompanyDeviceSettings unless
 * it is already there; existing rows get no value written.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017012700)]
    public class CompanyDeviceSettingsAddCashDrawerColumn_2017012700_ : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(
            tableName: nameof(CompanyDeviceSettings),
            columnName: nameof(CompanyDeviceSettings.IsCashDrawerOpened),
            columnType: SqliteTypes.Integer.ToString());
        }
    }
}
