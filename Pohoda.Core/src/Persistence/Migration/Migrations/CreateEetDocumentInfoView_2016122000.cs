/*
 * Migration 2016122000 recreates EetDocumentInfo from SaleVoucher and CashTransaction with a
 * shared column list, outputting Date again alongside EetSaleDate. It computes EetStatusGroup with
 * the same three-way status mapping as the 2016121500 view, and EetSaleDateGroup as a flag instead
 * of a merged display date.
 */
using System;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2016122000)]
    public class CreateEetDocumentInfoView_2016122000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            //ensure drop first
            Connection.Execute("DROP VIEW IF EXISTS EetDocumentInfo");

            var selectTemplate = $"Guid, {{0}} AS DocumentType, Date, Name, CompanyName, CompanyNameOrNameNormalized, EetStatus, " +
                $"DocumentNumber, EetSaleDate, TotalPriceWithVAT, SyncStatus, " +
                $"CASE WHEN EetStatus IN ({(int)EetStatusEnum.Accepted},{(int)EetStatusEnum.EventuallyAccepted},{(int)EetStatusEnum.NotSent},{(int)EetStatusEnum.Sending}) THEN 1 WHEN EetStatus IN ({(int)EetStatusEnum.NotAccepted}, {(int)EetStatusEnum.Rejected}) THEN 2 ELSE 3 END AS EetStatusGroup, " +
                $"CASE WHEN EetSaleDate IS NULL THEN 0 ELSE 1 END AS EetSaleDateGroup, " +
                $"ModifiedDate";


            Connection.Execute($"CREATE VIEW EetDocumentInfo AS SELECT {String.Format(selectTemplate, (int)DocumentTypeForFilterEnum.SaleVoucher)} FROM {nameof(SaleVoucher)} UNION SELECT {String.Format(selectTemplate, (int)DocumentTypeForFilterEnum.ReceiptCashTransaction)} FROM CashTransaction");
        }
    }
}
