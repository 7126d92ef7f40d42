
/*
 * Adds a float TicketValue column to SaleVoucherPayment when absent, without giving existing rows
 * any value.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020051400)]
    public class AddColumnTicketValueToSaleVoucherPaymentTable_2020051400 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("SaleVoucherPayment", "TicketValue", "float");
        }
    }
}
