/*
 * Adds four purchase-price columns to ItemTemplate, each under its own ContainsColumn check, and
 * backfills existing rows: the two float price columns get 0 and the two integer VAT columns get
 * 1. Because each column is guarded on its own, a partly migrated table receives only the columns
 * it lacks, and values already present are not overwritten.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022053000)]
   public class AddColumnsForPurchasePriceToItemTemplateTable_2022053000 : DatabaseMigrationBase {

      private const string itemTemplateTableName = "ItemTemplate";
      private const string PurchasePriceColumnName = "PurchasePrice";
      private const string PurchasePayVatColumnName = "PurchasePayVat";
      private const string PurchaseRateVatColumnName = "PurchaseRateVat";
      private const string WeightedPurchasePriceColumnName = "WeightedPurchasePrice";

      public override void Up() {

         if (!ContainsColumn(itemTemplateTableName, PurchasePriceColumnName)) {
            AddColumn(itemTemplateTableName, PurchasePriceColumnName, "float");
            // The UPDATE has no WHERE clause, so every item template already in the table gets 0
            // in the freshly added column.
            Connection.Execute($"UPDATE ItemTemplate SET PurchasePrice = 0");
         }

         if (!ContainsColumn(itemTemplateTableName, PurchasePayVatColumnName)) {
            AddColumn(itemTemplateTableName, PurchasePayVatColumnName, "integer");
            Connection.Execute($"UPDATE ItemTemplate SET PurchasePayVat = 1");
         }

         if (!ContainsColumn(itemTemplateTableName, PurchaseRateVatColumnName)) {
            AddColumn(itemTemplateTableName, PurchaseRateVatColumnName, "integer");
            Connection.Execute($"UPDATE ItemTemplate SET PurchaseRateVat = 1");
         }

         if (!ContainsColumn(itemTemplateTableName, WeightedPurchasePriceColumnName)) {
            AddColumn(itemTemplateTableName, WeightedPurchasePriceColumnName, "float");
            Connection.Execute($"UPDATE ItemTemplate SET WeightedPurchasePrice = 0");
         }
      }
   }

}
