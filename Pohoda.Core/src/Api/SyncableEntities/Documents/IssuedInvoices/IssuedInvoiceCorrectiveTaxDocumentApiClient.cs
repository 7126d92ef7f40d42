/*
 * Client for issued-invoice corrective tax documents, built on the shared issued-invoice base and
 * exposed through the corrective tax document client interface closed over its own type. It
 * overrides four request factories, for the modified list, single get, put and delete, and each
 * returns a corrective-tax DTO. Its one extra operation asks the server for a corrective document
 * concept derived from a source issued invoice identified by Guid.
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

    public class IssuedInvoiceCorrectiveTaxDocumentApiClient : IssuedInvoiceApiClientBase<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem>, IIssuedInvoiceCorrectiveTaxDocumentApiClient<IssuedInvoiceCorrectiveTaxDocument>
    {
        protected override GetModifiedEntityListRequestDtoBase<IssuedInvoiceCorrectiveTaxDocument> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedIssuedInvoiceCorrectiveTaxDocumentListRequestDto();
        }

        protected override GetEntityRequestDtoBase<IssuedInvoiceCorrectiveTaxDocument> CreateGetEntityRequestDtoInstance()
        {
            return new GetIssuedInvoiceCorrectiveTaxDocumentRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssuedInvoiceCorrectiveTaxDocument> CreatePutEntityRequestDtoInstance()
        {
            return new PutIssuedInvoiceCorrectiveTaxDocumentRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteIssuedInvoiceCorrectiveTaxDocumentRequestDto();
        }

        /// <summary>
        /// The source invoice's modified date, possibly null, and the flag for entering issue-slip
        /// items as text items are forwarded unchanged; the client checks neither.
        /// </summary>
        public Task<ApiResponse<IssuedInvoiceCorrectiveTaxDocument>> CreateIssuedInvoiceCorrectiveTaxDocumentConceptFromIssuedInvoice(Guid issuedInvoiceGuid, bool enterIssueSlipItemsAsTextItems, DateTimeOffset? sourceIssuedInvoiceModifiedDate, CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new CreateIssuedInvoiceCorrectiveTaxDocumentConceptForIssuedInvoiceTransferRequestDto
            {
                SourceIssuedInvoiceGuid = issuedInvoiceGuid,
                EnterIssueSlipItemsAsTextItems = enterIssueSlipItemsAsTextItems,
                SourceIssuedInvoiceModifiedDate = sourceIssuedInvoiceModifiedDate
            }, token);
        }
    }
}
