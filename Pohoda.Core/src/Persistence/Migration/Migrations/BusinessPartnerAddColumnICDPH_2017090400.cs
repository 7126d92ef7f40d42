/*
 * Adds a varchar ICDPH column to the BusinessPartner table when it is missing.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Business partners are resynced to fill ICDPH.
    /// </summary>
    [DatabaseMigration(2017090400)]
    [ForceSyncFor(nameof(BusinessPartner))]
    public class BusinessPartnerAddColumnICDPH_2017090400 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The table and column names come from nameof, so renaming the class or its property
            // changes the SQL names used here.
            AddColumnIfNotExists(
                tableName: nameof(BusinessPartner),
                columnName: nameof(BusinessPartner.ICDPH),
                columnType: SqliteTypes.Varchar.ToString()
                );
        }
    }
}
