
/*
 * Adds a guid-sized DemandForPaymentGuid column to Invoice when it is missing, and tags Invoice
 * with ForceSyncFor.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020090300)]
    [ForceSyncFor("Invoice")]
    public class InvoiceAddColumnDemandForPaymentGuid_2020090300 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("Invoice", "DemandForPaymentGuid", "varchar(36)");
        }
    }
}
