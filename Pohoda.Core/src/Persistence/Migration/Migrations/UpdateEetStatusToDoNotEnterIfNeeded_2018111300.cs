/*
 * Changes EetStatus from DoNotSend to DoNotEnter on unsynced documents in four tables. A document
 * qualifies when its total is zero or, except in CashTransaction, when its payment type has
 * IsIncludedInEet equal to 0.
 */
using Velsara.Common.Migration;
using System;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018111300)]
    public class UpdateEetStatusToDoNotEnterIfNeeded_2018111300 : DatabaseMigrationBase
    {
        const int DocumentEetStatusEnumDoNotEnter = 7;
        const int DocumentEetStatusEnumDoNotSend = 0;

        public override void Up()
        {
            UpdateEetStatusToDoNotEnterIfNeeded("Invoice", true);
            UpdateEetStatusToDoNotEnterIfNeeded("AdvanceInvoice", true);
            UpdateEetStatusToDoNotEnterIfNeeded("CashTransaction", false);
            UpdateEetStatusToDoNotEnterIfNeeded("SaleVoucher", true);
        }

        private void UpdateEetStatusToDoNotEnterIfNeeded(string tableName, bool usePaymentTypeCheck)
        {
            // A missing table is logged and skipped, so the other tables still get updated.
            if (!ExistsTable(tableName))
            {
                var message = "Attempt to update Eet status on document from a nonexistent table: " + tableName;
                LogProvider.ErrorLog.LogError(LoggedError.Create(
                    message,
                    nameof(UpdateEetStatusToDoNotEnterIfNeeded_2018111300) + "." + nameof(UpdateEetStatusToDoNotEnterIfNeeded)
                    )
                );
                return;
            }
            // For Invoice the statement reads UPDATE Invoice SET EetStatus = 7 WHERE SyncDate IS
            // NULL AND EetStatus = 0 AND (((SELECT IsIncludedInEet FROM PaymentType WHERE Guid =
            // Invoice.PaymentTypeGuid) = 0) OR (TotalPriceWithVAT = 0)). When no payment type
            // matches, the subquery yields NULL, so only the total test can select that row.
            var paymentTypeCheck = usePaymentTypeCheck ? "(((SELECT IsIncludedInEet FROM PaymentType WHERE Guid = "
                + tableName + ".PaymentTypeGuid) = 0) " +
                " OR (TotalPriceWithVAT = 0))" : " (TotalPriceWithVAT = 0)";
            var sql = "UPDATE " + tableName + " " +
                $"SET EetStatus = {DocumentEetStatusEnumDoNotEnter} " +
                $"WHERE SyncDate IS NULL " +
                $"AND EetStatus = {DocumentEetStatusEnumDoNotSend} " +
                "AND " + paymentTypeCheck;
            Connection.Execute(sql);
        }
    }
}
