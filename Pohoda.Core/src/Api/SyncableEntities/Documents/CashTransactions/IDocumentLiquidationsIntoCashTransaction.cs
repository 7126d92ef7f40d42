/*
 * Two server calls for settling documents through a cash transaction. One adds the given
 * liquidation infos to a cash transaction concept and returns the resulting document. The other
 * lists unpaid documents as grid rows, taking a nullable business partner Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions
{
    public interface IDocumentLiquidationsIntoCashTransaction<TDocument>
    {
        Task<ApiResponse<TDocument>> AddDocumentLiquidationsIntoCashTransactionConcept(TDocument cashTransaction, List<LiquidatedDocumentInfo> liquidationInfos, CancellationToken token = default);

        Task<ApiResponse<List<LiquidatedDocumentGridRow>>> GetUnpaidDocumentsForCashTransactionLiquidation(Guid? businessPartnerGuid, CancellationToken token = default);
    }
}
