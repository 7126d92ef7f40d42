/*
 * Put request sending an IssuedOffer to /IssuedOffer, with body fields from the generic put base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers.Dto
{
    [Route("/IssuedOffer")]
    public class PutIssuedOfferRequestDto : PutEntityRequestDtoBase<IssuedOffer>
    {
    }
}
