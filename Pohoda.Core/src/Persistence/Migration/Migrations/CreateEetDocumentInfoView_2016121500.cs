/*
 * Migration 2016121500 recreates EetDocumentInfo from SaleVoucher and CashTransaction using one
 * shared column list, so both halves of the UNION stay aligned. It adds EetStatusOrder,
 * ModifiedDate and DisplayedDate, and drops the plain Date column from the output.
 */
using System;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2016121500)]
    public class CreateEetDocumentInfoView_2016121500 : DatabaseMigrationBase
    {
        public override void Up()
        {
            //ensure drop first
            Connection.Execute("DROP VIEW IF EXISTS EetDocumentInfo");

            // In the interpolated string, {{0}} becomes a literal {0}, which String.Format later
            // fills with each source's DocumentType number.
            var selectTemplate = $"Guid, {{0}} AS DocumentType, Name, CompanyName, CompanyNameOrNameNormalized, EetStatus, " +
                $"DocumentNumber, EetSaleDate, TotalPriceWithVAT, SyncStatus, " +
                $"CASE WHEN EetStatus IN ({(int)EetStatusEnum.Accepted},{(int)EetStatusEnum.EventuallyAccepted},{(int)EetStatusEnum.NotSent},{(int)EetStatusEnum.Sending}) THEN 1 WHEN EetStatus IN ({(int)EetStatusEnum.NotAccepted}, {(int)EetStatusEnum.Rejected}) THEN 2 ELSE 3 END AS EetStatusOrder, " +
                $"CASE WHEN EetSaleDate IS NOT NULL THEN EetSaleDate ELSE Date END AS DisplayedDate, " +
                $"ModifiedDate";


            Connection.Execute($"CREATE VIEW EetDocumentInfo AS SELECT {String.Format(selectTemplate, (int)DocumentTypeForFilterEnum.SaleVoucher)} FROM {nameof(SaleVoucher)} UNION SELECT {String.Format(selectTemplate, (int)DocumentTypeForFilterEnum.ReceiptCashTransaction)} FROM CashTransaction");
        }
    }
}
