/*
 * Client for issued-invoice debit notes, mirroring the credit-note client: same issued-invoice
 * base, same corrective tax document item type and same interface, closed over
 * IssuedInvoiceDebitNote. Its four overrides send the get, delete, put and modified-list
 * operations through debit-note DTOs. The interface method name is shared across the three
 * corrective-style clients, so callers can handle them through one interface type.
 */
namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Dto;
    using Pohoda.Core.Api.Core;
    using Pohoda.Core.Api.SyncableEntities.Dto;
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;

    public class IssuedInvoiceDebitNoteApiClient : IssuedInvoiceApiClientBase<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem>, IIssuedInvoiceCorrectiveTaxDocumentApiClient<IssuedInvoiceDebitNote>
    {
        protected override GetEntityRequestDtoBase<IssuedInvoiceDebitNote> CreateGetEntityRequestDtoInstance()
        {
            return new GetIssuedInvoiceDebitNoteRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteIssuedInvoiceDebitNoteRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssuedInvoiceDebitNote> CreatePutEntityRequestDtoInstance()
        {
            return new PutIssuedInvoiceDebitNoteRequestDto();
        }

        protected override GetModifiedEntityListRequestDtoBase<IssuedInvoiceDebitNote> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedIssuedInvoiceDebitNoteListRequestDto();
        }

        /// <summary>
        /// Copies the source invoice Guid, the text-item flag and the optional modified date
        /// unchanged into the debit-note transfer DTO, and returns the concept typed as a debit
        /// note.
        /// </summary>
        public Task<ApiResponse<IssuedInvoiceDebitNote>> CreateIssuedInvoiceCorrectiveTaxDocumentConceptFromIssuedInvoice(Guid issuedInvoiceGuid, bool enterIssueSlipItemsAsTextItems, DateTimeOffset? sourceIssuedInvoiceModifiedDate, CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new CreateIssuedInvoiceDebitNoteConceptForIssuedInvoiceTransferRequestDto
                                               {
                                                   SourceIssuedInvoiceGuid = issuedInvoiceGuid,
                                                   EnterIssueSlipItemsAsTextItems = enterIssueSlipItemsAsTextItems,
                                                   SourceIssuedInvoiceModifiedDate = sourceIssuedInvoiceModifiedDate
                                               }, token);
        }
    }
}
