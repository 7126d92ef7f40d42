/*
 * Binds issued-invoice document types to the accountable-document base with the issued-invoice
 * filter model; each document type is tied to its item type, and no members are added.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class IssuedInvoiceRepositoryBase<TDocument, TDocumentItem> : AccountableDocumentRepositoryBase<TDocument, IssuedInvoiceAgendaFilterModel>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
    {
    }
}
