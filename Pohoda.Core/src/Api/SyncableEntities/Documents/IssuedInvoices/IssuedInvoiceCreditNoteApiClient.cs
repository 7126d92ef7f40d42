/*
 * Client for issued-invoice credit notes, built on the issued-invoice base and using the
 * corrective tax document item type for its lines. It implements the corrective tax document
 * interface over IssuedInvoiceCreditNote, which is why its creation method keeps the
 * corrective-document name while returning a credit note. Four factory overrides map the get,
 * delete, put and modified-list operations to credit-note DTOs.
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

    public class IssuedInvoiceCreditNoteApiClient : IssuedInvoiceApiClientBase<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem>, IIssuedInvoiceCorrectiveTaxDocumentApiClient<IssuedInvoiceCreditNote>
    {
        protected override GetEntityRequestDtoBase<IssuedInvoiceCreditNote> CreateGetEntityRequestDtoInstance()
        {
            return new GetIssuedInvoiceCreditNoteRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteIssuedInvoiceCreditNoteRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssuedInvoiceCreditNote> CreatePutEntityRequestDtoInstance()
        {
            return new PutIssuedInvoiceCreditNoteRequestDto();
        }

        protected override GetModifiedEntityListRequestDtoBase<IssuedInvoiceCreditNote> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedIssuedInvoiceCreditNoteListRequestDto();
        }

        /// <summary>
        /// Takes the same arguments as the corrective and debit-note clients, but sends the
        /// credit-note transfer DTO, so the concept comes back typed as a credit note.
        /// </summary>
        public Task<ApiResponse<IssuedInvoiceCreditNote>> CreateIssuedInvoiceCorrectiveTaxDocumentConceptFromIssuedInvoice(Guid issuedInvoiceGuid, bool enterIssueSlipItemsAsTextItems, DateTimeOffset? sourceIssuedInvoiceModifiedDate, CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new CreateIssuedInvoiceCreditNoteConceptForIssuedInvoiceTransferRequestDto
                                               {
                                                   SourceIssuedInvoiceGuid = issuedInvoiceGuid,
                                                   EnterIssueSlipItemsAsTextItems = enterIssueSlipItemsAsTextItems,
                                                   SourceIssuedInvoiceModifiedDate = sourceIssuedInvoiceModifiedDate
                                               }, token);
        }
    }
}
