/*
 * Generic GET request base that returns a list of one liquidation type, limited to types derived
 * from Liquidation that have a parameterless constructor.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Liquidations;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.Dto
{
    public class GetDocumentLiquidationListByDocumentGuidRequestDtoBase<TLiquidation> :
        IReturn<List<TLiquidation>>, IGet where TLiquidation : Liquidation, new()
    {
        public Guid InvoiceGuid { get; set; }
    }
}
