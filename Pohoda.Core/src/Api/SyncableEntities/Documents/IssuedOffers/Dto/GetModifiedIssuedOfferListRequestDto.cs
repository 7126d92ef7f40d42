/*
 * Request for the modified issued-offer list at /IssuedOffer, with fields from the generic
 * modified-list base closed over IssuedOffer.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers.Dto
{
    [Route("/IssuedOffer")]
    public class GetModifiedIssuedOfferListRequestDto : GetModifiedEntityListRequestDtoBase<IssuedOffer>
    {
    }
}
