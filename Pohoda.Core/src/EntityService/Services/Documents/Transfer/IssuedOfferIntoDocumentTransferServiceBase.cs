/*
 * Fixes IssuedOffer and IssuedOfferItem as the source types of the generic transfer base.
 * Subclasses choose the target types, and the class adds no members.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    public abstract class IssuedOfferIntoDocumentTransferServiceBase<TTargetDocument, TTargetDocumentItem> :
        DocumentIntoDocumentTransferServiceBase<IssuedOffer, IssuedOfferItem, TTargetDocument,
            TTargetDocumentItem>
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
    }
}
