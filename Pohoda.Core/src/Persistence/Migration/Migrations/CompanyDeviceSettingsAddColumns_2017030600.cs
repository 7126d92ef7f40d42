/*
 * Adds the selected printer's IP as varchar and its TCP port as integer to CompanyDeviceSettings,
 * each skipped when already present. The names follow the model through nameof.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017030600)]
    public class CompanyDeviceSettingsAddColumns_2017030600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.SelectedPrinterIp), SqliteTypes.Varchar.ToString());
            AddColumnIfNotExists(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.SelectedPrinterTcpPort), SqliteTypes.Integer.ToString());
        }
    }
}
