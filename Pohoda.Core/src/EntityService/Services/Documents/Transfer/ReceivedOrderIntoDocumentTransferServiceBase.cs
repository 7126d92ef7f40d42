/*
 * Fixes ReceivedOrder and ReceivedOrderItem as the source types of the generic transfer base.
 * Subclasses choose the target types, and the class adds no members.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    public abstract class ReceivedOrderIntoDocumentTransferServiceBase<TTargetDocument, TTargetDocumentItem> :
        DocumentIntoDocumentTransferServiceBase<ReceivedOrder, DataModels.DocumentItems.ReceivedOrderItem,
            TTargetDocument, TTargetDocumentItem>
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
    }
}
