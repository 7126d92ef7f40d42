/*
 * Database schema migration 2019012200 adds three lookup tables: Activity, Centre and
 * Establishment. It also links centre and activity to business partners, to user defaults, and to
 * each document header table and its item table. Up first creates the three tables from the
 * constant DDL strings, then adds a pair of varchar(36) guid columns to each listed table. Every
 * table that Up touches is also named in a ForceSyncFor attribute on the class. All three new
 * tables end with the same bookkeeping columns: PhSyncDate, CreatedBy, ServerModifiedDate,
 * ModifiedDate, SyncDate, SyncStatus and a Guid primary key.
 */
using Velsara.Common.Migration;
using System;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Invoice is listed here together with InvoiceItem.
    /// </summary>
    [DatabaseMigration(2019012200)]
    [ForceSyncFor("Activity")]
    [ForceSyncFor("Centre")]
    [ForceSyncFor("Establishment")]
    [ForceSyncFor("UserInfo")]
    [ForceSyncFor("BusinessPartner")]
    [ForceSyncFor("Invoice")]
    [ForceSyncFor("InvoiceItem")]
    [ForceSyncFor("AdvanceInvoice")]
    [ForceSyncFor("AdvanceInvoiceItem")]
    [ForceSyncFor("ReceivedOrder")]
    [ForceSyncFor("ReceivedOrderItem")]
    [ForceSyncFor("SaleVoucher")]
    [ForceSyncFor("SaleVoucherItem")]
    [ForceSyncFor("CashTransaction")]
    [ForceSyncFor("CashTransactionItem")]
    public class CreateTablesActivityEstablishmentCentre_2019012200 : DatabaseMigrationBase
    {
        /// <summary>
        /// Activity has only Code, Name and Note besides the shared sync columns. Guid is
        /// varchar(36), the length of a hyphenated GUID string, and is the only NOT NULL column, so
        /// every other field may be absent. The \r\n breaks only lay out the statement text.
        /// </summary>
        const string ActivityCreateTableScript =
"CREATE TABLE \"Activity\" (\r\n\"Code\" varchar ,\r\n\"Name\" varchar ,\r\n\"Note\" varchar ,\r\n\"PhSyncDate\" bigint ,\r\n\"CreatedBy\" varchar(36) ,\r\n\"ServerModifiedDate\" bigint ,\r\n\"ModifiedDate\" bigint ,\r\n\"SyncDate\" bigint ,\r\n\"SyncStatus\" integer ,\r\n\"Guid\" varchar(36) primary key not null )";

        /// <summary>
        /// EstablishmentGuid is meant to hold an Establishment Guid. The script declares no foreign
        /// key, so the database does not check that the referenced row exists.
        /// </summary>
        const string CentreCreateTableScript =
"CREATE TABLE \"Centre\" (\r\n\"Code\" varchar ,\r\n\"Name\" varchar ,\r\n\"EstablishmentGuid\" varchar(36) ,\r\n\"Note\" varchar ,\r\n\"PhSyncDate\" bigint ,\r\n\"CreatedBy\" varchar(36) ,\r\n\"ServerModifiedDate\" bigint ,\r\n\"ModifiedDate\" bigint ,\r\n\"SyncDate\" bigint ,\r\n\"SyncStatus\" integer ,\r\n\"Guid\" varchar(36) primary key not null )";

        /// <summary>
        /// The address and contact fields are plain unbounded varchar with no constraints.
        /// </summary>
        const string EstablishmentCreateTableScript =
"CREATE TABLE \"Establishment\" (\r\n\"Code\" varchar ,\r\n\"Name\" varchar ,\r\n\"Street\" varchar ,\r\n\"ZIP\" varchar ,\r\n\"City\" varchar ,\r\n\"Email\" varchar ,\r\n\"Phone\" varchar ,\r\n\"MobilePhone\" varchar ,\r\n\"Fax\" varchar ,\r\n\"Note\" varchar ,\r\n\"PhSyncDate\" bigint ,\r\n\"CreatedBy\" varchar(36) ,\r\n\"ServerModifiedDate\" bigint ,\r\n\"ModifiedDate\" bigint ,\r\n\"SyncDate\" bigint ,\r\n\"SyncStatus\" integer ,\r\n\"Guid\" varchar(36) primary key not null )";

        public override void Up()
        {
            // All three tables carry CreatedBy from the start, matching the column that an earlier
            // migration added to other synced tables.
            CreateTableIfNotExists("Activity", ActivityCreateTableScript);
            // Centre is created before Establishment even though it refers to it. This order works
            // because no constraint ties the two tables together.
            CreateTableIfNotExists("Centre", CentreCreateTableScript);
            CreateTableIfNotExists("Establishment", EstablishmentCreateTableScript);

            // Existing rows get NULL in these new link columns, meaning no centre or activity is
            // assigned.
            AddColumnIfNotExists("BusinessPartner", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("BusinessPartner", "ActivityGuid", "varchar(36)");

            // UserInfo gets Default-prefixed names instead of the CentreGuid and ActivityGuid pair
            // used by the other tables.
            AddColumnIfNotExists("UserInfo", "DefaultCentreGuid", "varchar(36)");
            AddColumnIfNotExists("UserInfo", "DefaultActivityGuid", "varchar(36)");

            // Each document table and its item table both receive the pair. This lets an item row
            // store a centre or activity separately from its header.
            AddColumnIfNotExists("Invoice", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("Invoice", "ActivityGuid", "varchar(36)");
            AddColumnIfNotExists("InvoiceItem", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("InvoiceItem", "ActivityGuid", "varchar(36)");

            AddColumnIfNotExists("AdvanceInvoice", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("AdvanceInvoice", "ActivityGuid", "varchar(36)");
            AddColumnIfNotExists("AdvanceInvoiceItem", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("AdvanceInvoiceItem", "ActivityGuid", "varchar(36)");

            AddColumnIfNotExists("ReceivedOrder", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("ReceivedOrder", "ActivityGuid", "varchar(36)");
            AddColumnIfNotExists("ReceivedOrderItem", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("ReceivedOrderItem", "ActivityGuid", "varchar(36)");

            AddColumnIfNotExists("SaleVoucher", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("SaleVoucher", "ActivityGuid", "varchar(36)");
            AddColumnIfNotExists("SaleVoucherItem", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("SaleVoucherItem", "ActivityGuid", "varchar(36)");

            AddColumnIfNotExists("CashTransaction", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("CashTransaction", "ActivityGuid", "varchar(36)");
            AddColumnIfNotExists("CashTransactionItem", "CentreGuid", "varchar(36)");
            AddColumnIfNotExists("CashTransactionItem", "ActivityGuid", "varchar(36)");
        }
    }
}
