/*
 * Request for the issue-slip deleted list at /IssueSlip/Deleted, with all fields from the shared
 * deleted-list base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto
{
    [Route("/IssueSlip/Deleted")]
    public class GetDeletedIssueSlipListRequestDto : GetDeletedEntityListRequestDtoBase
    {
    }
}
