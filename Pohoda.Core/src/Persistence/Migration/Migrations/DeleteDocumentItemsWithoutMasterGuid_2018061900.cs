/*
 * Indexes MasterGuid on the four document item tables, then removes item rows whose MasterGuid is
 * NULL or the empty GUID text. The count removed from each table is logged. The private helper
 * checks the table first, so a missing table is logged and skipped instead of stopping the run.
 */
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Velsara.Common.Migration;
using System;
using Pohoda.Core.Logging;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018061900)]
    public class DeleteDocumentItemsWithoutMasterGuid_2018061900 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The indexes are built before the deletes run, and every delete filters on
            // MasterGuid.
            CreateIndex("InvoiceItem", "MasterGuid");
            CreateIndex(nameof(AdvanceInvoiceItem), nameof(AdvanceInvoiceItem.MasterGuid));
            CreateIndex(nameof(CashTransactionItem), nameof(CashTransactionItem.MasterGuid));
            CreateIndex(nameof(SaleVoucherItem), nameof(SaleVoucherItem.MasterGuid));
            DeleteDocumentItemsWithoutMasterGuid("InvoiceItem");
            DeleteDocumentItemsWithoutMasterGuid(nameof(AdvanceInvoiceItem));
            DeleteDocumentItemsWithoutMasterGuid(nameof(CashTransactionItem));
            DeleteDocumentItemsWithoutMasterGuid(nameof(SaleVoucherItem));
        }

        private void DeleteDocumentItemsWithoutMasterGuid(string tableName)
        {
            if (!ExistsTable(tableName))
            {
                var tableNotFoundMessage = $"Attempt to delete document items with empty MasterGuid from a nonexistent table: {tableName}";
                LogProvider.ErrorLog.LogError(LoggedError.Create(tableNotFoundMessage, $"{GetType().Name}.{nameof(DeleteDocumentItemsWithoutMasterGuid)}"));
                return;
            }

            // Two spellings of a missing parent are matched: SQL NULL, and Guid.Empty formatted
            // with D as hyphenated text. The returned count drives the log entry below; for
            // example, three such InvoiceItem rows produce one entry reporting count 3.
            var numberOfDeletedItems = DeleteRecords(tableName,
                $"Delete from {tableName} where {nameof(DocumentItem.MasterGuid)} is null or {nameof(DocumentItem.MasterGuid)} == '{Guid.Empty:D}'");
            // A count of zero or less writes no entry, so only tables that actually lost rows are
            // reported.
            if (numberOfDeletedItems <= 0)
            {
                return;
            }
            var logMessage = $"Document items with empty MasterGuid were deleted during migration. Table name: {tableName}, count: {numberOfDeletedItems}";
            LogProvider.ErrorLog.LogError(LoggedError.Create(logMessage, $"{GetType().Name}.{nameof(DeleteDocumentItemsWithoutMasterGuid)}"));
        }
    }
}
