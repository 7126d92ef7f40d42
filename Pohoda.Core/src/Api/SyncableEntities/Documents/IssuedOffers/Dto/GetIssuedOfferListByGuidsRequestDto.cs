/*
 * Request for several issued offers by Guid at /IssuedOffer/List, with fields supplied by the
 * generic base closed over IssuedOffer.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers.Dto
{
    [Route("/IssuedOffer/List")]
    public class GetIssuedOfferListByGuidsRequestDto : GetEntityListByGuidsRequestDtoBase<IssuedOffer>
    {
    }
}
