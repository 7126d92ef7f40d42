
/*
 * Creates the AccountingFormOfPayment table unless it already exists.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020042800)]
    public class AddTableAccountingFormOfPayment_2020042800 : DatabaseMigrationBase
    {
        /// <summary>
        /// Each row holds 36-character Guid references to a centre, a bank account and a payment
        /// type, plus the same sync columns as Storage, with Guid as primary key.
        /// </summary>
        private const string AccountingFormOfPaymentCreateTableScript = "CREATE TABLE \"AccountingFormOfPayment\" (\r\n\"CentreGuid\" varchar(36) ,\r\n\"BankAccountGuid\" varchar(36) ,\r\n\"PaymentTypeGuid\" varchar(36) ,\r\n\"PhSyncDate\" bigint ,\r\n\"CreatedBy\" varchar(36) ,\r\n\"ServerModifiedDate\" bigint ,\r\n\"ModifiedDate\" bigint ,\r\n\"SyncDate\" bigint ,\r\n\"SyncStatus\" integer ,\r\n\"Guid\" varchar(36) primary key not null )";

        public override void Up()
        {
            CreateTableIfNotExists("AccountingFormOfPayment", AccountingFormOfPaymentCreateTableScript);
        }
    }
}
