/*
 * Adds a nullable integer PaymentTerminalType column to BankAccount with no fill, so existing
 * accounts hold null; AddColumnIfNotExists makes repeated runs do nothing.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Bank account add column payment terminal type
    /// </summary>
    [DatabaseMigration(version: 2019100200)]
    [ForceSyncFor(nameof(BankAccount), EntitySyncTypeEnum.DownloadChangedEntities)]
    public class BankAccountAddColumnPaymentTerminalType_2019100200 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(nameof(BankAccount), nameof(BankAccount.PaymentTerminalType), "integer");
        }
    }
}
