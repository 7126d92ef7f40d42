/*
 * Asks the server to build a corrective tax document concept from an existing issued invoice,
 * given its Guid. The source invoice's nullable modified date is passed along. A flag chooses
 * whether issue slip items enter as text items.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices
{
    public interface IIssuedInvoiceCorrectiveTaxDocumentApiClient<TDocument>
        where TDocument : IIssuedInvoiceCorrectiveTaxDocument
    {
        Task<ApiResponse<TDocument>> CreateIssuedInvoiceCorrectiveTaxDocumentConceptFromIssuedInvoice(Guid issuedInvoiceGuid, bool enterIssueSlipItemsAsTextItems, DateTimeOffset? sourceIssuedInvoiceModifiedDate, CancellationToken token = default);
    }
}
