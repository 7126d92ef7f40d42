/*
 * Adds PaymentTypeGuid to BusinessPartner as a varchar(36) declared as a reference to the Guid key
 * of the PaymentType table.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018031500)]
    [ForceSyncFor("BusinessPartner")]
    public class BusinessPartnerAddPaymentTypeGuidColumn_2018031500 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("BusinessPartner", "PaymentTypeGuid", "varchar(36) REFERENCES PaymentType(Guid)");
        }
    }
}
