/*
 * Adds integer IsCustomer and IsSupplier columns to BusinessPartner; every existing partner is set
 * as a customer (1) and not a supplier (0).
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022031500)]
   public class AddColumnsIsCustomerAndIsSupplierToBusinessPartner_2022031500 : DatabaseMigrationBase {

      private const string tableName = "BusinessPartner";
      private const string isCustomerColumnName = "IsCustomer";
      private const string isSupplierColumnName = "IsSupplier";

      public override void Up() {
         if (!ContainsColumn(tableName, isCustomerColumnName)) {

            AddColumn(tableName, isCustomerColumnName, "integer");
            Connection.Execute("UPDATE BusinessPartner SET IsCustomer = 1");
         }

         // This column is guarded apart from IsCustomer, so a table that already has one of the
         // two columns still gets the other one, with its backfill.
         if (!ContainsColumn(tableName, isSupplierColumnName)) {

            AddColumn(tableName, isSupplierColumnName, "integer");
            Connection.Execute("UPDATE BusinessPartner SET IsSupplier = 0");
         }
      }
   }

}
