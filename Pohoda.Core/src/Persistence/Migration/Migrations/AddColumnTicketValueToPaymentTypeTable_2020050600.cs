
/*
 * Adds a float TicketValue column to PaymentType if it is missing; the ForceSyncFor attributes
 * mark GeneralPaymentType and PaymentType for a forced sync of kind DownloadChangedEntities.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020050600)]
    [ForceSyncFor("GeneralPaymentType", EntitySyncTypeEnum.DownloadChangedEntities)]
    [ForceSyncFor("PaymentType", EntitySyncTypeEnum.DownloadChangedEntities)]
    public class AddColumnTicketValueToPaymentTypeTable_2020050600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("PaymentType", "TicketValue", "float");
        }
    }
}
