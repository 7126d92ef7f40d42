/*
 * Put request that sends an IssueSlip to /IssueSlip, with body fields from the generic put base.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto
{
    [Route("/IssueSlip")]
    public class PutIssueSlipRequestDto : PutEntityRequestDtoBase<IssueSlip>
    {
    }
}
