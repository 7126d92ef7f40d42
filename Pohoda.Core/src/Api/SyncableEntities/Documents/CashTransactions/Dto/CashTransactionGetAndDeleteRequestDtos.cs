/*
 * Routed ServiceStack DTOs for listing, fetching and deleting cash transactions and for querying
 * unpaid documents to liquidate. A {Guid} in a route is filled from the DTO's Guid property.
 * Properties not named in the template travel as query parameters of the GET.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions.Dto
{
    [Route("/cashtransaction")]
    public class GetModifiedCashTransactionListRequestDto : GetModifiedEntityListRequestDtoBase<CashTransaction<CashTransactionItem>>
    {
    }

    /// <summary>
    /// Deleted-list counterpart of /cashtransaction; its filter fields come from
    /// GetDeletedEntityListRequestDtoBase.
    /// </summary>
    [Route("/cashtransaction/deleted")]
    public class GetDeletedCashTransactionListRequestDto : GetDeletedEntityListRequestDtoBase
    {
    }

    /// <summary>
    /// Shares its template with GetExpenseCashTransactionRequestDto below; the two differ only in
    /// their base type.
    /// </summary>
    [Route("/expensecashtransaction/{Guid}")]
    public class DeleteExpenseCashTransactionRequestDto : DeleteEntityRequestDtoBase
    {
    }

    [Route("/receiptcashtransaction/{Guid}")]
    public class DeleteReceiptCashTransactionRequestDto : DeleteEntityRequestDtoBase
    {
    }

    /// <summary>
    /// The route has no placeholder, so BusinessPartnerGuid goes into the query string of the GET.
    /// </summary>
    [Route("expensecashtransaction/unpaiddocument")]
    public class GetUnpaidDocumentsForExpenseCashTransactionLiquidationRequestDto : IReturn<List<LiquidatedDocumentGridRow>>, IGet
    {
        /// <summary>
        /// Nullable, so a caller can send the request without naming a partner.
        /// </summary>
        public Guid? BusinessPartnerGuid { get; set; }
    }

    [Route("receiptcashtransaction/unpaiddocument")]
    public class GetUnpaidDocumentsForReceiptCashTransactionLiquidationRequestDto : IReturn<List<LiquidatedDocumentGridRow>>, IGet
    {
        public Guid? BusinessPartnerGuid { get; set; }
    }

    [Route("/expensecashtransaction/{Guid}")]
    public class GetExpenseCashTransactionRequestDto : GetEntityRequestDtoBase<ExpenseCashTransaction>
    {
    }

    [Route("/receiptcashtransaction/{Guid}")]
    public class GetReceiptCashTransactionRequestDto : GetEntityRequestDtoBase<ReceiptCashTransaction>
    {
    }
}
