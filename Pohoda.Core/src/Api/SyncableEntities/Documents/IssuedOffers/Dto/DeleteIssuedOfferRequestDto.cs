/*
 * Delete request for one issued offer, with its Guid bound into /IssuedOffer/{Guid}.
 */
using System;
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers.Dto
{
    [Route("/IssuedOffer/{Guid}")]
    public class DeleteIssuedOfferRequestDto : DeleteEntityRequestDtoBase
    {
    }
}
