/*
 * Routed ServiceStack DTOs for issued invoices and their corrective tax document, credit note and
 * debit note variants. Plain put, get-by-guid, modified-list, deleted-list and delete DTOs only
 * bind a base type to a route. The Create*Concept DTOs are GETs that pass a source document guid
 * and flags and return a pre-filled document of the matching type. The Add* DTOs send an existing
 * invoice with guids of source documents and return the updated invoice. Each IReturn type fixes
 * what the client deserializes.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices.Dto
{
    [Route("/invoice")]
    public class PutIssuedInvoiceRequestDto : PutEntityRequestDtoBase<IssuedInvoice>
    {
    }

    [Route("/issuedinvoicecorrectivetaxdocument")]
    public class PutIssuedInvoiceCorrectiveTaxDocumentRequestDto : PutEntityRequestDtoBase<IssuedInvoiceCorrectiveTaxDocument>
    {
    }

    [Route("/issuedinvoicecreditnote")]
    public class PutIssuedInvoiceCreditNoteRequestDto : PutEntityRequestDtoBase<IssuedInvoiceCreditNote>
    {
    }

    [Route("/issuedinvoicedebitnote")]
    public class PutIssuedInvoiceDebitNoteRequestDto : PutEntityRequestDtoBase<IssuedInvoiceDebitNote>
    {
    }

    /// <summary>
    /// Same template as DeleteInvoiceRequestDto; the Guid property fills the placeholder for both.
    /// </summary>
    [Route("/invoice/{Guid}")]
    public class GetInvoiceRequestDto : GetEntityRequestDtoBase<IssuedInvoice>
    {
    }

    [Route("/issuedinvoicecreditnote/{Guid}")]
    public class GetIssuedInvoiceCreditNoteRequestDto : GetEntityRequestDtoBase<IssuedInvoiceCreditNote>
    {
    }

    [Route("/issuedinvoicecorrectivetaxdocument/{Guid}")]
    public class GetIssuedInvoiceCorrectiveTaxDocumentRequestDto : GetEntityRequestDtoBase<IssuedInvoiceCorrectiveTaxDocument>
    {
    }

    [Route("/issuedinvoicedebitnote/{Guid}")]
    public class GetIssuedInvoiceDebitNoteRequestDto : GetEntityRequestDtoBase<IssuedInvoiceDebitNote>
    {
    }

    [Route("/issuedinvoicecreditnote")]
    public class GetModifiedIssuedInvoiceCreditNoteListRequestDto : GetModifiedEntityListRequestDtoBase<IssuedInvoiceCreditNote>
    {
    }

    [Route("/issuedinvoicecorrectivetaxdocument")]
    public class GetModifiedIssuedInvoiceCorrectiveTaxDocumentListRequestDto : GetModifiedEntityListRequestDtoBase<IssuedInvoiceCorrectiveTaxDocument>
    {
    }

    [Route("/issuedinvoicedebitnote")]
    public class GetModifiedIssuedInvoiceDebitNoteListRequestDto : GetModifiedEntityListRequestDtoBase<IssuedInvoiceDebitNote>
    {
    }

    [Route("/issuedinvoice")]
    public class GetModifiedIssuedInvoiceListRequestDto : GetModifiedEntityListRequestDtoBase<IssuedInvoice>
    {
    }

    [Route("/issuedinvoicecreditnote")]
    public class GetModifiedIssuedIssuedInvoiceCreditNoteListRequestDto : GetModifiedEntityListRequestDtoBase<IssuedInvoiceCreditNote>
    {
    }

    [Route("/invoice/deleted")]
    public class GetDeletedIssuedInvoiceListRequestDto : GetDeletedEntityListRequestDtoBase
    {
    }

    [Route("/issuedinvoicecorrectivetaxdocument/{Guid}")]
    public class DeleteIssuedInvoiceCorrectiveTaxDocumentRequestDto : DeleteEntityRequestDtoBase
    {
    }

    [Route("/issuedinvoicecreditnote/{Guid}")]
    public class DeleteIssuedInvoiceCreditNoteRequestDto : DeleteEntityRequestDtoBase
    {
    }

    [Route("/issuedinvoicedebitnote/{Guid}")]
    public class DeleteIssuedInvoiceDebitNoteRequestDto : DeleteEntityRequestDtoBase
    {
    }

    [Route("/invoice/{Guid}")]
    public class DeleteInvoiceRequestDto : DeleteEntityRequestDtoBase
    {
    }

    /// <summary>
    /// The guids to fetch come from GetEntityListByGuidsRequestDtoBase; the route itself carries no
    /// placeholder.
    /// </summary>
    [Route("Invoice/List")]
    public class GetInvoiceListByGuidsRequestDto : GetEntityListByGuidsRequestDtoBase<IssuedInvoice>
    {
    }

    /// <summary>
    /// No placeholders, so the source guid and both quantity flags are sent as query parameters of
    /// the GET.
    /// </summary>
    [Route("/invoice/conceptFromReceivedOrder")]
    public class CreateInvoiceConceptFromReceivedOrderRequestDto : IReturn<IssuedInvoice>, IGet
    {
        /// <summary>
        /// Non-nullable, so an unset value still goes out as a guid rather than being omitted.
        /// </summary>
        public Guid SourceReceivedOrder { get; set; }
        public bool IsQuantityFromReceivedOrderUsed { get; set; }
        public bool IsQuantityFromIssueSlipUsed { get; set; }
    }

    /// <summary>
    /// Builds a corrective tax document concept from an issued invoice; the response is typed as
    /// IssuedInvoiceCorrectiveTaxDocument.
    /// </summary>
    [Route("/issuedInvoiceCorrectiveTaxDocument/concept")]
    public class CreateIssuedInvoiceCorrectiveTaxDocumentConceptForIssuedInvoiceTransferRequestDto
        : IReturn<IssuedInvoiceCorrectiveTaxDocument>, IGet
    {
        public Guid SourceIssuedInvoiceGuid { get; set; }
        public bool EnterIssueSlipItemsAsTextItems { get; set; }
        /// <summary>
        /// Nullable, so callers may leave the source invoice's modification time unset.
        /// </summary>
        public DateTimeOffset? SourceIssuedInvoiceModifiedDate { get; set; }
    }

    /// <summary>
    /// Same three parameters as the corrective variant, but the response is read as a credit note.
    /// </summary>
    [Route("/IssuedInvoiceCreditNote/concept")]
    public class CreateIssuedInvoiceCreditNoteConceptForIssuedInvoiceTransferRequestDto
        : IReturn<IssuedInvoiceCreditNote>, IGet
    {
        public Guid SourceIssuedInvoiceGuid { get; set; }
        public bool EnterIssueSlipItemsAsTextItems { get; set; }
        public DateTimeOffset? SourceIssuedInvoiceModifiedDate { get; set; }
    }

    /// <summary>
    /// Same parameters again, but the response is read as a debit note.
    /// </summary>
    [Route("/issuedinvoicedebitnote/concept")]
    public class CreateIssuedInvoiceDebitNoteConceptForIssuedInvoiceTransferRequestDto
        : IReturn<IssuedInvoiceDebitNote>, IGet
    {
        public Guid SourceIssuedInvoiceGuid { get; set; }
        public bool EnterIssueSlipItemsAsTextItems { get; set; }
        public DateTimeOffset? SourceIssuedInvoiceModifiedDate { get; set; }
    }

    /// <summary>
    /// Shares /invoice/concept with the advance-invoice DTO below; which property is set marks the
    /// source kind in the query.
    /// </summary>
    [Route("/invoice/concept")]
    public class CreateInvoiceConceptForIssueSlipTransferRequestDto : IReturn<IssuedInvoice>, IGet
    {
        public Guid SourceIssueSlip { get; set; }
    }

    /// <summary>
    /// Same route and verb as the issue-slip DTO; only SourceAdvanceInvoice is sent.
    /// </summary>
    [Route("/invoice/concept")]
    public class CreateInvoiceConceptForAdvanceInvoiceDeductionRequestDto : IReturn<IssuedInvoice>, IGet
    {
        public Guid SourceAdvanceInvoice { get; set; }
    }

    /// <summary>
    /// Here Guid is declared on the DTO itself and fills the {Guid} placeholder; the response is a
    /// list of invoices.
    /// </summary>
    [Route("invoice/advanceinvoicededuction/{Guid}")]
    public class GetInvoicesWithAdvanceInvoiceDeductionRequestDto : IReturn<List<IssuedInvoice>>, IGet
    {
        public Guid Guid { get; set; }
    }

    /// <summary>
    /// POST whose body holds the whole invoice concept plus the advance invoices to deduct; the
    /// server returns the resulting invoice.
    /// </summary>
    [Route("/invoice/advanceinvoicedeductionconcept")]
    public class AddAdvanceInvoiceDeductionsIntoInvoiceConceptRequestDto : IReturn<IssuedInvoice>, IPost
    {
        public IssuedInvoice Invoice { get; set; }
        public IEnumerable<Guid> AdvanceInvoiceGuids { get; set; }
    }

    /// <summary>
    /// POST sending the invoice with both whole issue slips and single slip items, so a caller can
    /// choose at either level.
    /// </summary>
    [Route("/invoice/invoicewithissueslipsconcept")]
    public class AddIssueSlipsIntoInvoiceConceptRequestDto : IReturn<IssuedInvoice>, IPost
    {
        public IssuedInvoice Invoice { get; set; }

        public IEnumerable<Guid> IssueSlipGuids { get; set; }

        public IEnumerable<Guid> IssueSlipItemGuids { get; set; }
    }

    /// <summary>
    /// Unlike the other Add DTOs this one is a PUT, and its invoice property is named Document
    /// rather than Invoice.
    /// </summary>
    [Route("/invoice/invoicewithreceivedordersconcept")]
    public class AddReceivedOrdersIntoInvoiceConceptRequestDto : IReturn<IssuedInvoice>, IPut
    {
        public IssuedInvoice Document { get; set; }

        public IEnumerable<Guid> ReceivedOrderGuids { get; set; }

        /// <summary>
        /// Item-level selection next to the whole-order guids, the same pattern as the issue-slip
        /// request.
        /// </summary>
        public IEnumerable<Guid> ReceivedOrderItemGuids { get; set; }
    }
}
