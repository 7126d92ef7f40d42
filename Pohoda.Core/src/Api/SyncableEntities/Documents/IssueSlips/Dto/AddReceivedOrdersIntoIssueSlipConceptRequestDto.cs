/*
 * POST request for the issue-slip concept route. It sends an issue slip together with
 * received-order identifiers and expects the resulting IssueSlip back.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto
{
    [Route("/issueslip/issueslipwithreceivedordersconcept")]
    public class AddReceivedOrdersIntoIssueSlipConceptRequestDto : IReturn<IssueSlip>, IPost
    {
        public IssueSlip Document { get; set; }
        
        public IEnumerable<Guid> ReceivedOrderGuids { get; set; }
        
        /// <summary>
        /// IssueSlipApiClient sets this to null.
        /// </summary>
        public IEnumerable<Guid> ReceivedOrderItemGuids { get; set; }
    }
}
