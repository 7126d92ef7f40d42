/*
 * GET request for a new received-order concept built from the issued offer in SourceIssuedOffer,
 * which is sent as a query parameter.
 */
using System;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders.Dto
{
    [Route("/receivedorder/concept")]
    public class CreateReceivedOrderConceptForIssuedOfferTransferRequestDto : IReturn<ReceivedOrder>, IGet
    {
        public Guid SourceIssuedOffer { get; set; }
    }
}
