/*
 * Lists the liquidation records tied to one document Guid. TLiquidation must be a class that
 * implements ILiquidation and ISyncableEntity and has a parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations
{
    public interface IDocumentLiquidationApiClient<TLiquidation>
        where TLiquidation : class, ILiquidation, ISyncableEntity, new()
    {
        Task<ApiResponse<List<TLiquidation>>> GetDocumentLiquidationListByDocumentGuid(
            Guid documentGuid,
            CancellationToken token = default);
    }
}
