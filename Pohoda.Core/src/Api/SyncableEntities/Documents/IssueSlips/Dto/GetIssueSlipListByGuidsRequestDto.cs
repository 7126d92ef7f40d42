/*
 * Request for several issue slips by Guid at /IssueSlip/List, with its fields supplied by the
 * generic base closed over IssueSlip.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto
{
    [Route("/IssueSlip/List")]
    public class GetIssueSlipListByGuidsRequestDto : GetEntityListByGuidsRequestDtoBase<IssueSlip>
    {
    }
}
