/*
 * POST request that sends an edited received-order concept together with the issued offers to
 * merge into it; the server replies with a ReceivedOrder. ReceivedOrderApiClient leaves
 * IssuedOfferItemGuids null.
 */
using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders.Dto
{
    [Route("/receivedorder/receivedorderwithissuedoffersconcept")]
    public class AddIssuedOffersIntoReceivedOrderConceptRequest : IReturn<ReceivedOrder>, IPost
    {
        public ReceivedOrder Document { get; set; }

        public IEnumerable<Guid> IssuedOfferGuids { get; set; }

        public IEnumerable<Guid> IssuedOfferItemGuids { get; set; }
    }
}
