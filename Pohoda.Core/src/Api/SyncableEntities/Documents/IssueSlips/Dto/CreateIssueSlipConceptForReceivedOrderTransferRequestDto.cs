/*
 * GET request for the issue-slip concept route that names a single source received order and
 * returns an IssueSlip.
 */
using System;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto
{
    [Route("/issueslip/concept")]
    public class CreateIssueSlipConceptForReceivedOrderTransferRequestDto : IReturn<IssueSlip>, IGet
    {
        public Guid SourceReceivedOrder { get; set; }
    }
}
