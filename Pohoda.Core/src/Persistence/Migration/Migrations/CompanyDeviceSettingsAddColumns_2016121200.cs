/*
 * Migration 2016121200 adds two integer columns to CompanyDeviceSettings. IsPaperCut is added with
 * no backfill, while NumberOfAppendedEmptyLines gets an explicit check so its backfill runs only
 * together with its creation.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2016121200)]
    public class CompanyDeviceSettingsAddColumns_2016121200 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // If the column already exists, the UPDATE is skipped too, so values set since the
            // first run are never overwritten with 2.
            if (!ContainsColumn(nameof(CompanyDeviceSettings),
                nameof(CompanyDeviceSettings.NumberOfAppendedEmptyLines)))
            {
                AddColumn(nameof(CompanyDeviceSettings),
                    nameof(CompanyDeviceSettings.NumberOfAppendedEmptyLines),
                    SqliteTypes.Integer.ToString());

                // Every existing row, whatever its company, starts with 2 appended empty lines.
                Connection.Execute($"UPDATE {nameof(CompanyDeviceSettings)} SET {nameof(CompanyDeviceSettings.NumberOfAppendedEmptyLines)} = 2;");
            }

            AddColumnIfNotExists(
                tableName: nameof(CompanyDeviceSettings),
                columnName: nameof(CompanyDeviceSettings.IsPaperCut),
                columnType: SqliteTypes.Integer.ToString());
        }
    }
}
