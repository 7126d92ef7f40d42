/*
 * Renames the InvoiceNumericalSerie table to IssuedInvoiceNumericalSerie with one unconditional
 * ALTER TABLE statement, so existing rows stay in place under the new name.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022072800)]
   public class RenameTableInvoiceNumericalSerie_2022072800 : DatabaseMigrationBase {

      private const string TableNameOld = "InvoiceNumericalSerie";
      private const string TableNameNew = "IssuedInvoiceNumericalSerie";

      public override void Up() {
         var renameTableSql = $"ALTER TABLE InvoiceNumericalSerie RENAME TO IssuedInvoiceNumericalSerie";
         Connection.Execute(renameTableSql);
      }
   }

}
