/*
 * Delete request for one issue slip, addressed by the route's {guid} segment.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto
{
    [Route("/IssueSlip/{guid}")]
    public class DeleteIssueSlipRequestDto : DeleteEntityRequestDtoBase
    {
    }
}
