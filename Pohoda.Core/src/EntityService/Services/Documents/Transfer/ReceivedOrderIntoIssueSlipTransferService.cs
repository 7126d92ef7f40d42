/*
 * Links received orders to issue slips. It uses the base class's ReceivedOrderRepository and
 * IssueSlipRepository for the two relation queries. Through the base update methods, a match sets
 * HasRelationToIssueSlip on the order or HasRelationToReceivedOrder on the issue slip.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    public class ReceivedOrderIntoIssueSlipTransferService :
        ReceivedOrderIntoDocumentTransferServiceBase<IssueSlip, IssueSlipItem>
    {
        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosBySourceDocuments(IEnumerable<Guid> sourceDocumentIds)
        {
            // Relations by source id are loaded in one query for the whole batch.
            return this.ReceivedOrderRepository.LoadRelationsToIssueSlip(sourceDocumentIds);
        }

        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosByTargetDocuments(IEnumerable<Guid> targetDocumentIds)
        {
            return this.IssueSlipRepository.LoadRelationsToReceivedOrder(targetDocumentIds);
        }

        protected override void SetHasRelationToTargetDocument(ReceivedOrder receivedOrder)
        {
            receivedOrder.HasRelationToIssueSlip = true;
        }

        protected override void SetHasRelationToSourceDocument(IssueSlip issueSlip)
        {
            issueSlip.HasRelationToReceivedOrder = true;
        }
    }
}
