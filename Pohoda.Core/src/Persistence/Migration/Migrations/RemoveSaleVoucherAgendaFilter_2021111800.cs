/*
 * Deletes every AgendaFilter row whose AgendaType equals SaleVoucherType, the constant 4 defined
 * below; filters of all other agenda types are kept.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2021111800)]
   public class RemoveSaleVoucherAgendaFilter_2021111800 : DatabaseMigrationBase {

      private const string TableName = "AgendaFilter";
      private const string ColumnName = "AgendaType";
      private const int SaleVoucherType = 4;

      public override void Up() {
         var sql = $"DELETE FROM {TableName} WHERE {ColumnName} = {SaleVoucherType}";
         Connection.Execute(sql);
      }
   }

}
