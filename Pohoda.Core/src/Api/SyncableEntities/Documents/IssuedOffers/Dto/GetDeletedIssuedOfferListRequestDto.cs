/*
 * Request for the issued-offer deleted list at /IssuedOffer/Deleted, with fields from the shared
 * deleted-list base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers.Dto
{
    [Route("/IssuedOffer/Deleted")]
    public class GetDeletedIssuedOfferListRequestDto : GetDeletedEntityListRequestDtoBase
    {
    }
}
