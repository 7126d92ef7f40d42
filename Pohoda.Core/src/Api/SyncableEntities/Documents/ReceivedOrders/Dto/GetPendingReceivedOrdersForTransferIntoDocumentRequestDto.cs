/*
 * GET request for received orders still open for transfer into another document, filtered by
 * currency and business partner. BusinessPartnerGuid may be null; CurrencyGuid may not. Both are
 * sent as query parameters.
 */
using Pohoda.Core.DataTypes.TransferGridRow;
using ServiceStack;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders.Dto
{
    [Route("receivedorder/unfinishedreceivedorders")]
    public class GetPendingReceivedOrdersForTransferIntoDocumentRequestDto : IReturn<List<UnfinishedReceivedOrderTransferGridRow>>, IGet
    {
        public Guid? BusinessPartnerGuid { get; set; }

        public Guid CurrencyGuid { get; set; }
    }
}
