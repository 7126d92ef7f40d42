/*
 * Migration 2016121900 first deletes CompanyDeviceSettings rows that no Company references, then
 * adds IsEetEnabled and EetRegistrationStartDate to CompanyDeviceSettings. Each new column is
 * filled from the Company row whose DeviceSettingsId equals the settings row's Guid. Because
 * unreferenced rows are already gone, each remaining settings row has at least one Company to copy
 * from. Each column is checked separately, so a column that already exists keeps its values and is
 * not backfilled.
 */
using System;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2016121900)]
    public class CompanyDeviceSettingsAddColumns_2016121900 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The correlated COUNT is 0 for a settings row whose Guid appears in no
            // Company.DeviceSettingsId, and that row is deleted.
            Connection.Execute($"DELETE FROM {nameof(CompanyDeviceSettings)} WHERE (SELECT COUNT({nameof(Company)}.{nameof(Company.Guid)}) FROM {nameof(Company)} WHERE {nameof(Company)}.{nameof(Company.DeviceSettingsId)} = {nameof(CompanyDeviceSettings)}.{nameof(CompanyDeviceSettings.Guid)}) = 0;");

            if (!ContainsColumn(nameof(CompanyDeviceSettings),
                "IsEetEnabled"))
            {
                AddColumn(nameof(CompanyDeviceSettings),
                    "IsEetEnabled",
                    SqliteTypes.Integer.ToString());

                // A scalar subquery yields one value, so when two companies share a settings row,
                // the row gets the value from whichever Company row SQLite returns first.
                Connection.Execute($"UPDATE {nameof(CompanyDeviceSettings)} SET IsEetEnabled = (SELECT {nameof(Company)}.IsEetEnabled FROM {nameof(Company)} WHERE {nameof(Company)}.{nameof(Company.DeviceSettingsId)} = {nameof(CompanyDeviceSettings)}.{nameof(CompanyDeviceSettings.Guid)})");
            }

            if (!ContainsColumn(nameof(CompanyDeviceSettings),
                "EetRegistrationStartDate"))
            {
                AddColumn(nameof(CompanyDeviceSettings),
                    "EetRegistrationStartDate",
                    SqliteTypes.DateTime.ToString());

                Connection.Execute($"UPDATE {nameof(CompanyDeviceSettings)} SET EetRegistrationStartDate = (SELECT {nameof(Company)}.EetRegistrationStartDate FROM {nameof(Company)} WHERE {nameof(Company)}.{nameof(Company.DeviceSettingsId)} = {nameof(CompanyDeviceSettings)}.{nameof(CompanyDeviceSettings.Guid)})");
            }
        }
    }
}
