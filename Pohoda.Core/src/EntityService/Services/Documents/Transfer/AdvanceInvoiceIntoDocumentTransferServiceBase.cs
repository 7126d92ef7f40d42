/*
 * Fixes AdvanceInvoice and AdvanceInvoiceItem as the source types of the generic transfer base.
 * Subclasses pick the target document and item types, and the class adds no members.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    public abstract class AdvanceInvoiceIntoDocumentTransferServiceBase<TTargetDocument, TTargetDocumentItem>
        : DocumentIntoDocumentTransferServiceBase<AdvanceInvoice, AdvanceInvoiceItem,
            TTargetDocument, TTargetDocumentItem>
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
    }
}
