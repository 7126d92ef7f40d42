/*
 * Moves eKasa printer settings in CompanyDeviceSettings into new dedicated columns. Each new
 * column is added and then filled from its generic counterpart, and the generic value is reset.
 * This happens only for rows whose SelectedPrinterMacAddress holds one of two fixed marker
 * strings. The IsAutomaticEkasaPrintAllowed copy uses its own helper because its source column is
 * not reset.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022010700)]
   public class AddEkasaPrinterColumnsToCompanyDeviceSettingsTable_2022010700 : DatabaseMigrationBase {

      private const string tableName = "CompanyDeviceSettings";
      private const string selectedEkasaPrinterNameColumnName = "SelectedEkasaPrinterName";
      private const string selectedEkasaPrinterMacAddressColumnName = "SelectedEkasaPrinterMacAddress";
      private const string selectedEkasaPrinterIpColumnName = "SelectedEkasaPrinterIp";
      private const string selectedEkasaPrinterTcpPortColumnName = "SelectedEkasaPrinterTcpPort";
      private const string isAutomaticEkasaPrintAllowedColumnName = "IsAutomaticEkasaPrintAllowed";

      public override void Up() {
         if (!ContainsColumn(tableName, selectedEkasaPrinterNameColumnName)) {

            AddColumn(tableName, selectedEkasaPrinterNameColumnName, "varchar");
            UpdateColumn("SelectedPrinterName", selectedEkasaPrinterNameColumnName, "''");
         }

         if (!ContainsColumn(tableName, selectedEkasaPrinterIpColumnName)) {

            AddColumn(tableName, selectedEkasaPrinterIpColumnName, "varchar");
            UpdateColumn("SelectedPrinterIp", selectedEkasaPrinterIpColumnName, "''");
         }

         if (!ContainsColumn(tableName, selectedEkasaPrinterTcpPortColumnName)) {

            AddColumn(tableName, selectedEkasaPrinterTcpPortColumnName, "integer");
            UpdateColumn("SelectedPrinterTcpPort", selectedEkasaPrinterTcpPortColumnName, "0");
         }

         if (!ContainsColumn(tableName, isAutomaticEkasaPrintAllowedColumnName)) {

            AddColumn(tableName, isAutomaticEkasaPrintAllowedColumnName, "integer");
            UpdateIsAutomaticPrintAllowedColumn();
         }

         // The MAC-address step runs last because every helper filters on
         // SelectedPrinterMacAddress, and this step clears that column; if it ran earlier, the
         // later copies would match no rows.
         if (!ContainsColumn(tableName, selectedEkasaPrinterMacAddressColumnName)) {

            AddColumn(tableName, selectedEkasaPrinterMacAddressColumnName, "varchar");
            UpdateColumn("SelectedPrinterMacAddress", selectedEkasaPrinterMacAddressColumnName, "''");
         }
      }

      /// <summary>
      /// newValueForSourceColumn is pasted into the SQL as raw text, so string values must carry
      /// their own quotes, as in "''", while numbers such as "0" are passed bare.
      /// </summary>
      private void UpdateColumn(string sourceColumnName, string destinationColumnName, string newValueForSourceColumn) {

         // Within one UPDATE, the WHERE clause and the right-hand sides read the old row values,
         // so SelectedPrinterMacAddress can be copied and reset in the same statement.
         string updateColumnSql =
            $"UPDATE CompanyDeviceSettings SET {destinationColumnName} = {sourceColumnName}, {sourceColumnName} = {newValueForSourceColumn} WHERE SelectedPrinterMacAddress = 'EkasaA8MacAddress' OR SelectedPrinterMacAddress = 'EkasaVx675MacAddress';";

         Connection.Execute(updateColumnSql);
      }

      private void UpdateIsAutomaticPrintAllowedColumn() {

         string updateColumnSql =
            $"UPDATE CompanyDeviceSettings SET {isAutomaticEkasaPrintAllowedColumnName} = IsAutomaticPrintAllowed WHERE SelectedPrinterMacAddress = 'EkasaA8MacAddress' OR SelectedPrinterMacAddress = 'EkasaVx675MacAddress';";

         Connection.Execute(updateColumnSql);
      }
   }

}
