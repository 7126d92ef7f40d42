/*
 * Request for the modified issue-slip list, sent to /IssueSlip with fields from the generic
 * modified-list base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto
{
    [Route("/IssueSlip")]
    public class GetModifiedIssueSlipListRequestDto : GetModifiedEntityListRequestDtoBase<IssueSlip>
    {
    }
}
