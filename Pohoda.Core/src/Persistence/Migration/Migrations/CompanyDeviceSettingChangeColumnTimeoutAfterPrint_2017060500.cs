/*
 * Migration 2017060500 scales every TimeoutAfterPrint value in CompanyDeviceSettings by 1000 in
 * one UPDATE with no guard, so 5 becomes 5000 and each further run scales it again.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017060500)]
    public class CompanyDeviceSettingChangeColumnTimeoutAfterPrint_2017060500 : DatabaseMigrationBase
    {
        public override void Up()
        {
            Connection.Execute($"UPDATE {nameof(CompanyDeviceSettings)} SET {nameof(CompanyDeviceSettings.TimeoutAfterPrint)} = {nameof(CompanyDeviceSettings.TimeoutAfterPrint)} * 1000");
        }
    }
}
