/*
 * GET request returning unfinished-issue-slip transfer grid rows for one currency Guid, with a
 * nullable business-partner Guid that may be left unset.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataTypes.TransferGridRow;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto
{
    [Route("issueslip/UnfinishedIssueSlips")]
    public class GetPendingIssueSlipsForTransferToInvoiceRequestDto : IReturn<List<UnfinishedIssueSlipTransferGridRow>>, IGet
    {
        public Guid? BusinessPartnerGuid { get; set; }
        public Guid CurrencyGuid { get; set; }
    }
}
