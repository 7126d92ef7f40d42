/*
 * Adds RefundDocumentType to SaleVoucher and RefundedDocumentItemGuid to SaleVoucherItem; only the
 * first is backfilled, with 0 set on every existing voucher.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022063000)]
   public class AddRefundSupportToSaleVoucherTables_2022063000 : DatabaseMigrationBase {

      private const string SaleVoucherTableName = "SaleVoucher";
      private const string SaleVoucherItemTableName = "SaleVoucherItem";
      private const string RefundDocumentTypeColumnName = "RefundDocumentType";
      private const string RefundedDocumentItemGuidColumnName = "RefundedDocumentItemGuid";

      public override void Up() {

         if (!ContainsColumn(SaleVoucherTableName, RefundDocumentTypeColumnName)) {
            AddColumn(SaleVoucherTableName, RefundDocumentTypeColumnName, "integer");
            Connection.Execute($"UPDATE SaleVoucher SET RefundDocumentType = 0");
         }

         // This column is added without a backfill and guarded on its own, so it is added even
         // when RefundDocumentType already existed.
         AddColumnIfNotExists(SaleVoucherItemTableName, RefundedDocumentItemGuidColumnName, "varchar(36)");
      }
   }

}
