/*
 * Adds five integer columns to the CompanyDeviceSettings table and fills each new column with a
 * starting value for rows already present. The three flag columns in the list get 1,
 * IsTorchAutomatic gets 0 and ContinuousScanningInterval gets 2000. Each fill runs only in the
 * branch that just created its column, so a repeated Up leaves stored values alone.
 */
using System.Collections.Generic;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Add camera scanner columns
    /// </summary>
    [DatabaseMigration(version: 2020031600)]
    public class AddCameraScannerColumns_2020031600 : DatabaseMigrationBase
    {
        /// <summary>
        /// These three columns share the same type and the same fill value of 1, so one loop
        /// handles all of them.
        /// </summary>
        private static readonly List<string> allowedCameraSettings = new List<string>()    
        {
            nameof(CompanyDeviceSettings.IsCameraScannerAllowed),
            nameof(CompanyDeviceSettings.IsContinuousScanningActive),
            nameof(CompanyDeviceSettings.IsScanningSoundAllowed)
        };

        private const string deviceSettingsTableName = nameof(CompanyDeviceSettings);
        
        public override void Up()
        {
            foreach (var columnName in allowedCameraSettings)
            {
                if (!ContainsColumn(deviceSettingsTableName, columnName))
                {
                    AddColumn(deviceSettingsTableName, columnName, "integer");
                
                    // Runs right after AddColumn because a new column holds null in existing rows;
                    // the interpolated {1} renders as the literal 1.
                    Connection.Execute($"UPDATE {deviceSettingsTableName} SET {columnName} = {1}");
                }
            }

            if (!ContainsColumn(deviceSettingsTableName, nameof(CompanyDeviceSettings.IsTorchAutomatic)))
            {
                AddColumn(deviceSettingsTableName, nameof(CompanyDeviceSettings.IsTorchAutomatic), "integer");
                
                Connection.Execute($"UPDATE {deviceSettingsTableName} SET {nameof(CompanyDeviceSettings.IsTorchAutomatic)} = 0");
            }

            if (!ContainsColumn(deviceSettingsTableName, nameof(CompanyDeviceSettings.ContinuousScanningInterval)))
            {
                AddColumn(deviceSettingsTableName, nameof(CompanyDeviceSettings.ContinuousScanningInterval), "integer");
                
                Connection.Execute($"UPDATE {deviceSettingsTableName} SET {nameof(CompanyDeviceSettings.ContinuousScanningInterval)} = 2000");
            }
        }
    }
}
