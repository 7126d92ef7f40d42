/*
 * Adds InvoiceType and CorrectedDocumentGuid columns to Invoice; every existing invoice is marked
 * as InvoiceTypeEnum.IssuedInvoice, and the new GUID column gets an index.
 */
using Velsara.Common.Migration;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022063001)]
   public class AddColumnsForCorrectiveTaxDocumentToInvoiceTable_2022063001 : DatabaseMigrationBase {

      private const string InvoiceTableName = "Invoice";
      private const string InvoiceTypeColumnName = "InvoiceType";
      private const string CorrectedDocumentGuidColumnName = "CorrectedDocumentGuid";

      public override void Up() {

         if (!ContainsColumn(InvoiceTableName, InvoiceTypeColumnName)) {
            AddColumn(InvoiceTableName, InvoiceTypeColumnName, "integer");

            this.Connection.Execute($"UPDATE {InvoiceTableName} SET {InvoiceTypeColumnName} = {((int)InvoiceTypeEnum.IssuedInvoice)}");
         }

         if (!ContainsColumn(InvoiceTableName, CorrectedDocumentGuidColumnName)) {
            AddColumn(InvoiceTableName, CorrectedDocumentGuidColumnName, "varchar(36)");
            // The index is created only in the same run that adds the column; if
            // CorrectedDocumentGuid already exists, this whole block is skipped, index included.
            CreateIndexIfNotExists(InvoiceTableName, CorrectedDocumentGuidColumnName);
         }
      }
   }

}
