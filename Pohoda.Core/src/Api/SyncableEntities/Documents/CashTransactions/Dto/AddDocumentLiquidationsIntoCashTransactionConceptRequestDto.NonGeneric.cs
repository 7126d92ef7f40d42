/*
 * Describes a POST to the cash-receipt concept liquidation route that carries a receipt cash
 * transaction and the documents to liquidate against it; the server answers with a
 * ReceiptCashTransaction.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions.Dto
{
    [Route("receiptcashtransaction/concept/liquidation")]
    public class AddDocumentLiquidationsIntoCashTransactionConceptRequestDto : IReturn<ReceiptCashTransaction>, IPost
    {
        public ReceiptCashTransaction CashTransaction { get; set; }
        public List<DataModels.LiquidatedDocumentInfo> LiquidationInfos { get; set; }
    }
}
