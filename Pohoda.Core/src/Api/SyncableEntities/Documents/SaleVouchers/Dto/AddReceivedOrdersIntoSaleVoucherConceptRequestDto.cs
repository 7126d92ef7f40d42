/*
 * POST request that sends an edited sale-voucher concept together with the received orders to
 * merge into it; the server replies with the SaleVoucher. SaleVoucherApiClient leaves
 * ReceivedOrderItemGuids null.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto
{
    [Route("/salevoucher/salevoucherwithreceivedordersconcept")]
    public class AddReceivedOrdersIntoSaleVoucherConceptRequestDto : IReturn<SaleVoucher>, IPost
    {
        public SaleVoucher Document { get; set; }

        public IEnumerable<Guid> ReceivedOrderGuids { get; set; }

        public IEnumerable<Guid> ReceivedOrderItemGuids { get; set; }
    }
}
