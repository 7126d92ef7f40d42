
/*
 * Adds a guid-sized DemandForPaymentGuid column to AdvanceInvoice when it is missing, and tags
 * AdvanceInvoice with ForceSyncFor.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020091400)]
    [ForceSyncFor("AdvanceInvoice")]
    public class AdvanceInvoiceAddColumnDemandForPaymentGuid_2020091400 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("AdvanceInvoice", "DemandForPaymentGuid", "varchar(36)");
        }
    }
}
