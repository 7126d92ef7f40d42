/*
 * Adds a bigint EkasaRegistrationStartDate column to Company and, only when the application locale
 * is Slovak, sets it in all existing rows to the tick count held in EkasaRegistrationStartDate.
 */
using System;
using Pohoda.Core.Util;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Add ekasa registration start date column to company table
    /// </summary>
    [DatabaseMigration(version: 2019120900)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class AddEkasaRegistrationStartDateColumnToCompanyTable_2019120900 : DatabaseMigrationBase
    {
        /// <summary>
        /// Stored as DateTime ticks so the value fits the bigint column.
        /// </summary>
        private static readonly long EkasaRegistrationStartDate = new DateTime(2020, 1, 1).Ticks;

        public override void Up()
        {
            if (!ContainsColumn(nameof(Company), nameof(Company.EkasaRegistrationStartDate)))
            {
                AddColumnIfNotExists(nameof(Company), nameof(Company.EkasaRegistrationStartDate), "bigint");

                // Other locales leave the new column null, and the fill happens only on the run
                // that added the column.
                if (ApplicationLocale.IsSlovak)
                {
                    Connection.Execute($"UPDATE {nameof(Company)} SET {nameof(Company.EkasaRegistrationStartDate)} = {EkasaRegistrationStartDate}");
                }
            }
        }
    }
}
