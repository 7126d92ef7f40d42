/*
 * Request for one issued offer at /IssuedOffer/{Guid}, with its fields inherited from the generic
 * single-entity base.
 */
using System;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers.Dto
{
    [Route("/IssuedOffer/{Guid}")]
    public class GetIssuedOfferRequestDto : GetEntityRequestDtoBase<IssuedOffer>
    {
    }
}
