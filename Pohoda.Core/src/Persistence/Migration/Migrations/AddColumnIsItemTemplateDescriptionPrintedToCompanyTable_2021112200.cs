/*
 * Adds an integer IsItemTemplateDescriptionPrinted column to Company and sets it to 1 on every
 * existing row.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2021112200)]
   public class AddColumnIsItemTemplateDescriptionPrintedToCompanyTable_2021112200 : DatabaseMigrationBase {

      private const string companyTableName = "Company";
      private const string isItemTemplateDescriptionPrintedColumnName = "IsItemTemplateDescriptionPrinted";

      public override void Up() {
         // This check guards both the add and the UPDATE, so a rerun does not fail on a duplicate
         // column and does not overwrite values changed after the first run.
         if (!ContainsColumn(companyTableName, isItemTemplateDescriptionPrintedColumnName)) {

            AddColumn(companyTableName, isItemTemplateDescriptionPrintedColumnName, "integer");
            Connection.Execute("UPDATE Company SET IsItemTemplateDescriptionPrinted = 1");
         }
      }
   }

}
