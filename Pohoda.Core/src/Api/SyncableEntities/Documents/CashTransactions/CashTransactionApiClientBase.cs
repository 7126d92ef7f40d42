/*
 * Typed clients for cash transaction documents (expense, receipt and a general listing client)
 * that build request DTOs and send them through the inherited sync client. The generic base fixes
 * the document type together with its item type and declares the liquidation operations of
 * IDocumentLiquidationsIntoCashTransaction as virtual members. Each concrete client overrides the
 * DTO factory hooks of SyncableEntityWithAdditionalInfoListApiClient, returning a new DTO whose
 * Route attribute selects the endpoint. The expense and receipt clients also override the two
 * liquidation calls. Each call fills a DTO and passes it to SendAuthenticatedApiRequest, which
 * returns an ApiResponse wrapping the deserialized result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions.Dto;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions
{
    /// <summary>
    /// The constraints tie each document type to exactly one item type, so
    /// CashTransaction&lt;TDocumentItem&gt; and its items stay consistent. Both types need
    /// parameterless constructors so instances can be created generically.
    /// </summary>
    public class CashTransactionApiClientBase<TDocument, TDocumentItem> : SyncableEntityWithAdditionalInfoListApiClient<TDocument>, IDocumentLiquidationsIntoCashTransaction<TDocument>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
    {
        /// <summary>
        /// Virtual so that each document-specific client can route the liquidation call to its own
        /// endpoint; the expense and receipt clients below override it.
        /// </summary>
        public virtual Task<ApiResponse<TDocument>> AddDocumentLiquidationsIntoCashTransactionConcept(TDocument cashTransaction, List<LiquidatedDocumentInfo> liquidationInfos, CancellationToken token = default(CancellationToken))
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Virtual for the same reason as the liquidation call above; the concrete clients override
        /// it with the GET that matches their document kind.
        /// </summary>
        public virtual Task<ApiResponse<List<LiquidatedDocumentGridRow>>> GetUnpaidDocumentsForCashTransactionLiquidation(Guid? businessPartnerGuid, CancellationToken token = default(CancellationToken))
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Factory hooks for the inherited client; subclasses override them to supply a DTO whose
        /// type carries the route, so the base never names a URL itself.
        /// </summary>
        protected override GetModifiedEntityListRequestDtoBase<TDocument> CreateGetModifiedEntityListRequestDtoInstance()
        {
            throw new NotImplementedException();
        }

        protected override GetEntityRequestDtoBase<TDocument> CreateGetEntityRequestDtoInstance()
        {
            throw new NotImplementedException();
        }

        protected override PutEntityRequestDtoBase<TDocument> CreatePutEntityRequestDtoInstance()
        {
            throw new NotImplementedException();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            throw new NotImplementedException();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Client for cash transactions as a whole, without the expense/receipt distinction. Its
    /// modified-list and deleted-list DTOs target the /cashtransaction routes.
    /// </summary>
    public class CashTransactionApiClient : CashTransactionApiClientBase<CashTransaction<CashTransactionItem>, CashTransactionItem>
    {
        /// <summary>
        /// A new DTO is returned on every call, so no request state is shared between calls.
        /// </summary>
        protected override GetModifiedEntityListRequestDtoBase<CashTransaction<CashTransactionItem>> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedCashTransactionListRequestDto();
        }

        /// <summary>
        /// Maps to /cashtransaction/deleted, the listing of removed cash transactions.
        /// </summary>
        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedCashTransactionListRequestDto();
        }

        protected override GetEntityRequestDtoBase<CashTransaction<CashTransactionItem>> CreateGetEntityRequestDtoInstance()
        {
            throw new NotImplementedException();
        }

        protected override PutEntityRequestDtoBase<CashTransaction<CashTransactionItem>> CreatePutEntityRequestDtoInstance()
        {
            return new PutCashTransactionRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Client bound to ExpenseCashTransaction; its get, put and delete hooks and both liquidation
    /// calls use expensecashtransaction routes.
    /// </summary>
    public class ExpenseCashTransactionApiClient : CashTransactionApiClientBase<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        /// <summary>
        /// Lists documents that can still be liquidated by an expense cash transaction. A null
        /// partner guid is copied into the DTO unchanged, with no local check.
        /// </summary>
        public override Task<ApiResponse<List<LiquidatedDocumentGridRow>>> GetUnpaidDocumentsForCashTransactionLiquidation(Guid? businessPartnerGuid, CancellationToken token = default(CancellationToken))
        {
            GetUnpaidDocumentsForExpenseCashTransactionLiquidationRequestDto request = new GetUnpaidDocumentsForExpenseCashTransactionLiquidationRequestDto()
            {
                BusinessPartnerGuid = businessPartnerGuid
            };

            // The type argument matches the DTO's IReturn<List<LiquidatedDocumentGridRow>>, so the
            // response body is read as that list.
            return SendAuthenticatedApiRequest<List<LiquidatedDocumentGridRow>>(request, token);
        }

        /// <summary>
        /// Get and delete DTOs share the /expensecashtransaction/{Guid} template, and the Guid
        /// property of the DTO fills the placeholder.
        /// </summary>
        protected override GetEntityRequestDtoBase<ExpenseCashTransaction> CreateGetEntityRequestDtoInstance()
        {
            return new GetExpenseCashTransactionRequestDto();
        }

        protected override PutEntityRequestDtoBase<ExpenseCashTransaction> CreatePutEntityRequestDtoInstance()
        {
            return new PutExpenseCashTransactionRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteExpenseCashTransactionRequestDto();
        }

        protected override GetModifiedEntityListRequestDtoBase<ExpenseCashTransaction> CreateGetModifiedEntityListRequestDtoInstance()
        {
            throw new NotImplementedException();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Posts the concept together with the documents to liquidate, and returns the concept as
        /// the server sends it back.
        /// </summary>
        public override Task<ApiResponse<ExpenseCashTransaction>> AddDocumentLiquidationsIntoCashTransactionConcept(ExpenseCashTransaction cashTransaction, List<LiquidatedDocumentInfo> liquidationInfos, CancellationToken token = default(CancellationToken))
        {
            // Clears the additional-info list on the passed document before it goes into the
            // request body. The same object reference is placed in the DTO, so the caller's
            // instance is what gets serialized.
            ClearAdditionalInfoList(cashTransaction);
            var request = new AddDocumentLiquidationsIntoExpenseCashTransactionConceptRequestDto()
            {
                CashTransaction = cashTransaction,
                LiquidationInfos = liquidationInfos
            };

            return SendAuthenticatedApiRequest<ExpenseCashTransaction>(request, token);
        }
    }

    /// <summary>
    /// Mirror of the expense client for ReceiptCashTransaction; every route it uses starts with
    /// receiptcashtransaction.
    /// </summary>
    public class ReceiptCashTransactionApiClient : CashTransactionApiClientBase<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
        /// <summary>
        /// Same flow as the expense variant but hits receiptcashtransaction/unpaiddocument; the
        /// partner guid is forwarded as given.
        /// </summary>
        public override Task<ApiResponse<List<LiquidatedDocumentGridRow>>> GetUnpaidDocumentsForCashTransactionLiquidation(Guid? businessPartnerGuid, CancellationToken token = default(CancellationToken))
        {
            GetUnpaidDocumentsForReceiptCashTransactionLiquidationRequestDto request = new GetUnpaidDocumentsForReceiptCashTransactionLiquidationRequestDto()
            {
                BusinessPartnerGuid = businessPartnerGuid
            };

            return SendAuthenticatedApiRequest<List<LiquidatedDocumentGridRow>>(request, token);
        }

        /// <summary>
        /// Clears the additional-info list first, then posts to
        /// receiptcashtransaction/concept/liquidation. The liquidation list is forwarded without
        /// inspection, so an empty or null list reaches the server as is.
        /// </summary>
        public override Task<ApiResponse<ReceiptCashTransaction>> AddDocumentLiquidationsIntoCashTransactionConcept(ReceiptCashTransaction cashTransaction, List<LiquidatedDocumentInfo> liquidationInfos, CancellationToken token = default(CancellationToken))
        {
            ClearAdditionalInfoList(cashTransaction);
            var request = new AddDocumentLiquidationsIntoReceiptCashTransactionConceptRequestDto()
            {
                CashTransaction = cashTransaction,
                LiquidationInfos = liquidationInfos
            };

            return SendAuthenticatedApiRequest<ReceiptCashTransaction>(request, token);
        }

        protected override GetEntityRequestDtoBase<ReceiptCashTransaction> CreateGetEntityRequestDtoInstance()
        {
            return new GetReceiptCashTransactionRequestDto();
        }

        protected override PutEntityRequestDtoBase<ReceiptCashTransaction> CreatePutEntityRequestDtoInstance()
        {
            return new PutReceiptCashTransactionRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteReceiptCashTransactionRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            throw new NotImplementedException();
        }

        protected override GetModifiedEntityListRequestDtoBase<ReceiptCashTransaction> CreateGetModifiedEntityListRequestDtoInstance()
        {
            throw new NotImplementedException();
        }
    }
}
