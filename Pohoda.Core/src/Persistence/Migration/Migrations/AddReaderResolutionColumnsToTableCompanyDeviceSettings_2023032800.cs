/*
 * Adds three integer columns for camera scanner resolution to CompanyDeviceSettings and backfills
 * existing rows: the automatic-choice flag gets 1, width and height get 0. Each column is checked
 * and filled on its own, so a table that already has some of them gets only the ones it lacks.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023032800)]
    internal class AddReaderResolutionColumnsToTableCompanyDeviceSettings_2023032800 : DatabaseMigrationBase
    {
        private const string tableName = "CompanyDeviceSettings";
        private const string shouldAutomaticallyChooseCameraScannerResolution = "ShouldAutomaticallyChooseCameraScannerResolution";
        private const string cameraScannerResolutionWidth = "CameraScannerResolutionWidth";
        private const string cameraScannerResolutionHeight = "CameraScannerResolutionHeight";

        public override void Up()
        {
            if (!ContainsColumn(tableName, shouldAutomaticallyChooseCameraScannerResolution))
            {
                AddColumn(tableName, shouldAutomaticallyChooseCameraScannerResolution, "integer");
                // The value is written as the quoted literal '1' into an integer column; the
                // UPDATE has no WHERE clause, so every device settings row gets the same value,
                // and the same holds for the '0' writes below.
                Connection.Execute("UPDATE CompanyDeviceSettings SET ShouldAutomaticallyChooseCameraScannerResolution = '1'");
            }

            if (!ContainsColumn(tableName, cameraScannerResolutionWidth))
            {
                AddColumn(tableName, cameraScannerResolutionWidth, "integer");
                Connection.Execute("UPDATE CompanyDeviceSettings SET CameraScannerResolutionWidth = '0'");
            }

            if (!ContainsColumn(tableName, cameraScannerResolutionHeight))
            {
                AddColumn(tableName, cameraScannerResolutionHeight, "integer");
                Connection.Execute("UPDATE CompanyDeviceSettings SET CameraScannerResolutionHeight = '0'");
            }
        }
    }
}
