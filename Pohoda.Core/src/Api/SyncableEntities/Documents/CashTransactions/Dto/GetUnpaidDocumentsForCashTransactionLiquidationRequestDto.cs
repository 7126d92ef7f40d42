/*
 * Describes a GET for the grid rows of unpaid documents that a cash receipt can liquidate,
 * optionally narrowed to one business partner by its nullable Guid.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions.Dto
{
    [Route("receiptcashtransaction/unpaiddocument")]
    public class GetUnpaidDocumentsForCashTransactionLiquidationRequestDto : IReturn<List<LiquidatedDocumentGridRow>>, IGet
    {
        public Guid? BusinessPartnerGuid { get; set; }
    }
}
