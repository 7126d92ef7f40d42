/*
 * Request for a single issue slip at /IssueSlip/{guid}, with its fields coming from the generic
 * base closed over IssueSlip.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto
{
    [Route("/IssueSlip/{guid}")]
    public class GetIssueSlipRequestDto : GetEntityRequestDtoBase<IssueSlip>
    {
    }
}
