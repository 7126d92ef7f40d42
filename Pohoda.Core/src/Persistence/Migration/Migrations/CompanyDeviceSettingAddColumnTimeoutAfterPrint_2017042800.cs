/*
 * Adds an integer TimeoutAfterPrint column to CompanyDeviceSettings and sets it to 1 on the rows
 * already there.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017042800)]
    public class CompanyDeviceSettingAddColumnTimeoutAfterPrint_2017042800 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The initial value of 1 is written only when the column is created.
            if (!ContainsColumn(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.TimeoutAfterPrint)))
            {
                AddColumn(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.TimeoutAfterPrint), SqliteTypes.Integer.ToString());
                // The UPDATE has no WHERE clause, so every row present when the column is created
                // gets 1, not only the NULL ones.
                Connection.Execute($"UPDATE {nameof(CompanyDeviceSettings)} SET {nameof(CompanyDeviceSettings.TimeoutAfterPrint)} = 1");
            }
        }
    }
}
