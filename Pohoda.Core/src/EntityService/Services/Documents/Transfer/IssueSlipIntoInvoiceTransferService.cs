/*
 * Links issue slips to issued invoices. It uses the base class's IssueSlipRepository for queries
 * by source id and its IssuedInvoiceRepository for queries by target id. Through the base update
 * methods, a match sets HasRelationToInvoice on the issue slip or HasRelationToIssueSlip on the
 * issued invoice.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    public class IssueSlipIntoInvoiceTransferService :
        IssueSlipIntoDocumentTransferServiceBase<IssuedInvoice, IssuedInvoiceItem>
    {
        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosBySourceDocuments(IEnumerable<Guid> sourceDocumentIds)
        {
            // The repository is resolved and cached by the base class on first use.
            return this.IssueSlipRepository.LoadRelationsToInvoice(sourceDocumentIds);
        }

        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosByTargetDocuments(IEnumerable<Guid> targetDocumentIds)
        {
            return this.IssuedInvoiceRepository.LoadRelationsToIssueSlip(targetDocumentIds);
        }

        protected override void SetHasRelationToTargetDocument(IssueSlip issueSlip)
        {
            issueSlip.HasRelationToInvoice = true;
        }

        protected override void SetHasRelationToSourceDocument(IssuedInvoice issuedInvoice)
        {
            issuedInvoice.HasRelationToIssueSlip = true;
        }
    }
}
