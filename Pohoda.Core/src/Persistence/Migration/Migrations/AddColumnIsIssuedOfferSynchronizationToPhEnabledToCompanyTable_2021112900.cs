/*
 * Adds an integer IsIssuedOfferSynchronizationToPhEnabled column to Company through
 * AddColumnIfNotExists; no UPDATE follows, so existing company rows get no backfilled value from
 * this migration.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2021112900)]
   public class AddColumnIsIssuedOfferSynchronizationToPhEnabledToCompanyTable_2021112900 : DatabaseMigrationBase {

      private const string companyTableName = "Company";
      private const string isIssuedOfferSynchronizationToPhEnabledColumnName = "IsIssuedOfferSynchronizationToPhEnabled";

      public override void Up() {
         AddColumnIfNotExists(companyTableName, isIssuedOfferSynchronizationToPhEnabledColumnName, "integer");
      }
   }

}
