/*
 * Adds DefaultPaymentTypeForSaleVoucherGuid to Company. It is declared like the other payment type
 * links, as varchar(36) referencing PaymentType(Guid), and existing rows get no value here.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018030200)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    public class CompanyAddColumnDefaultPaymentTypeForSaleVoucherGuid_2018030200 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("Company", "DefaultPaymentTypeForSaleVoucherGuid", "varchar(36) REFERENCES PaymentType(Guid)");
        }
    }
}
