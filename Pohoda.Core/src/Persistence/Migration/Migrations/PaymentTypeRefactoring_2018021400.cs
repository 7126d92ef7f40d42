/*
 * Moves the existing PaymentType table aside as GeneralPaymentType and creates a new PaymentType
 * table. It then adds columns referencing the new table to Company, Invoice, AdvanceInvoice and
 * SaleVoucher.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018021400)]
    public class PaymentTypeRefactoring_2018021400 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The renamed table marks a finished run. Once GeneralPaymentType exists the whole
            // migration is skipped, which is why the later plain AddColumn calls have no existence
            // checks.
            if (ExistsTable("GeneralPaymentType"))
            {
                return;
            }

            // The rename must come before CREATE TABLE, because the new table reuses the name
            // PaymentType.
            Connection.Execute("ALTER TABLE PaymentType RENAME TO GeneralPaymentType");

            Connection.Execute(
                "CREATE TABLE PaymentType(" +
                    "Guid varchar(36) PRIMARY KEY NOT NULL, " +
                    "Name varchar, " +
                    "Description varchar, " +
                    "GeneralPaymentTypeCode varchar, " +
                    "IsUsedInSaleVoucher integer, " +
                    "IsUsedInOtherAgendas integer, " +
                    "IsIncludedInEet integer, " +
                    "IsDefault integer, " +
                    "PhSyncDate datetime, " +
                    "ServerModifiedDate datetime, " +
                    "ModifiedDate datetime, " +
                    "SyncStatus integer)");

            AddColumn("Company", "DefaultPaymentTypeGuid", "varchar(36) REFERENCES PaymentType(Guid)");
            AddColumn("Invoice", "PaymentTypeGuid", "varchar(36) REFERENCES PaymentType(Guid)");
            AddColumn("AdvanceInvoice", "PaymentTypeGuid", "varchar(36) REFERENCES PaymentType(Guid)");
            AddColumn("SaleVoucher", "PaymentTypeGuid", "varchar(36) REFERENCES PaymentType(Guid)");
        }
    }
}
