/*
 * Shared base for every transfer whose source is a received order. It fixes the source document
 * and item types and supplies the received-order titles and messages, while subclasses provide
 * everything specific to the target.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    public abstract class ReceivedOrderTransferViewModelServiceBase<TTargetDocument, TTargetDocumentItem> : DocumentTransferViewModelServiceBase<ReceivedOrder, ReceivedOrderItem, TTargetDocument, TTargetDocumentItem>
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
        protected override string DocumentTitle => SharedStrings.ReceivedOrderTitle;
        /// <summary>
        /// Every target without its own override, sale vouchers included, shows the
        /// order-to-invoice title.
        /// </summary>
        protected override string DocumentTransferTitle => SharedStrings.OrderToInvoice;
        protected override string ForDocumentTransferYouNeedInternetConnection => SharedStrings.ForOrdersTransferYouNeedInternetConnection;
        protected override string DocumentProcessingIsInProgress => SharedStrings.OrderProcessingIsInProgress;
    }
}
