/*
 * Adds six payment-terminal columns to CompanyDeviceSettings, each only if missing.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020042300)]
    public class CompanyDeviceSettingsAddColumnsForPaymentTerminal_2020042300 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Table and column names come from nameof on the CompanyDeviceSettings model, so
            // renaming the class or a property changes what is created, while the SQL type strings
            // are written separately and not derived from the property types.
            AddColumnIfNotExists(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.IsPaymentTerminalUsed), "integer");
            AddColumnIfNotExists(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.PaymentTerminalType), "integer");
            AddColumnIfNotExists(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.PaymentTerminalId), "varchar");
            AddColumnIfNotExists(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.PaymentTerminalIpAddress), "varchar");
            AddColumnIfNotExists(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.PaymentTerminalPort), "integer");
            AddColumnIfNotExists(nameof(CompanyDeviceSettings), nameof(CompanyDeviceSettings.IsPaymentConfirmationRequired), "integer");
        }
    }
}
