/*
 * GET request returning unfinished-offer transfer grid rows. The currency Guid is always sent,
 * while the business-partner Guid is nullable and may be left unset.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataTypes.TransferGridRow;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers.Dto
{
    [Route("issuedoffer/unfinishedissuedoffers")]
    public class GetPendingIssuedOffersForTransferIntoDocumentRequestDto : IReturn<List<UnfinishedIssuedOfferTransferGridRow>>, IGet
    {
        public Guid? BusinessPartnerGuid { get; set; }
        public Guid CurrencyGuid { get; set; }
    }
}
